/*
 * Plays the assigned clip at the saved sound-effect volume when the object is clicked.
 */
using UnityEngine;
using ViNoToolkit;

public class PlaySoundOnClick : MonoBehaviour {

	[SerializeField]
	AudioClip _sound;
	
	void OnMouseDown()
	{
		SFXPlayer.Instance.PlaySound( ViNoConfig.prefsSeVolume, _sound );
	}
}
