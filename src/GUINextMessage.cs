/*
 * Draws a "Next" button along the bottom of the screen that advances the script engine to its next
 * message.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUINextMessage : GUIBase
{
	
	public float m_Height = 100;
	
	public override void OnStart()
	{
		
	}
	
	void OnClickNextMessage()
	{
		IScriptEngine.NextMessage();
	}

	void Update()
	{
		
	}
	
	public override void OnGUICustom ()
	{
		
		m_AreaRect = new Rect(0, Screen.height - m_Height, Screen.width, Screen.height);
		
		float width= Screen.width / 3f;
		GUILayout.BeginArea(m_AreaRect);
		GUILayout.BeginHorizontal();
		// A one-third spacer followed by a one-third button centres it; for example, on a
		// 900-pixel screen that is 300 of space and a 300-wide button.
		GUILayout.Space(width); // Center
		if(GUILayout.Button("Next", GUILayout.Width(width), GUILayout.Height(m_Height))) OnClickNextMessage();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
