/*
 * Shows the select texture while the script engine's skip flag is on and the normal texture
 * otherwise.
 */
using UnityEngine;

public class SkipButtonAnim : MonoBehaviour 
{
	public Texture2D m_normalMateral;
	public Texture2D m_selectMaterial;
	private bool m_lastUpdate;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The texture changes only on a frame where the flag differs from the last frame; since
		// m_lastUpdate starts false, nothing is set while skip stays false.
		if(m_lastUpdate != ScriptEngineBehaviour.skip)
		{
			if(ScriptEngineBehaviour.skip)
			{
				gameObject.GetComponent<Renderer>().material.mainTexture = m_selectMaterial;
			}
			else
			{
				gameObject.GetComponent<Renderer>().material.mainTexture = m_normalMateral;
			}
		}

		m_lastUpdate =  ScriptEngineBehaviour.skip;

	}
}
