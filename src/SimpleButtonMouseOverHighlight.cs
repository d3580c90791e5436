/*
 * Swaps between two child markers, found by the names FlagOn and FlagOff, as the mouse enters and
 * leaves this object's collider. Enabling the object resets it to the off state.
 */
using UnityEngine;

public class SimpleButtonMouseOverHighlight : MonoBehaviour 
{
	public Transform m_highlightOn;
	public Transform m_highlightOff;
	private MeshRenderer m_MR;

	// Use this for initialization
	void Start () 
	{

		var components = GetComponentsInChildren< Transform >();
		// If several children share a name, the last one found wins; if either is missing, Start
		// throws when it uses it.
		foreach( Transform c in components )
		{
			if( c.name == "FlagOff"){ m_highlightOff = c; }
			if( c.name == "FlagOn"){ m_highlightOn = c; };

		}

		m_highlightOn.gameObject.SetActive(false);
		m_highlightOff.gameObject.SetActive(true);
	}

	void OnEnable()
	{
		// OnEnable runs before Start on the first enable, so Reset null-checks fields that Start
		// has not filled yet.
		Reset(); 
	}

	void OnMouseEnter()
	{
		m_highlightOn.gameObject.SetActive(true);
		m_highlightOff.gameObject.SetActive(false);
	}
	
	void OnMouseExit()
	{
		m_highlightOn.gameObject.SetActive(false);
		m_highlightOff.gameObject.SetActive(true);
	}

	public void Reset()
	{
		if(m_highlightOn != null)
		{
			m_highlightOn.gameObject.SetActive(false);
		}
		if(m_highlightOff)
		{
			m_highlightOff.gameObject.SetActive(true);
		}
	}

	void Update () 
	{

	}
}
