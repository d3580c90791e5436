/*
 * Runs the gallery scene. Start clears the scenario flags and refills them from the global string
 * flags. It then finds each image slot and page object by a zero-padded name and places the
 * selection marker. Paging remaps the selected slot, turns on only the current page container and
 * refreshes each slot's lock state from the flags. PopupGalleryImage either fades in a full-screen
 * mesh textured with the image or, for endings outside archive mode, fades in the ending screen;
 * PopoutGalleryImage undoes either one. Update runs the mesh fade whenever m_lerpTimeCounter is
 * below m_lerpTime, and m_showImage picks the direction.
 */
using UnityEngine;
using System.Collections;

public class GalleryManager : MonoBehaviour 
{
	public ScenarioNode m_sn;
	public MeshRenderer m_meshR;
	public Transform[] m_galleryImage;
	public Transform[] m_pageContainers;
	/// <summary>
	/// Set in Start and on Space or JoystickConfirm; Update then refreshes lock states and pages
	/// once and clears it.
	/// </summary>
	bool m_updateImageStates = false;
	float m_lerpTime = 1.0f;
	/// <summary>
	/// Starts equal to m_lerpTime so no fade runs until a popup or popout resets it to zero.
	/// </summary>
	float m_lerpTimeCounter = 1.0f;
	float m_alpha = 0.0f;
	float m_fromAlpha = 0.0f;
	float m_toAlpha = 1.0f;
	Color m_fadeColour = Color.white;
	public bool m_showImage = false;
	public int m_pageNo = 0;
	public string m_startScript = "ScenarioScripts/gallery";
	
	public Transform selectionGraphicsTransform;
	public int selectedSlotIdx = 0;
	public float delay = 0.0f;
	
	/// <summary>
	/// Lets the first Update hide the popup mesh after Start has made its colour fully transparent.
	/// </summary>
	bool m_start = true;
	/// <summary>
	/// True from PopupGalleryImage until PopoutGalleryImage; it blocks a second popup or popout and
	/// makes Back close the image rather than leave the scene.
	/// </summary>
	bool m_showingImage = false;
	public bool m_archive = false;

	public GameObject m_endingScreen; 
	public GameObject m_endingTextMesh; 
	public GameObject m_endingDescriptionTextMesh; 
	public GameObject m_endingImage;

	// Use this for initialization
	void Start () 
	{
		m_start = true;

		// Fully transparent black, so the popup mesh shows nothing before its first fade.
		m_meshR.gameObject.GetComponent<Renderer>().material.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

		ScenarioNode sN = ScenarioNode.Instance;
		m_updateImageStates = true;

		if(sN != null && sN.flagTable != null)
		{
			// After clearing, only the global string values and loadScript (set to m_startScript)
			// remain, so unlock checks read global flags.
			sN.flagTable.ClearFlags();
			if(GlobalFlagsManager.globalFlagsData != null)
				foreach(FlagTable.Flag f in GlobalFlagsManager.globalFlagsData.stringValues)
					sN.flagTable.SetStringValue(f.m_FlagName, f.theValue);

			sN.flagTable.SetStringValue("loadScript", m_startScript);
			m_sn = sN;
		}

		// Assign GalleryImage buttons
		string galleryImageName = "GalleryImage_";
		string galleryImagePagePad = galleryImageName;
		
		// Slot 3 looks up "GalleryImage_03" and slot 12 looks up "GalleryImage_12"; the inspector
		// array length sets how many names are searched, and each must exist in the scene.
		for(int i = 0; i < m_galleryImage.Length; i++)
		{
			galleryImagePagePad = galleryImageName;
			if(i < 10)
			{
				galleryImagePagePad += i.ToString().PadLeft(2,'0');
			}
			else
			{
				galleryImagePagePad += i.ToString();
			}

			m_galleryImage[i] = GameObject.Find(galleryImagePagePad).GetComponent<Transform>();
		}

		// Assign page objects
		string pagePad = "page_";
		string pageName = pagePad;
		for(int i = 0; i < m_pageContainers.Length; i++)
		{
			pageName = pagePad;
			if(i < 10)
			{
				pageName += i.ToString().PadLeft(2,'0');
			}
			else
			{
				pageName += i.ToString();
			}
			m_pageContainers[i] = GameObject.Find(pageName).GetComponent<Transform>();

		}
		
		// ChangeSelection indexes m_galleryImage, so selectedSlotIdx must lie within its length.
		ChangeSelection(selectedSlotIdx);
		
		StartCoroutine(EnableSelection());
	}
	
	IEnumerator EnableSelection()
	{
		yield return new WaitForSeconds(1.0f);
	}



	public void ExitToMainMenu() 
	{
		Application.LoadLevel ("HBTitleScreen");
	}

	public void IncPageNo()
	{
		// Stops at the last page; there is no wrap-around.
		if(m_pageNo < m_pageContainers.Length -1)
		{
			SetPageNo(m_pageNo+1);
		}
	}
	
	public void DecPageNo()
	{
		if(m_pageNo > 0)
		{
			SetPageNo(m_pageNo-1);
		}
	}
	

	void SetPageNo(int page)
	{
		// Pages 0 and 1 hold 12 slots each: slot 5 on page 0 becomes 17 on page 1 and returns to
		// 5, and slot 24 from page 2 becomes 12 on page 1. Page 2 always selects slot 24.
		if(page == 0 && selectedSlotIdx >= 12)
		{
			selectedSlotIdx-=12;
		}
		else if(page == 1 && selectedSlotIdx < 12)
		{
			selectedSlotIdx+=12;
		}
		else if(page == 1 && selectedSlotIdx >= 24)
		{
			selectedSlotIdx-=12;
		}
		else if(page == 2)
		{
			selectedSlotIdx = 24;
		}
		
		// Stored before UpdatePages, which reads m_pageNo to pick the active container.
		m_pageNo = page;
		UpdateImageStates();
		UpdatePages();

		ChangeSelection(selectedSlotIdx);
	}
	
	public void PopupGalleryImage(string imageName)
	{
		if(m_showingImage)
		{
			return;
		}

		// For "event/ed3" the ending id is "3", giving keys "{ending:3:title}" and
		// "{ending:3:description}" and the resource "event/EndingImage_3".
		bool isEnding = imageName.StartsWith("event/ed");
		if(m_archive || !isEnding)
		{
			Texture2D tex = LocalisedTextureHandler.GetTexture(imageName);
			
			m_meshR.materials[0].mainTexture = tex;
			m_meshR.gameObject.SetActive(true);
			
			// With m_showImage set true below, the zeroed counter starts the fade-in in Update.
			m_lerpTimeCounter = 0f;
		}
		else
		{
			m_endingScreen.GetComponent<ViNoToolkit.ColorPanel>().StartFade(1.0f, 0.0f);

			string ending = imageName.Replace("event/ed", string.Empty);
			Debug.Log("ending = " + ending);

			string endingTitleLocId = "{ending:"+ending+":title}";
			string endingDescLocId = "{ending:"+ending+":description}";

			m_endingTextMesh.GetComponent<TextMesh>().text = Singleton<Localisation>.Instance.GetLoc(endingTitleLocId);
			m_endingDescriptionTextMesh.GetComponent<TextMesh>().text = Singleton<Localisation>.Instance.GetLoc(endingDescLocId);

			Texture2D tex = Resources.Load("event/EndingImage_"+ending) as Texture2D;
			m_endingImage.GetComponent<Renderer>().material.mainTexture = tex;
			// Local scale equals the texture's pixel width and height.
			Vector3 scale = new Vector3(tex.width, tex.height, 1.0f);
			m_endingImage.transform.localScale = scale;
		}


		m_showImage = true;
		m_showingImage = true;


		// The ending screen's collider is enabled only while an image is shown; PopoutGalleryImage
		// disables it again.
		if(m_endingScreen)
		{
			m_endingScreen.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Each slot's m_enableCondition names a flag: only the value "1" unlocks the slot and sets
	/// m_galleryOn, and any other value locks it. Slots without GalleryImageClick are deactivated.
	/// </summary>
	void UpdateImageStates()
	{
		for(int i = 0; i < m_galleryImage.Length; i++)
		{
			GalleryImageClick giC = m_galleryImage[i].gameObject.GetComponent<GalleryImageClick>();
			if(giC != null)
			{
				string ecFlag = giC.m_enableCondition;
				string thisFlagState = m_sn.flagTable.GetStringValue(ecFlag);
				if(thisFlagState == "1")
				{
					m_galleryImage[i].GetComponent<GalleryImageClick>().SetUnlocked(true);
					m_galleryImage[i].GetComponent<GalleryImageClick>().m_galleryOn = true;
				}
				else
				{
					m_galleryImage[i].GetComponent<GalleryImageClick>().SetUnlocked(false);
				}
			}
			else
			{
				m_galleryImage[i].gameObject.SetActive(false);
			}
		}
	}

	void UpdateImageStatesOLD()
	{
		string galleryImageName = "GLOBAL_cg";

		string galleryImagePagePad = galleryImageName;
		for(int i = 0; i < m_galleryImage.Length; i++)
		{
			galleryImagePagePad = galleryImageName;
			if(i < 10)
			{
				galleryImagePagePad += i.ToString().PadLeft(2,'0');
			}
			else
			{
				galleryImagePagePad += i.ToString();
			}
			string thisFlagState = m_sn.flagTable.GetStringValue(galleryImagePagePad);
			if(thisFlagState == "1") 
			{
				m_galleryImage[i].gameObject.SetActive(true);
			}
			else 
			{
				m_galleryImage[i].gameObject.SetActive(false);
			}
		}
		
		for(int i = 0; i < m_pageContainers.Length; i++)
		{
			if(i == m_pageNo)
			{
				m_pageContainers[i].gameObject.SetActive(true);
			}
			else
			{
				m_pageContainers[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Zeroing the counter with m_showImage false makes Update run the fade-out branch, which
	/// deactivates the mesh when it ends. The ending screen's StartFade gets the popup's arguments
	/// reversed.
	/// </summary>
	public void PopoutGalleryImage()
	{
		if(!m_showingImage)
		{
			return;
		}
		
		m_lerpTimeCounter = 0f;
		m_showImage = false;
		m_showingImage = false;


		if(m_endingScreen != null)
		{
			m_endingScreen.GetComponent<ViNoToolkit.ColorPanel>().StartFade(0.0f, 1.0f);
			m_endingScreen.GetComponent<BoxCollider>().enabled = false;
		}
	
	}
	
	void UpdatePages()
	{
		for(int i = 0; i < m_pageContainers.Length; i++)
		{
			if(i == m_pageNo)
			{
				m_pageContainers[i].gameObject.SetActive(true);
			}
			else
			{
				m_pageContainers[i].gameObject.SetActive(false);
			}
		}
	}
	
	void ChangeSelection(int newSelection)
	{
		selectedSlotIdx = newSelection;
		
		// The marker sits at the slot's position, offset by -0.05 on z.
		Vector3 position = m_galleryImage[selectedSlotIdx].transform.position;
		position.z -= 0.05f;
		selectionGraphicsTransform.position = position;

		Debug.Log(""+newSelection+" "+position);

	}
	
	void Update () 
	{
		if(m_start)
		{
			m_meshR.gameObject.SetActive(false);
			m_start = false;
		}
		
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("JoystickConfirm"))
		{
			m_updateImageStates = true;
		}
		
		if(m_updateImageStates)
		{
			UpdateImageStates();
			UpdatePages();
			m_updateImageStates = false;
		}
		
		// The fade fraction is counter / m_lerpTime; with m_lerpTime 1 and 0.4 s counted, a
		// fade-in gives alpha 0.4. Once the counter passes m_lerpTime the block stops running; a
		// fade-in only clears m_showImage, while a fade-out also deactivates the mesh.
		if(m_lerpTimeCounter < m_lerpTime)
		{
			if(m_showImage)
			{
				m_lerpTimeCounter += Time.deltaTime;
				
				if(m_lerpTimeCounter < m_lerpTime)
				{
					m_lerpTimeCounter += Time.deltaTime;
					float lerp = m_lerpTimeCounter / m_lerpTime;
					m_alpha = Mathf.Lerp(m_fromAlpha, m_toAlpha, lerp);
				}
				
				Color colour = m_fadeColour;
				colour.a = m_alpha;
				m_meshR.material.color = colour;
				
				if(m_lerpTimeCounter > m_lerpTime)
				{
					m_showImage = false;
				}
			}
			else
			{
				m_lerpTimeCounter += Time.deltaTime;
				if(m_lerpTimeCounter < m_lerpTime)
				{
					m_lerpTimeCounter += Time.deltaTime;
					float lerp = m_lerpTimeCounter / m_lerpTime;
					m_alpha = Mathf.Lerp(m_toAlpha, m_fromAlpha, lerp);
				}
				
				Color colour = m_fadeColour;
				colour.a = m_alpha;
				m_meshR.material.color = colour;
				
				if(m_lerpTimeCounter > m_lerpTime)
				{
					m_showImage = false;
					
					m_meshR.gameObject.SetActive(false);
				}
				
			}
		}
		
		
		// Counts down by frame time and clamps at zero.
		if(delay > 0.0f)
		{
			delay -= Time.deltaTime;
			
			if(delay < 0.0f) delay = 0.0f;
		}		
	}
	
	/// <summary>
	/// An open image is closed first; only when none is shown does Back load the main menu.
	/// </summary>
	public void Back()
	{
		if(m_showingImage)
		{
			PopoutGalleryImage();
		}
		else
		{
			MainMenuClick.LoadMainMenuScene();
		}
	}

}
