/*
 * Swaps one colour tag for the other in this TextMesh's rich text according to the "hurtful_bbl"
 * flag. It reapplies the swap whenever the text changes.
 */
using UnityEngine;

public class HurtfulNameColorChanger : MonoBehaviour {

	ScenarioNode m_scenarioNode;
	public TextMesh m_vinoTME;
	string m_lastString = string.Empty; 
	
	void Start () 
	{
		m_scenarioNode = GameObject.Find("0408").GetComponent<ScenarioNode>();
		
		m_vinoTME = gameObject.GetComponent<TextMesh>();

		UpdateTextColor ();
	}

	void UpdateTextColor()
	{
		if(m_scenarioNode!= null && m_vinoTME != null)
		{
			// The value "1" swaps to the purple tag; an empty or any other value swaps back to
			// blue.
			if(string.IsNullOrEmpty(
				m_scenarioNode.flagTable.GetStringValue("hurtful_bbl")))
			{
				// blue
				m_vinoTME.text = m_vinoTME.text.Replace ("<color=#5b4c8d>", "<color=#0763b0>");
			}
			else if(m_scenarioNode.flagTable.GetStringValue("hurtful_bbl") == "1")
			{
				// purple
				m_vinoTME.text = m_vinoTME.text.Replace ("<color=#0763b0>", "<color=#5b4c8d>");
			}
			else 
			{
				m_vinoTME.text = m_vinoTME.text.Replace ("<color=#5b4c8d>", "<color=#0763b0>");
			}
		}

	}

	
	/// <summary>
	/// On first enable Start has not yet run, so m_scenarioNode is null and nothing changes.
	/// </summary>
	void OnEnable () 
	{
		UpdateTextColor ();
	}
	
	void Update () 
	{
		// m_lastString is stored after the swap, so the swap's own edit does not trigger another
		// pass.
		if (m_lastString != m_vinoTME.text) 
		{
			UpdateTextColor();
		}
		
		m_lastString = m_vinoTME.text;
	}
}
