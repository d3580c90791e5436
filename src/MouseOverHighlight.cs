/*
 * Shows or hides a child object named Highlight as the mouse passes over this object, and can
 * blink it to mark a choice. Mouse events only set m_shouldHighlight, and Update applies it to the
 * child each frame. While flashing, Update ignores that flag and toggles the child every
 * m_flashTime seconds. A static flag shared by all instances blocks hover changes on every object
 * while one of them is flashing. The highlight is tinted grey or white depending on whether an
 * attached TextButton reports itself enabled.
 */
using UnityEngine;
using ViNoToolkit;

public class MouseOverHighlight : MonoBehaviour
{
    public Transform m_highlight;
    protected float m_flashTime = 0.15f;
    protected float m_counterTime;
    protected bool m_flash;
    protected bool m_onOff = true;
    protected bool m_isEnabledd;
    protected TextButton m_tb = null; //Will be null for buttons other than the menu ones.

    public bool m_shouldHighlight;

    /// <summary>
    /// Shared by all instances and reset whenever any instance is enabled or disabled, so a flash
    /// cut short by deactivation does not leave hover blocked on the other buttons.
    /// </summary>
    public static bool m_someoneFlashing = false;
    public bool m_mouseEnter = false;
    public bool m_isSelected = false;

    private void Start()
    {
        Transform[] lChildren = GetComponentsInChildren<Transform>();

        foreach (Transform child in lChildren)
        {
            // Only the first child named Highlight is used. If there is none, m_highlight keeps
            // its inspector value or stays null, and the color and hover visibility steps skip it.
            if (child.name == "Highlight")
            {
                m_highlight = child;
                m_highlight.gameObject.SetActive(false);
                break;
            }
        }
        m_shouldHighlight = false;

        UpdateColor();
    }

    void OnDisable()
    {
        m_someoneFlashing = false;
    }

    void OnEnable()
    {
        m_someoneFlashing = false;
    }

    void OnMouseEnter()
    {
        if (!m_flash && !m_someoneFlashing) //If noone else is flashing
        {
            m_shouldHighlight = true;
            m_mouseEnter = true;
        }
    }

    void OnMouseExit()
    {
        if (!m_flash && !m_someoneFlashing) //If noone else is flashing
        {
            m_shouldHighlight = false;
        }
    }

    public void FlashSelection()
    {
        this.m_flash = true;
        m_counterTime = 0.0f;
        MouseOverHighlight.m_someoneFlashing = true;
    }

    public void StopFlashSelection()
    {
        this.m_flash = false;
        MouseOverHighlight.m_someoneFlashing = false;
        m_shouldHighlight = false;
    }

    public void ForceOffHighlight()
    {
        if (m_highlight != null)
        {
            m_shouldHighlight = false;
        }
    }

    public void UpdateColor()
    {
        if (m_highlight != null)
        { 
            if(m_tb == null)
            {
                m_tb = this.gameObject.GetComponent<TextButton>();
            }
            if(m_tb != null && !m_tb.m_isEnabledd)
            { 
                Color col = Color.grey; 
                // 150/255 gives both tints about 59% opacity.
                col.a = 150.0f / 255.0f;
                m_highlight.gameObject.GetComponent<Renderer>().material.color = col;
            }
            else
            { 
                Color col = Color.white; 
                col.a = 150.0f / 255.0f;
                m_highlight.gameObject.GetComponent<Renderer>().material.color = col;
            }
        }
    }

    void Update()
    {
        // Cleared at the start of every Update, so m_mouseEnter stays true only until the next
        // Update after the hover began.
        m_mouseEnter = false;

        if (m_tb == null)
        { 
            m_tb = this.gameObject.GetComponent<TextButton>();
        }

        // Re-tints only when the button's enabled flag has changed since the last check, instead
        // of touching the material every frame.
        if(m_tb != null && m_isEnabledd != m_tb.m_isEnabledd)
        { 
            UpdateColor(); 
            m_isEnabledd = m_tb.m_isEnabledd;
        }

        if (m_flash)
        {
            m_counterTime += Time.deltaTime;
            // With m_flashTime 0.15, the highlight switches about every 0.15 s, so one on-off
            // cycle takes about 0.3 s.
            if (m_counterTime > m_flashTime)
            {
                m_onOff = !m_onOff;
                m_counterTime = 0.0f;
                m_shouldHighlight = m_onOff;
                m_highlight.gameObject.SetActive(m_onOff);
            }
        }
        else if (m_highlight != null)
        {
            m_highlight.gameObject.SetActive(m_shouldHighlight);
        }
    }
}
