using UnityEngine;
using System.Text.RegularExpressions; //for looking for {}

/// <summary>
/// Attach this to a text mesh object or a ViNoTextBox to change the text in it based on current language
/// </summary>
public class FEUITextMeshLoc : MonoBehaviour {

    public TextMesh m_tm;

    public string m_startStr = string.Empty;
    private bool m_enabled;
    public bool m_stringChange;

    public ViNoTextBox m_vinoTextBox = null;

	// Use this for initialization
	void Start ()
    {
        
        if (m_vinoTextBox == null)
        {
            if (m_tm == null)
            {
                TextMesh tmpText = GetComponentInChildren<TextMesh>();
                if (tmpText != null)
                {
                    m_tm = tmpText;
                }

            }
            if (m_tm != null)
            {
                //Start the textmesh string if we have specified one in the inspector
                if (!string.IsNullOrEmpty(m_startStr))
                {
                    m_tm.text = Localisation.Instance.GetLoc(m_startStr);
                }
                else //otherwise we need to store it for future reference
                {
                    m_startStr = m_tm.text;
                }
            }

        }
        else
        {
            m_vinoTextBox.text = Localisation.Instance.GetLoc(m_startStr);
        }
        UpdateText();
	}
	
    /// <summary>
    /// Update the text in the textmesh or VinoTextBox to the correct language string
    /// Looks for "{ * }" as a tag to extract from the localisation class
    /// </summary>
    private void UpdateText()
    {
        //If start string is not null or empty update the textmesh
        //else use the ViNoTextBox
        if (m_tm != null)
        {
            string locStr = m_startStr;
            foreach (Match match in Regex.Matches(m_startStr, @"(?<=\{)(.*?)(?=\})"))
            {
                string outStr = "!!STRING NOT FOUND!!";
                if (Localisation.Instance.m_curLoc.TryGetValue("{" + match.Value + "}", out outStr))
                {
                    locStr = locStr.Replace("{" + match.Value + "}", outStr);
                    m_tm.text = locStr;
                }
            }
        }

        m_enabled = true;
        m_stringChange = false;
        if(m_vinoTextBox != null)
            m_vinoTextBox.text = Localisation.Instance.GetLoc(m_startStr);
    }

	// Update is called once per frame
	void Update () {
        if (Localisation.Instance.m_langChange || m_stringChange)
        {
            m_enabled = false;
        }
        if (!m_enabled)
            UpdateText();
	}
}
