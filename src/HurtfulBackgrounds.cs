/*
 * Sets this object's texture from the "hurtful_bbl" flag of the ScenarioNode on the object named
 * "0408". It runs on Start and each time the object is enabled, first swapping in the small
 * textures on near-4:3 screens.
 */
using UnityEngine;

public class HurtfulBackgrounds : MonoBehaviour {

	ScenarioNode m_scenarioNode;

	public Texture2D m_normalMateral;
	public Texture2D m_hurtfulMaterial;
	public Texture2D m_normalMateralSmall;
	public Texture2D m_hurtfulMaterialSmall;

	void Start () 
	{
		m_scenarioNode = GameObject.Find("0408").GetComponent<ScenarioNode>();

		UpdateBackground ();
	}


	void UpdateBackground()
	{
		if (m_normalMateralSmall != null && m_hurtfulMaterialSmall != null) {
			// When both small textures are set and the aspect ratio is between 1.20 and 1.40, they
			// replace the normal pair for good, and the x scale becomes 1392.
			float aspectRatio = (float)Screen.width / (float)Screen.height;
			
			if (aspectRatio > 1.20f && aspectRatio < 1.40f) { // 4:3 ratio
				m_normalMateral = m_normalMateralSmall;
				m_hurtfulMaterial = m_hurtfulMaterialSmall;
				gameObject.transform.localScale = new Vector3 (1392, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			}
		}
		


		if(m_scenarioNode!= null)
		{
			// Only exactly "1" selects the hurtful texture; an empty or any other value keeps the
			// normal one.
			if(string.IsNullOrEmpty(
				m_scenarioNode.flagTable.GetStringValue("hurtful_bbl")))
			{
				gameObject.GetComponent<Renderer>().material.mainTexture = m_normalMateral;
			}
			else if(m_scenarioNode.flagTable.GetStringValue("hurtful_bbl") == "1")
			{
				gameObject.GetComponent<Renderer>().material.mainTexture = m_hurtfulMaterial;
			}
			else 
			{
				gameObject.GetComponent<Renderer>().material.mainTexture = m_normalMateral;
			}
		}
	}


	/// <summary>
	/// Unity calls OnEnable before Start, so on first enable m_scenarioNode is still null and only
	/// the aspect check runs.
	/// </summary>
	void OnEnable () 
	{
		UpdateBackground();
	}

	void Update () 
	{
	}
}
