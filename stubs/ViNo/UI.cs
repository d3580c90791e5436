// Stand-in for the visual-novel toolkit (ViNo): event manager, system UI, GUI base, text boxes and buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

// Each entry sends its method to its receiver when its event is triggered.
public class ViNoEventManager : MonoBehaviour
{
	[Serializable]
	public class Entry
	{
		public string eventName;
		public GameObject receiver;
		public string method;
	}

	public List<Entry> entries = new List<Entry>();

	public static ViNoEventManager Instance
	{
		get { return FindObjectOfType(typeof(ViNoEventManager)) as ViNoEventManager; }
	}

	public void TriggerEvent(string eventName)
	{
		foreach (Entry e in entries.ToArray())
			if (e.eventName == eventName && e.receiver != null)
				e.receiver.SendMessage(e.method);
	}
}

public class SystemUIEvent : MonoBehaviour
{
	public static bool saveMode;

	public GameObject systemUI;
	public GameObject menuBar;
	public GameObject menuPanel;
	public GameObject saveLoadPanel;
	public GameObject configPanel;

	public static SystemUIEvent Instance
	{
		get { return FindObjectOfType(typeof(SystemUIEvent)) as SystemUIEvent; }
	}

	public void ShowSaveLoadPanel(bool save)
	{
		saveMode = save;
		Show(saveLoadPanel, true);
	}

	public void ShowSystemUI(bool show) { Show(systemUI, show); }
	public void HideSystemUI() { Show(systemUI, false); }
	public void ShowMenuBar(bool show) { Show(menuBar, show); }
	public bool IsActiveSaveLoadPanel() { return IsActive(saveLoadPanel); }
	public bool IsActiveConfig() { return IsActive(configPanel); }
	public bool IsActiveMenuPanel() { return IsActive(menuPanel); }

	static void Show(GameObject go, bool show)
	{
		if (go != null)
			go.SetActive(show);
	}

	static bool IsActive(GameObject go)
	{
		return go != null && go.activeSelf;
	}
}

public class GUIBase : MonoBehaviour
{
	public Rect m_AreaRect;

	public virtual void OnStart() { }
	public virtual void OnGUICustom() { }

	protected void Start() { OnStart(); }
	protected void OnGUI() { OnGUICustom(); }
}

public class ViNoTextBox : MonoBehaviour
{
	public string text = string.Empty;
	public float defMaxWidth;
	public bool reachedEnd;
}

public class ViNoTextEventListener : MonoBehaviour
{
	public string text = string.Empty;

	public void OnUpdateText(string newText)
	{
		text = newText;
		TextMesh tm = GetComponent<TextMesh>();
		if (tm != null)
			tm.text = newText;
	}
}

[Serializable]
public class ViNoEventData
{
}

namespace ViNoToolkit
{
	public class TextButton : MonoBehaviour
	{
		public bool m_isEnabledd = true;
	}
}
