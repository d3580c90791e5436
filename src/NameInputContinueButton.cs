using UnityEngine;

public class NameInputContinueButton : MonoBehaviour
{
	
	public System.Action MouseDownCallback;

	private void OnMouseDown ()
	{
		// GUIInput.Init assigns the callback, which finishes the name input.
		MouseDownCallback();		
	}
	
}
