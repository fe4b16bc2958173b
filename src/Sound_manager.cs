/*
 * Plays effects and knight voices through one AudioSource, found or added in Awake. Volumes come
 * from saved prefs, 0.5 by default. Effects use volume and voices use voiceVolume. Knight voices
 * are registered per character index and picked at random. TempSound is the only method that gives
 * the source a looping clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvvafenStd;

/// <summary>
/// Plays the effect sounds and knight voices at the volumes set in the options.
/// </summary>
public class Sound_manager : MonoBehaviour
{
	public AudioClip snd_bulletHit;
	public AudioClip snd_click;
	public AudioClip snd_openUI;
	public AudioClip snd_closeUI;
	public AudioClip snd_dodge;
	public AudioClip snd_dragOff;
	public AudioClip snd_enemyDestroy;
	public AudioClip snd_footStep;
	public AudioClip snd_getCoin;
	public AudioClip snd_getItem;
	public AudioClip snd_skillImpact;
	public AudioClip snd_skillStart;
	public AudioClip[] snd_woodBreak;

	AudioSource source;
	float volume;
	float voiceVolume;
	Dictionary<int, AudioClip[]> voices = new Dictionary<int, AudioClip[]>();

	void Awake()
	{
		source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		// The setters below change only these fields; nothing here writes them back to prefs.
		volume = Crypto.GetPrefsFloat("volume_sfx", 0.5f);
		voiceVolume = Crypto.GetPrefsFloat("volume_voice", 0.5f);
	}

	void Play(AudioClip _clip)
	{
		if (_clip != null)
		{
			source.PlayOneShot(_clip, volume);
		}
	}

	public void SetVolume(float _value) { volume = _value; }
	public void SetVoiceVolume(float _value) { voiceVolume = _value; }

	public void BulletHit() { Play(snd_bulletHit); }
	public void Click() { Play(snd_click); }
	public void OpenUI() { Play(snd_openUI); }
	public void CloseUI() { Play(snd_closeUI); }
	public void Dodge() { Play(snd_dodge); }
	public void DragOff() { Play(snd_dragOff); }
	public void EnemyDestroy() { Play(snd_enemyDestroy); }
	public void FootStep() { Play(snd_footStep); }
	public void GetCoin() { Play(snd_getCoin); }
	public void GetItem() { Play(snd_getItem); }
	public void SkillImpact() { Play(snd_skillImpact); }
	public void SkillStart() { Play(snd_skillStart); }

	/// <summary>
	/// A null array or an out-of-range type plays nothing.
	/// </summary>
	public void WoodBreak(int _type)
	{
		if (snd_woodBreak != null && _type >= 0 && _type < snd_woodBreak.Length)
		{
			Play(snd_woodBreak[_type]);
		}
	}

	public void SetVoice(int _chaIndex, AudioClip[] _voice)
	{
		// Replaces any earlier voice set for the same character.
		voices[_chaIndex] = _voice;
	}

	public void Yell(int _chaIndex)
	{
		AudioClip[] voice;
		// An unknown character or an empty array is silent.
		if (voices.TryGetValue(_chaIndex, out voice) && voice.Length > 0)
		{
			AudioClip clip = voice[Random.Range(0, voice.Length)];
			if (clip != null)
			{
				source.PlayOneShot(clip, voiceVolume);
			}
		}
	}

	// 말풍선 동안 목소리를 재생한다.
	public IEnumerator SpeechOn(float _duration, AudioClip _voice)
	{
		while (_voice != null && _duration > 0f)
		{
			source.PlayOneShot(_voice, voiceVolume);
			// Each play waits the clip length, at least 0.1 s, trimmed to the time left. For 5 s
			// with a 2 s clip it plays at 0, 2 and 4 s, and the last wait is 1 s.
			float wait = Mathf.Min(_duration, Mathf.Max(_voice.length, 0.1f));
			_duration -= wait;
			yield return new WaitForSeconds(wait);
		}
	}

	public void TempSound(AudioClip _clip, bool _loop, bool _voice)
	{
		if (_clip == null)
		{
			return;
		}
		float vol = _voice ? voiceVolume : volume;
		if (_loop)
		{
			// Looping replaces the source's clip and volume and keeps playing until something
			// stops the source. One-shots pass their own volume and are not affected.
			source.clip = _clip;
			source.loop = true;
			source.volume = vol;
			source.Play();
		}
		else
		{
			source.PlayOneShot(_clip, vol);
		}
	}

	public void TempSoundLoad(string _name, bool _loop)
	{
		// A name not found under soundEf loads null, and TempSound then returns without playing.
		TempSound(Resources.Load("soundEf/" + _name) as AudioClip, _loop, false);
	}

	public void TempSoundVolume(AudioClip _clip, float _ratio)
	{
		if (_clip != null)
		{
			// Scales the effect volume, e.g. 0.5 × 0.6 plays at 0.3.
			source.PlayOneShot(_clip, volume * _ratio);
		}
	}
}
