/*
 * Each frame, shows the gui object only once the text box has reached its end.
 */
using UnityEngine;

public class SampleGUICtrl : MonoBehaviour {

	public GameObject gui;
	public ViNoTextBox textBox;

	void Update()
	{
		if(!textBox.reachedEnd)
		{
			gui.SetActive(false);
		}
		else
		{
			gui.SetActive(true);

		}
	}
}
