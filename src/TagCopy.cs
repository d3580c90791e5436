using UnityEngine;

public class TagCopy : MonoBehaviour 
{
	
		/// <summary>
		/// Unity constructs MonoBehaviours itself, so this constructor holds no setup.
		/// </summary>
		public TagCopy ()
		{

		}
	
	// Use this for initialization
	void Start () 
	{	
		
	}
	
	// Update is called once per frame
	void Update () {}
	
}
