/*
 * Defines a component whose Awake does nothing, so attaching it changes nothing.
 */
using UnityEngine;

public class SplashMessageReplacer : MonoBehaviour {
	void Awake()
	{

	}
}
