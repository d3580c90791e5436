/*
 * Runs the save/load slot panel: pages of slots three to a row, chosen by keyboard, joystick or
 * D-pad, with the selected slot framed in yellow. Each frame, Update unframes the current slot,
 * applies input, and frames the result. Items are indexed across pages as page * m_pageItems +
 * position, which equals each slot's m_slotId minus one. Confirming a slot calls its
 * doOnClickContinue. OnEnable rebuilds the item table, captures the save screenshot, and refreshes
 * idle slots from local files.
 */
using UnityEngine;

namespace ViNoToolkit{
    public class OnActiveSaveLoadPanel : Panel{	
	
	public ViNoTextBox saveText;
	public ViNoTextBox loadText;
	
	public int m_maxPages = 0;
	public int m_currentPage = 0;
	public GameObject[] m_pages;
	
	/// <summary>
	/// Slots per page, set in OnEnable to the current page's child count minus one.
	/// </summary>
	public int m_pageItems = 0;
	public int m_currentItem = 0;
	/// <summary>
	/// Flat table of slots across all pages, filled in OnEnable by slot id.
	/// </summary>
	private GameObject[] m_items;
	
	
	public void OnStart(){
	}
	  
	public void IncPageNo() {
		if (m_currentPage + 1 < m_maxPages) {
			SetPageNo(m_currentPage + 1);
		}
	}
	
	public void DecPageNo() {
		if (m_currentPage > 0) {
			SetPageNo(m_currentPage - 1);
		}		
	}
	
	/// <summary>
	/// Hides every page, then shows pageNo and records it as current.
	/// </summary>
	private void SetPageNo(int pageNo) {
		for (int ii = 0; ii < m_pages.Length; ii++){
				TurnOnOrOffPage( m_pages[ii], false);
	    }
		TurnOnOrOffPage(m_pages[m_currentPage], false);
	    TurnOnOrOffPage(m_pages[pageNo], true);
	    m_currentPage = pageNo;
	}
	
	/// <summary>
	/// Children named "TextMesh..." are left alone and "Dot..." children are shown or hidden.
	/// "TextBoxItem..." slots keep their own object active but have their collider and direct
	/// children switched.
	/// </summary>
	private void TurnOnOrOffPage(GameObject page, bool on) {
		foreach (Transform child in page.transform) {
			if (child.name.StartsWith("TextMesh")){
		    }else if (child.name.StartsWith("Dot")){
				child.gameObject.SetActive(on);
			}else if (child.name.StartsWith("TextBoxItem")){
				child.gameObject.GetComponent<Collider>().enabled = on;
				foreach (Transform topChild in child.transform) {
					topChild.gameObject.SetActive(on);
				}
			}
		}
	}
	
	/// <summary>
	/// Order matters: the old selection is unframed before input moves it, and the new one is
	/// framed afterwards.
	/// </summary>
	void Update () {	
		if (m_isActive) {	
			changeItemColor(m_currentItem, false);
			UpdateKeyboardInput();
			UpdateJoystickInput();
			changeItemColor(m_currentItem, true);
		}
	}
	
	void UpdateKeyboardInput () {		
		if (Input.anyKeyDown) {	
			if (Input.GetKeyDown (KeyCode.Return)) {
				ContinueEvent ce = m_items[m_currentItem].GetComponent<ContinueEvent>();
				if(ce != null)
				{
					if (SystemUIEvent.saveMode || ce.m_FileExists)
                    {
                        ce.doOnClickContinue();
                    }
				}
			}
			
			// Position within the page. Down and Up move a whole row of 3, while Left and Right
			// move by 1 inside a row, and a move past an edge changes nothing. Example: from
			// position 1, Down gives 4 and Right gives 5. Right again stays at 5 because 5 % 3 is
			// 2.
			int currentItem = (m_currentItem == 0 && m_pageItems == 0) ? 0 : m_currentItem % m_pageItems;
			
			if (Input.GetKeyDown (KeyCode.DownArrow)) {
				currentItem = currentItem < 3 ? (currentItem+3) : currentItem;
			}
			if (Input.GetKeyDown (KeyCode.UpArrow)) {
				currentItem = currentItem >= 3 ? (currentItem-3) : currentItem;
			}
			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				currentItem = ((currentItem%3) < 2) ? (currentItem+1) : currentItem;
			}
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				currentItem = ((currentItem%3) > 0) ? (currentItem-1) : currentItem;
			}
			
			// Example: page 1 with 6 items per page and position 5 gives item 11.
			m_currentItem = currentItem + m_currentPage * m_pageItems;
		}
	}
	
	/// <summary>
	/// Seconds of joystick lockout after an action. It resets to 0 as soon as all four axes rest at
	/// zero.
	/// </summary>
	private float delay = 0.0f;
    void UpdateJoystickInput () {     
        if (inputReset()) {
            delay = 0.0f;
        }
        // While locked, the delay counts down by frame time and all input is ignored.
        if (delay > 0.01f) {
            delay -= Time.deltaTime;
            return;
        }
        
				if (Input.GetButtonUp ("JoystickConfirm")) {
					ContinueEvent ce = m_items[m_currentItem].GetComponent<ContinueEvent>();
					if(ce != null)
                    {
						if (SystemUIEvent.saveMode || ce.m_FileExists)
                        {
                            ce.doOnClickContinue();
                        }
					}
                    delay = 0.5f;
       	}

        if (Input.GetButtonUp ("JoystickSwapLeft")) {
            DecPageNo();
            delay = 0.5f;
        }
        if (Input.GetButtonUp ("JoystickSwapRight")) {
            IncPageNo();
            delay = 0.5f;
        }
        
        // Page swaps above have already changed m_currentPage, so the same position gets selected
        // on the new page.
        int currentItem = m_currentItem % m_pageItems;
        
				if (Input.GetAxis ("JoystickVertical") > .1f || Input.GetAxis ("DPadVertical") > .1f) {
					currentItem = currentItem < 3 ? (currentItem+3) : currentItem;
					delay = 0.5f;
				}
				if (Input.GetAxis ("JoystickVertical") < -.1f || Input.GetAxis ("DPadVertical") < -.1f) {
					currentItem = currentItem >= 3 ? (currentItem-3) : currentItem;
					delay = 0.5f;
				}
				if (Input.GetAxis ("JoystickHorizontal") > .1f || Input.GetAxis ("DPadHorizontal") > .1f) {
					currentItem = ((currentItem%3) < 2) ? (currentItem+1) : currentItem;
					delay = 0.5f;
				}
				if (Input.GetAxis ("JoystickHorizontal") < -.1f || Input.GetAxis ("DPadHorizontal") < -.1f) {
					currentItem = ((currentItem%3) > 0) ? (currentItem-1) : currentItem;
					delay = 0.5f;
				}
        
        m_currentItem = currentItem + m_currentPage * m_pageItems;
    }
    
    /// <summary>
    /// True when both joystick axes and both D-pad axes read approximately zero.
    /// </summary>
    bool inputReset () {
        float joyV = Input.GetAxis ("JoystickVertical");
        float joyH = Input.GetAxis ("JoystickHorizontal");
        float padV = Input.GetAxis ("DPadVertical");
        float padH = Input.GetAxis ("DPadHorizontal");
        return Mathf.Approximately(joyV, 0.0f) && Mathf.Approximately(joyH, 0.0f) 
            && Mathf.Approximately(padV, 0.0f) && Mathf.Approximately(padH, 0.0f);
    }
	
	private void OnEnable(){
		m_maxPages = m_pages.Length;
		// One child of the page is not counted as a slot.
		m_pageItems = m_pages[m_currentPage].transform.childCount-1;
		m_items = new GameObject[m_maxPages*m_pageItems];
		
		ContinueEvent[] cList = gameObject.GetComponentsInChildren<ContinueEvent> (true);
		foreach (var c in cList) {
			GameObject go = c.gameObject;
			// Slot ids must run from 1 to m_maxPages * m_pageItems, and each slot is stored at id
			// - 1.
			m_items[c.m_slotId - 1] = go;
		}
		SetPageNo(m_currentPage);
		
		if (SystemUIEvent.saveMode) {
			saveText.gameObject.SetActive(true);
			loadText.gameObject.SetActive(false);
			// The image a save in this panel keeps: the screen as it is when the panel opens.
			SaveLoadPopup.s_screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			SaveLoadPopup.s_screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			SaveLoadPopup.s_screenshotTexture.Apply();
		} else {
			saveText.gameObject.SetActive(false);
			loadText.gameObject.SetActive(true);
		}

        // Only slots not already mid-load are refreshed, and each is switched to local reading
        // first.
        foreach (var c in cList) {

            if(c.tryLoadFinished)
            {
                c.useCloud = false;
                c.TryLoadXML();
            }

        }
    }
	
	/// <summary>
	/// Gives item id's "Screenshot Border" child the empty frame texture, tinted yellow when
	/// selected and white otherwise.
	/// </summary>
	private void changeItemColor(int id, bool selected) {
			foreach (Transform child in m_items[id].transform) {
		    	if (child.name == "Screenshot Border") {
					Renderer renderer = child.GetComponent<Renderer>();
					Material material = renderer.material;
					material.mainTexture = Resources.Load("UI/UI_popUp_saveScrn_frameEmpty") as Texture2D;
					material.color = selected ? Color.yellow : Color.white;
		    		renderer.material = material;
		    	}
		    }
	}
	
	/// <summary>
	/// Returns the first TextMesh under the object whose GameObject is named "NameTextMesh", or
	/// null when there is none.
	/// </summary>
	private TextMesh getGOTextMesh(GameObject go) {
		TextMesh[] textMeshs = go.GetComponentsInChildren<TextMesh> ();
		foreach (TextMesh textMesh in textMeshs) {
			if (textMesh.gameObject.name == "NameTextMesh") {
				return textMesh;
			}
		}
		return null;
	}
}
}
