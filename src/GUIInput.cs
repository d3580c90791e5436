/*
 * Collects a name through the touch-screen keyboard and stores it in a flag table before the
 * script moves on. Init must run first: it sets the table and variable name, points the continue
 * button at finishInput, and opens the keyboard with a localized default. While the object is
 * enabled the menu bar is hidden and ADV updates are paused. Each Update drops the keyboard while
 * the save/load, config or menu panel is open, runs setup again once they close, caps the text at
 * 16 characters, and finishes when the keyboard is done or cancelled.
 */
using UnityEngine;

using System;

public class GUIInput : GUIBase
{
	public TextMesh TitleText;
	[SerializeField]
	private TextMesh _nameTextMesh;
	/// <summary>
	/// Table that receives the name under varName; only Init sets it, so OnFinishedInput depends on
	/// Init having run.
	/// </summary>
	private FlagTable varTable;
	public NameInputContinueButton NameInputContinueButtonGO;
	public NameInputText _nameInputText;

	private Rect m_Rect = new Rect(0, 0, 200, 44);
	private float m_ratioX;
	private float m_ratioY;
	private float m_FontSize = 30;
	private string m_InputStr = "Hiyoko";
	private string m_InputStrFN = "{otome:00Tutorial:defaultfname}";
	private string m_InputStrLN = "{otome:00Tutorial:defaultlname}";
	private string m_enterFNameText = "{otome:00Tutorial:enterfname}";
	private string m_enterLNameText = "{otome:00Tutorial:enterlname}";
	private string m_enterNameStr = string.Empty;
	/// <summary>
	/// True while a panel has taken over; Update checks it to know setup must run again.
	/// </summary>
	private bool m_hideInput;
	private bool dialogIsOpen;
	private SystemUIEvent _eventManager;
	private string varName = "username";
	
	private bool _renderersActive = true;
	
	private TouchScreenKeyboard touchKeyboard;
	
	private float scaleX = -1f;
	private float scaleY = -1f;
	
	public float _left;
	public float _top;
	public float _width;
	public float _height;
	
	public float FontSizeMul = 120;
	
	private void OnEnable()
	{
		_eventManager = FindObjectOfType(typeof(SystemUIEvent)) as SystemUIEvent;
		_eventManager.ShowMenuBar(false);
		
		ViNoAPI.EnableUpdateADV(false);
	}
	
	public void Update()
	{
		SystemUIEvent _uiEventInst = SystemUIEvent.Instance;

		if(_uiEventInst.IsActiveSaveLoadPanel() ||
		   _uiEventInst.IsActiveConfig() ||
		   _uiEventInst.IsActiveMenuPanel())
		{
			HideInput(true);
			Input.imeCompositionMode = IMECompositionMode.Auto;
		}
		else
		{
			// The keyboard dropped while a panel was open is opened again.
			if (m_hideInput)
				initInputData();
			HideInput(false);
			Input.imeCompositionMode = IMECompositionMode.On;
		}

		// limit 16 on keyboard
		if (touchKeyboard != null && touchKeyboard.active && touchKeyboard.text.Length > 16)
		{
			// For example, a 20-character entry keeps its first 16 characters.
			touchKeyboard.text = touchKeyboard.text.Substring(0,16);
		}
		
		// For touchKeyboard
		if(touchKeyboard != null)
		{
			// A cancel is handled like done, so the text the keyboard holds at that moment is
			// still accepted.
			if (touchKeyboard.done || touchKeyboard.wasCanceled)
			{
				finishInput();
				return;
			}
		}
	}
	
	// Also the continue button's callback: it finishes with the keyboard's current text.
	private void finishInput()
	{
		if (touchKeyboard == null)
			return;
		m_InputStr = touchKeyboard.text;
		
		// Blank input runs setup again, which opens a fresh keyboard with the default name.
		if (!String.IsNullOrEmpty(m_InputStr) && !IsWhiteSpace(m_InputStr))
		{
			OnFinishedInput();
		}
		else
		{
			initInputData();
		}
	}
	
	
	public void Init(FlagTable flagTable, string varName)
	{
		varTable = flagTable;
		this.varName = varName;
		NameInputContinueButtonGO.MouseDownCallback = finishInput;
		
		initInputData();
	}
				
	private void OnLog (Sony.PS4.Dialog.Messages.PluginMessage msg)
	{
		Debug.Log (msg.Text);
	}
	
	private void OnLogWarning (Sony.PS4.Dialog.Messages.PluginMessage msg)
	{
		Debug.Log ("WARNING: " + msg.Text);
	}
	
	private void OnLogError (Sony.PS4.Dialog.Messages.PluginMessage msg)
	{
		Debug.Log ("ERROR: " + msg.Text);
	}
	
	private void initInputData()
	{
		m_FontSize = 40f;
		
		// Only "namef" and "namel" open a keyboard; any other varName leaves touchKeyboard
		// unchanged and the title keeps m_enterNameStr's current text.
		if(varName == "namef")
		{
			m_InputStr = Localisation.Instance.GetLoc(m_InputStrFN);
			m_enterNameStr = Localisation.Instance.GetLoc(m_enterFNameText);
			initInput(m_enterNameStr, m_InputStr);
		}
		else if(varName == "namel")
		{
			m_InputStr = Localisation.Instance.GetLoc(m_InputStrLN);
			m_enterNameStr = Localisation.Instance.GetLoc(m_enterLNameText);
			initInput(m_enterNameStr, m_InputStr);
		}

		TitleText.text = m_enterNameStr;
	}
	
	bool IsWhiteSpace(string someString)
	{
		// Only the space character counts, and an empty string yields true: "  " gives true, " a"
		// gives false.
		bool status = true;
        for(int i = 0; i < someString.Length; i++)
        {
            if (someString[i] != ' ')
            {
                status = false;
				break;
            }
        }
        return status;

	}
	
		
	public void HideInput(bool hideInput)
	{
		if (hideInput)
		{
			// Clearing the reference stops the length cap and the done check in Update from acting
			// on the old keyboard.
			touchKeyboard = null;
		}
		m_hideInput = hideInput;
	}
	
	public bool HideInput()
	{
		return m_hideInput;
	}
	
	private void initInput(string title, string defaultValue)
	{
		touchKeyboard = TouchScreenKeyboard.Open(defaultValue, TouchScreenKeyboardType.Default, false, false, false);
	}
	
	private void OnFinishedInput()
	{
		varTable.SetStringValue(varName, m_InputStr);
		
		ViNoAPI.EnableUpdateADV(true);
		_eventManager.ShowMenuBar(true);
		
		// Restores the menu bar and ADV updates, moves the VM program counter on by one, then
		// removes this input object.
		VM.Instance.ProgressProgramCounter(1);
		

		Destroy(this.gameObject);
	}
}
