/*
 * Plays the title music clip loaded from Resources through a singleton that persists across
 * scenes. Play starts it at the configured BGM volume only if it is not already playing.
 */
using UnityEngine;

public class TitleMusicPlayer : Singleton<TitleMusicPlayer> 
{
	public TitleMusicPlayer()
	{
		
	}
	
	public void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		// Play and Stop look the AudioSource up each call and depend on it being added here.
		AudioSource a = gameObject.AddComponent<AudioSource>();
		a.clip = Resources.Load("BGM/tam-haruno") as AudioClip;
	}
	
	public void Play()
	{
		if(!GetComponent<AudioSource>().isPlaying)
		{
			// Volume is applied only when playback starts, not while it is already playing.
			GetComponent<AudioSource>().volume = ViNoConfig.prefsBgmVolume;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
	}
}
