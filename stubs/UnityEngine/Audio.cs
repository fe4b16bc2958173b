// Stands in for the Unity engine: audio sources and clips, state only (nothing is heard).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// A settable field that defaults to 1 s; Unity's AudioClip.length is read-only and comes
		/// from the sound data.
		/// </summary>
		public float length = 1f;
		public AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		float m_start = -1f, m_offset, m_oneShotEnd;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		float Length { get { return clip != null ? clip.length : 0f; } }
		float Elapsed { get { return m_offset + (Time.time - m_start); } }

		public bool isPlaying { get { return m_start >= 0f && clip != null && (loop || Elapsed < Length) || Time.time < m_oneShotEnd; } }

		public float time
		{
			get { return m_start < 0f ? m_offset : loop && Length > 0f ? Elapsed % Length : Math.Min(Elapsed, Length); }
			set { m_offset = value; if (m_start >= 0f) m_start = Time.time; }
		}

		public void Play() { if (m_start >= 0f) m_offset = 0f; m_start = Time.time; }
		public void Stop() { m_start = -1f; m_offset = 0f; m_oneShotEnd = 0f; }
		public void Pause() { m_offset = time; m_start = -1f; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) m_oneShotEnd = Math.Max(m_oneShotEnd, Time.time + clip.length);
		}
	}
}
