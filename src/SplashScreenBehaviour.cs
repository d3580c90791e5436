/*
 * Plays a list of splash objects in turn. Update drives a state machine: StartState activates the
 * current screen, FadeIn raises the alpha of all its renderers, Hold waits, and NextScreen
 * advances. The hold time comes from the screen's SplashScreenTimer, or m_defaultHoldTime when it
 * has none. After the last screen the title scene loads.
 */
using UnityEngine;

public class SplashScreenBehaviour : MonoBehaviour 
{
	public enum States
	{
		StartState,
		FadeIn,
		Hold,
		NextScreen
	}
	
	public ScreenFlasher m_screenFlasher;
	public float m_timeOnEachScreen;
	
	public GameObject [] m_splashTextures;
	public float m_lerpTime = 1.0f;
	public bool m_fadeIn = false;
	public float m_lerpTimeCounter = 0.0f;
	public float m_toAlpha = 1.0f;
	public float m_fromAlpha = 0.0f;
	public float m_screenAlpha = 0.0f;
	
	/// <summary>
	/// Starts at -1 so the first UpdateNextScreen advances to screen 0.
	/// </summary>
	int m_currentSplashScreen;
	
	public float m_defaultHoldTime = 2.0f;
	public float m_holdTime = 2.0f;
	public float m_holdTimeCounter = 0.0f;
	
	bool m_allowSkip = false;
	
	public States m_currentState = States.StartState;
	// Use this for initialization
	void Start () 
	{
		m_currentSplashScreen = -1;
		UpdateNextScreen();
		m_fadeIn = true;
		m_allowSkip = false;
	}
	
	void UpdateStartState()
	{
		// The new screen is activated over the previous one, which stays visible until this
		// fade-in ends.
		m_splashTextures[m_currentSplashScreen].SetActive(true);
		
		m_lerpTimeCounter = 0.0f;
		
		m_currentState = States.FadeIn;
	}
	
	void UpdateFadeIn()
	{
		m_lerpTimeCounter += Time.deltaTime;
		// Mathf.Lerp clamps the fraction to 0..1; with m_lerpTime 1, after 0.5 s the alpha is
		// halfway between m_fromAlpha and m_toAlpha.
		float lerp = m_lerpTimeCounter / m_lerpTime;
		
		m_screenAlpha = Mathf.Lerp(m_fromAlpha, m_toAlpha, lerp);
		
		Color colour = Color.white;
		colour.a = m_screenAlpha;
		
		if(m_splashTextures[m_currentSplashScreen] != null && m_currentSplashScreen < m_splashTextures.Length)
		{
			// Passing true includes inactive children. TextMesh alpha goes through TextMesh.color,
			// while other renderers get it through their material colour; RGB is kept in both
			// cases.
			Renderer[] rendCol = m_splashTextures[m_currentSplashScreen].GetComponentsInChildren<Renderer>(true);
			foreach (Renderer thisRenderer in rendCol)
			{
				TextMesh txtMesh = thisRenderer.gameObject.GetComponent<TextMesh> ();
				if( txtMesh!= null) {
					txtMesh.color = new Color (txtMesh.color.r, txtMesh.color.g, txtMesh.color.b, colour.a);
				} else {
					thisRenderer.material.color = new Color(thisRenderer.material.color.r, thisRenderer.material.color.g, thisRenderer.material.color.b, colour.a);
				}
			}

		}
		
		if(m_lerpTimeCounter > m_lerpTime)
		{
			// The previous screen is hidden only once the new one is fully opaque, so nothing
			// shows through between screens.
			if(m_currentSplashScreen - 1 >= 0)
			{
				m_splashTextures[m_currentSplashScreen-1].SetActive(false);
			}

			m_currentState = States.Hold;
			m_lerpTimeCounter = 0.0f;
		}
	}
	
	void UpdateHoldTime()
	{
		m_lerpTimeCounter += Time.deltaTime;
		if(m_lerpTimeCounter > m_holdTime)
		{
			m_currentState = States.NextScreen;
			m_lerpTimeCounter = 0.0f;
		}
	}
	
	/// <summary>
	/// Mirrors UpdateFadeIn with the endpoints swapped, then moves to NextScreen.
	/// </summary>
	void UpdateFadeOut()
	{
		m_lerpTimeCounter += Time.deltaTime;
		float lerp = m_lerpTimeCounter / m_lerpTime;
		
		m_screenAlpha = Mathf.Lerp(m_toAlpha, m_fromAlpha, lerp);
		
		Color colour = Color.white;
		colour.a = m_screenAlpha;
		
		if(m_splashTextures[m_currentSplashScreen] != null && m_currentSplashScreen < m_splashTextures.Length)
		{
			Renderer[] rendCol = m_splashTextures[m_currentSplashScreen].GetComponentsInChildren<Renderer>(true);
			foreach (Renderer thisRenderer in rendCol)
			{
				TextMesh txtMesh = thisRenderer.gameObject.GetComponent<TextMesh> ();
				if( txtMesh!= null) {
					txtMesh.color = new Color (txtMesh.color.r, txtMesh.color.g, txtMesh.color.b, colour.a);
				} else {
					thisRenderer.material.color = new Color(thisRenderer.material.color.r, thisRenderer.material.color.g, thisRenderer.material.color.b, colour.a);
				}
			}

		}

		
		if(m_lerpTimeCounter > m_lerpTime)
		{
			m_currentState = States.NextScreen;
			m_lerpTimeCounter = 0.0f;
		}
	}
	
	void UpdateNextScreen()
	{
		// With 3 screens the index runs 0, 1, 2, and the next call loads "HBTitleScreen".
		if(m_currentSplashScreen < m_splashTextures.Length - 1)
		{
			m_currentSplashScreen++;
			
			m_currentState = States.StartState;
			
			if(m_splashTextures[m_currentSplashScreen].GetComponent<SplashScreenTimer>())
			{
				m_holdTime = m_splashTextures[m_currentSplashScreen].GetComponent<SplashScreenTimer>().m_screenTime;
			}
			else
			{
				m_holdTime = m_defaultHoldTime;
			}
			
		}
		else
		{
			Application.LoadLevel("HBTitleScreen");
		}
		
	}
	
	void UpdateInput()
	{
		if(m_allowSkip)
		{
			if(Input.anyKeyDown && m_currentSplashScreen < m_splashTextures.Length - 1)
			{
				// Jumps to the second-to-last index so that NextScreen advances straight to the
				// last screen: with 5 screens, index 3 becomes 4.
				m_currentSplashScreen = m_splashTextures.Length - 2;
				m_currentState = States.NextScreen;
			}
			
		}
	}
	
	void Update () 
	{
		// Input is read before the state switch, so a skip takes effect on the same frame.
		UpdateInput();
		
		switch(m_currentState)
		{
		case States.StartState:
		{
			UpdateStartState();
			break;
		}
		case States.FadeIn:
		{
			UpdateFadeIn();
			break;
		}
		case States.Hold:
		{
			UpdateHoldTime();
			break;
		}
		case States.NextScreen:
		{
			UpdateNextScreen();
			break;
		}
		}
	}
}
