using UnityEngine;

public class NameInputContinueButton : MonoBehaviour
{
	
	public System.Action MouseDownCallback;

	private void OnMouseDown ()
	{
		// A callback must be assigned before the first click, because a null delegate throws here.
		MouseDownCallback();		
	}
	
}
