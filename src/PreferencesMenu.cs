/*
 * Options panel with three sliders for music volume, effect volume and text speed, loaded from the
 * stored preferences in Awake. While the panel is active, horizontal stick or d-pad input moves
 * the selected slider and vertical input changes which slider is selected. Slider values are
 * written back to the preferences every frame, whether the panel is active or not.
 */
using UnityEngine;
using ViNoToolkit;

public class PreferencesMenu : Panel {
	
	[SerializeField]
	Slider _bgmSlider;
		
	[SerializeField]
	Slider _sfxSlider;
		
	[SerializeField]
	Slider _textSpeedSlider;

	int curSelected;
	Slider[] sliders;
	float delay;
	
    void Awake()
    {
		_bgmSlider.Setup(ViNoConfig.prefsBgmVolume, Localisation.Instance.GetLoc("{FE:UI:BGM}"));
		_sfxSlider.Setup(ViNoConfig.prefsSeVolume, Localisation.Instance.GetLoc("{FE:UI:SFX}"));
		_textSpeedSlider.Setup(ViNoConfig.prefsTextSpeed, Localisation.Instance.GetLoc("{FE:UI:TextSpeed}"));

		sliders = new Slider[3] { _bgmSlider, _sfxSlider, _textSpeedSlider };
		// curSelected starts at 0, so the music slider is selected first.
		sliders[curSelected].activate();
    }
	
	void Update ()
	{
		if(m_isActive == true)
		{
			updateInput();
		}

		ViNoConfig.prefsBgmVolume = _bgmSlider.SliderPercent;
		ViNoConfig.prefsTextSpeed = _textSpeedSlider.SliderPercent;
		ViNoConfig.prefsSeVolume = _sfxSlider.SliderPercent;
	}

	void updateInput()
	{
		// A selection change sets delay to 0.5, which blocks all input until it falls to 0.05 or
		// less, about 0.45 s later. Sliding never sets the delay, so a held stick slides
		// continuously.
		if(delay > 0.05f)
		{
			delay -= Time.deltaTime;
		}
		else if (Input.GetAxis("JoystickHorizontal") > 0.1f) //Right
		{
			// The amount passed is the axis value times frame time, so holding full tilt for one
			// second passes a total of 1.0.
			sliders[curSelected].slide(Input.GetAxis("JoystickHorizontal") * Time.deltaTime);
		}
		else if (Input.GetAxis("DPadHorizontal") > 0.1f) //Right
		{
			sliders[curSelected].slide(Input.GetAxis("DPadHorizontal") * Time.deltaTime);
		}
		else if (Input.GetAxis("JoystickHorizontal") < -0.1f) //Left
		{
			sliders[curSelected].slide(Input.GetAxis("JoystickHorizontal") * Time.deltaTime);
		}
		else if (Input.GetAxis("DPadHorizontal") < -0.1f) //Left
		{
			sliders[curSelected].slide(Input.GetAxis("DPadHorizontal") * Time.deltaTime);
		}
		else if (Input.GetAxis("JoystickVertical") > 0.1f || Input.GetAxis("DPadVertical") > 0.1f) //Up
		{
			sliders[curSelected].deactivate();
			// Up moves to the next index and stops at the last slider without wrapping; Down below
			// stops at index 0.
			curSelected = (curSelected < sliders.Length - 1) ? curSelected + 1 : curSelected;
			sliders[curSelected].activate();
			delay = 0.5f;
		}
		else if (Input.GetAxis("JoystickVertical") < -0.1f || Input.GetAxis("DPadVertical") < -0.1f) //Down
		{
			sliders[curSelected].deactivate();
			curSelected = (curSelected > 0) ? curSelected - 1 : curSelected;
			sliders[curSelected].activate();
			delay = 0.5f;
		}
	}
}
