using UnityEngine;

public class SplashScreenTimer : MonoBehaviour 
{
	public float m_screenTime = 0.25f;
	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{}
}
