/*
 * Publishes the real seconds between frames in a static field, ignoring Time.timeScale.
 */
using UnityEngine;

public class TimeController : MonoBehaviour {
	
	public static float unscaledDeltaTime = 0.0f;
	static float _lastframetime = 0.0f;
	
	void Start () {
		_lastframetime = Time.realtimeSinceStartup;
		DontDestroyOnLoad(this.gameObject);
	}
		
	// Update is called once per frame
	void Update () {
		// On the first frame this measures from Start.
		unscaledDeltaTime = Time.realtimeSinceStartup - _lastframetime;
		_lastframetime = Time.realtimeSinceStartup;
	}
}
