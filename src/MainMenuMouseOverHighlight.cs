/*
 * Hover and selection highlight for a menu entry. Start locates a child transform named
 * 'Background' as the highlight and a child TextMesh named 'TextMesh', hiding the highlight and
 * switching the text's #ffffff colour tags to #ff83a8. Hovering shows the highlight and swaps the
 * colour back; FlashSelection makes Update blink the highlight until StopFlashSelection. The
 * static m_someoneFlashing flag is shared by every instance, so while any entry is flashing, hover
 * on all entries is ignored.
 */
using UnityEngine;

public class MainMenuMouseOverHighlight : MonoBehaviour
{
    public Transform m_highlight = null;
    public TextMesh m_textMesh = null;

    private float m_flashTime = 0.15f;
    private float m_counterTime = 0f;
    private bool m_flash = false;
    private bool m_onOff = true;

    private GameObject m_tb = null;
    public bool m_isSelected = false;

    /// <summary>
    /// To prevent all texts from flashing
    /// </summary>
    public static bool m_someoneFlashing = false;

    public bool m_mouseEnter = false;


	// Use this for initialization
	void Start ()
    {
        Transform[] trans = GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            if (tran.name == "Background")
            {
                m_highlight = tran;
                m_highlight.gameObject.SetActive(false);
                break;
            }
        }

        TextMesh[] textMeshes = GetComponentsInChildren<TextMesh>();
        foreach (TextMesh text in textMeshes)
        {
            if (text.name == "TextMesh")
            {
                m_textMesh = text;
                // Both searches need a match: ShowFlashOn and ShowFlashOff use m_highlight and
                // m_textMesh without a null check.
                m_textMesh.text = m_textMesh.text.Replace(@"#ffffff",@"#ff83a8");
                break;
            }
        }

        UpdateColor();

	}

    void OnMouseEnter()
    {
        //Don't show flash if selection (game) or adv is highlighted
        if (!m_flash && !m_someoneFlashing)
        {
            ShowFlashOn();
            m_mouseEnter = true;
        }
    }
    void OnMouseExit()
    {
        //Don't hide flash if selection (game) or adv is highlighted
        if (!m_flash && !m_someoneFlashing)
        {
            ShowFlashOff();
        }
    }

    void ShowFlashOn()
    {
        m_highlight.gameObject.SetActive(true);
        m_textMesh.text = m_textMesh.text.Replace(@"#ff83a8",@"#ffffff");
    }

    void ShowFlashOff()
    {
        m_highlight.gameObject.SetActive(false);
        m_textMesh.text = m_textMesh.text.Replace(@"#ffffff", @"#ff83a8");
    }

    public void FlashSelection()
    {
        m_flash = true;
        m_counterTime = 0f;
        m_someoneFlashing = true;
    }
    public void StopFlashSelection()
    {
        m_flash = false;
        // Clears the shared flag regardless of which instance set it.
        m_someoneFlashing = false;
        ShowFlashOff();
    }

    public void ForceHighlight(bool value)
    {
        if (m_highlight != null)
        {
            m_highlight.gameObject.SetActive(value);
        }
    }
    
    public void UpdateColor()
    {
        if (m_tb == null)
            m_tb = this.gameObject;
    }

	// Update is called once per frame
	void Update ()
    {
        // Reset every frame, so it does not stay true while the pointer remains over the entry.
        m_mouseEnter = false;
        if (m_flash)
        {
            m_counterTime += Time.deltaTime;
            if (m_counterTime > m_flashTime)
            {
                // The counter restarts at zero instead of keeping the overshoot, so each toggle
                // lands slightly after 0.15 s, about six to seven switches per second.
                m_onOff = !m_onOff;
                m_counterTime = 0f;
                m_highlight.gameObject.SetActive(m_onOff);
            }
        }
	}
}
