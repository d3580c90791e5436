/*
 * While this object is active, auto mode is off, the script VM is frozen, and the system UI is
 * hidden shortly after enabling. Disabling restores auto mode, unfreezes the VM and shows the
 * system UI.
 */
using UnityEngine;
using System.Collections;

namespace ViNoToolkit{

	public class OnEnableAndHideSystemUI : MonoBehaviour
	{
		private bool m_TempAutoModeState;

		void OnEnable ()
		{
			// Hides the system UI 0.02 seconds later rather than at once.
			StartCoroutine(DelayHideSystem(0.02f));
			m_TempAutoModeState = ScriptEngineBehaviour.autoMode;
			ScriptEngineBehaviour.autoMode = false;
			VirtualMachine vm = VirtualMachine.Instance();
			if (vm != null)
				vm.freeze = true;
		}

		void OnDisable()
		{
			SystemUIEvent systemUI = SystemUIEvent.Instance;
			if (systemUI != null)
			{
				systemUI.ShowSystemUI(true);
			}
			ScriptEngineBehaviour.autoMode = m_TempAutoModeState;
			VirtualMachine vm = VirtualMachine.Instance();
			if (vm != null)
				vm.freeze = false;
		}
		
		IEnumerator DelayHideSystem(float afterSec)
		{
			yield return new WaitForSeconds(afterSec);
			SystemUIEvent sys = SystemUIEvent.Instance;
			sys.HideSystemUI();
			yield return null;
		}

	}
}
