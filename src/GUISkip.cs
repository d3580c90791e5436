/*
 * Draws a Skip toggle in a 200-pixel column at the right edge and copies its state into the script
 * engine's static skip flag on every GUI pass.
 */
using UnityEngine;

public class GUISkip : GUIBase
{
	private const int WIDTH = 200;
	private bool m_ToggleSkip;
	public float m_Height = 100;
	
	public override void OnGUICustom ()
	{
		float width = WIDTH;
		m_AreaRect = new Rect(Screen.width - width, 0, width, Screen.height);
		GUILayout.BeginArea(m_AreaRect);
		m_ToggleSkip = GUILayout.Toggle(m_ToggleSkip, "Skip");
		ScriptEngineBehaviour.skip = m_ToggleSkip;
		GUILayout.EndArea();
	}
}
