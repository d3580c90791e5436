/*
 * Plays one sound effect at a time through an AudioSource it adds to itself in Awake, so starting
 * a new clip replaces whatever was playing.
 */
using UnityEngine;
using ViNoToolkit;

public class SFXPlayer : Singleton<SFXPlayer>
{
	void Awake()
	{
		gameObject.AddComponent<AudioSource>();
		gameObject.transform.position = Vector3.zero;
	}
	
	public void PlaySound( float volume, AudioClip clip )
	{
		// A null clip is ignored and leaves any current sound playing.
		if (clip == null)
			return;

		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().volume = volume;
		GetComponent<AudioSource>().Play();
	}
	
	public void PlayDelayed( float volume, AudioClip clip, float delay )
	{
		if (clip == null)
			return;

		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().volume = volume;
		GetComponent<AudioSource>().PlayDelayed(delay);
	}
}
