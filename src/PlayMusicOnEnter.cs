/*
 * Starts the title music once when this object starts, then disables the object.
 */
using UnityEngine;
using ViNoToolkit;

public class PlayMusicOnEnter : MonoBehaviour {

	// Use this for initialization
	void Start () {
        TitleMusicPlayer.Instance.Play();
        this.gameObject.SetActive(false);
	}
}
