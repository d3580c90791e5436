/*
 * Draws two 200 by 50 buttons that start a quick save or a quick load through ViNoAPI when
 * clicked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUISaveLoad : GUIBase
{
	public override void  OnGUICustom ()
	{
		if(GUILayout.Button("QuickSave", GUILayout.Width(200), GUILayout.Height(50))) 
		{
			if(ViNoAPI.DoQuickSave())
			{
				
			}
		}
		
		if(GUILayout.Button("QuickLoad", GUILayout.Width(200), GUILayout.Height(50))) 
		{
			if(ViNoAPI.DoQuickLoad())
			{
				
			}
		}
	}



}
