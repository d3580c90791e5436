/*
 * Lets an object destroy, activate or deactivate its own GameObject through three private
 * handlers.
 */
using UnityEngine;

namespace ViNoToolkit{
	public class ClickAction : MonoBehaviour {
	
		private void OnClickDestroy () {
	        Destroy(gameObject);
	    }
		private void OnClickActivate () { gameObject.SetActive(true); }
		private void OnClickDeactivate () { gameObject.SetActive(false); }
	}
}
