/*
 * Forwards slider values into settings: three audio volumes and the text speed go to ViNoConfig,
 * and the auto speed goes to ScriptEngineBehaviour's auto-mode wait time.
 */
using UnityEngine;

namespace ViNoToolkit
{
	public class ConfigEvent : MonoBehaviour
	{
		private void OnBGMSliderChange(float val) {
			ViNoConfig.prefsBgmVolume = val;
		}
		private void OnSESliderChange(float val) {
			ViNoConfig.prefsSeVolume = val;
		}
		private void OnVoiceSliderChange(float val) {
			ViNoConfig.prefsVoiceVolume = val;
		}

		private void OnTextSpeedSliderChange(float val) {
			ViNoConfig.prefsTextSpeed = val;
		}
		
		private void OnAutoSpeedSliderChange(float val) {
			ScriptEngineBehaviour.autoModeWaitTime = val;
		}
	}
}
