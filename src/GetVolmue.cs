/*
 * Plays background music at the saved volume, storing 0.4 on first run, and switches between the
 * starting clip and bgm2.
 */
using UnityEngine;

public class GetVolmue : MonoBehaviour 
{	
	AudioClip bgm1;
	public AudioClip bgm2;
	
	void Awake() 
	{
		if( !PlayerPrefs.HasKey("volume_bgm") )
		{
			PlayerPrefs.SetFloat("volume_bgm", 0.4f);
		}
		float volume = PlayerPrefs.GetFloat("volume_bgm");
		GetComponent<AudioSource>().volume = volume;
		
		bgm1 = audio.clip;
		audio.Play();
	}
	
	/// <summary>
	/// Only switches when bgm2 isn't already the clip, so repeated calls don't restart it at
	/// _point.
	/// </summary>
	public void ChangeBgm(float _point)
	{
		if( audio.clip != bgm2 )
		{
			audio.clip = bgm2;
			audio.time = _point;
			audio.Play();
		}
	}
	
	public void ResetBgm()
	{
		if( audio.clip != bgm1 )
		{
			audio.clip = bgm1;
			audio.Play();
		}
	}
	
	public void StopBgm()
	{
		audio.Stop();
	}
}
