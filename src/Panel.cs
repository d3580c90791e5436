/*
 * Base for UI panels, where m_isActive says whether the panel takes input, separate from whether
 * its object is enabled.
 */
using UnityEngine;

public class Panel : MonoBehaviour
{
    protected bool m_isActive;

    public bool isActive()
    {
        return m_isActive;
    }

    public bool isEnabled()
    {
        return gameObject.activeSelf;
    }

    public virtual void setActive(bool b)
    {
        m_isActive = b;
    }
}
