/*
 * Fades the color of this object's renderer material between two alpha values over m_lerpTime
 * seconds, for screen fades and flashes. Each public method only sets the color, the start and end
 * alpha, the duration and the mode, then restarts the timer, and Update runs the animation.
 * m_fadeToWhite marks any fade in progress, whatever its color. m_screenAlpha exposes the current
 * alpha.
 */
using UnityEngine;

public class ScreenFlasher : MonoBehaviour
{
    public float m_lerpTime = 1.0f;
    bool m_flash;
    float m_lerpTimeCounter;
    bool m_fadeToWhite;
    Color m_fadeColour = Color.white;
    float m_toAlpha;
    float m_fromAlpha;
    public float m_screenAlpha;
    public bool m_fadeFromWhiteOnStart;

    void Start()
    {
        if (m_fadeFromWhiteOnStart)
        {
            FadeFromWhiteOnStart();
        }
    }

    public void Flash()
    {
        m_fadeColour = Color.white;
        m_toAlpha = 0.0f;
        m_fromAlpha = 1.0f;
        m_lerpTime = 1.0f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        m_flash = false;
    }

    public void FadeToBlack()
    {
        m_fadeColour = Color.black;
        m_toAlpha = 1.0f;
        m_fromAlpha = 0.0f;
        m_lerpTime = 1.0f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        m_flash = false;
    }

    public void FadeFromBlack()
    {
        m_fadeColour = Color.black;
        m_toAlpha = 0.0f;
        m_fromAlpha = 1.0f;
        m_lerpTime = 1.0f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        m_flash = false;
    }

    public void SwitchToWhite()
    {
        m_fadeColour = Color.white;
        m_toAlpha = 1.0f;
        m_fromAlpha = 1.0f;
        // Both alphas are 1, so the first Update shows full white, and with a zero duration the
        // fade also ends on that frame.
        m_lerpTime = 0.0f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        m_flash = false;
    }

    public void FadeToWhite()
    {
        m_fadeColour = Color.white;
        m_toAlpha = 1.0f;
        m_fromAlpha = 0.0f;
        m_lerpTime = 1.0f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        m_flash = false;
    }

    public void FadeFromWhiteOnStart()
    {
        m_fadeColour = Color.white;
        m_toAlpha = 0.0f;
        m_fromAlpha = 1.0f;
        m_lerpTime = 2.0f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        m_flash = false;
    }

    public void FadeFromWhite()
    {
        m_fadeColour = Color.white;
        m_toAlpha = 0.0f;
        m_fromAlpha = 1.0f;
        m_lerpTime = 1.0f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        m_flash = false;
    }

    public void FlashWhite()
    {
        m_fadeColour = Color.white;
        m_toAlpha = 0.0f;
        m_fromAlpha = 1.0f;
        m_lerpTime = 0.25f;
        m_fadeToWhite = true;
        m_lerpTimeCounter = 0f;
        // Flash mode ignores the from and to alphas and follows a sine that peaks halfway through.
        // At 0.125 s of 0.25 s, sin(pi*0.5) = 1 gives full white.
        m_flash = true;
    }

    void Update()
    {
        if (m_fadeToWhite)
        {
            m_lerpTimeCounter += Time.deltaTime;
            // Mathf.Lerp clamps this ratio to 0..1, so a last frame that overshoots still lands on
            // m_toAlpha. At 0.5 s into a 1 s FadeToBlack, the alpha is 0.5.
            float normalAlpha = (m_lerpTimeCounter / m_lerpTime);
            m_screenAlpha = Mathf.Lerp(m_fromAlpha, m_toAlpha, normalAlpha);
            Color tempCol = m_fadeColour;

            if (m_flash)
            {
                m_screenAlpha = 1.0f * Mathf.Sin(Mathf.PI * normalAlpha);
            }

            tempCol.a = m_screenAlpha;
            GetComponent<Renderer>().material.color = tempCol;
            // The fade stops on the first frame past the duration, after that frame has already
            // applied its color.
            if (m_lerpTimeCounter > m_lerpTime)
            {
                m_fadeToWhite = false;
                m_flash = false;
            }
        }
    }
}
