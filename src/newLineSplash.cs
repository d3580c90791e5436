using UnityEngine;

public class newLineSplash : MonoBehaviour 
{
	public newLineSplash ()
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		TextMesh t = gameObject.GetComponent< TextMesh >();
		// Turns literal backslash-n pairs into line breaks. Running every frame also converts text
		// that is set later.
		t.text = t.text.Replace ("\\n", "\n");
	}

}
