using UnityEngine;

/// <summary>
/// for some reason we get different string sizes on windows compared to Mac
/// So we have to adjust the font size for individual platforms.
/// </summary>
public class LocalStringSize : MonoBehaviour 
{
    public enum Platforms
    {
        Linux,
        Mac,
        Windows,
        NumPlatforms
    }
    private TextMesh m_sourceTextMesh;


    /// <summary>
    /// Font size for each platform
    /// </summary>
    public int m_linuxFontSize;
    public int m_macFontSize;
    public int m_windowsFontSize;

	// Use this for initialization
	void Start () {
        if (m_sourceTextMesh == null)
            m_sourceTextMesh = GetComponent<TextMesh>();
        
        //Only the Linux player needs an adjusted font size
        if (m_sourceTextMesh != null)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.LinuxPlayer:
                    {
                        m_sourceTextMesh.fontSize = m_linuxFontSize;
                        break;
                    }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
