using UnityEngine;
using System.Collections;

public class example : MonoBehaviour 
{
		public example ()
		{

		}

	// Use this for initialization
	void Start () 
	{
		StartCoroutine("Example");
	}

	IEnumerator Do()
	{
		yield return new WaitForSeconds(2);
	}

	IEnumerator Example()
	{
		// Yielding a nested coroutine waits for it to finish, which here is two seconds.
		yield return StartCoroutine("Do");
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			// Each press starts another run that is independent of any already running.
			StartCoroutine("Example");
		}
	}
}
