using UnityEngine;

/// <summary>
/// Holds a button reference; its lifecycle methods are all empty.
/// </summary>
public class AchievementsButton : MonoBehaviour 
{
	public GameObject button;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnEnable()
	{
	}
}
