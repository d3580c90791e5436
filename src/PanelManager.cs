/*
 * Treats the enabled panels as a stack in which only the most recently enabled one is active. Each
 * frame it syncs activePanels with which listed panels are enabled. Then, unless input is killed,
 * it deactivates all but the last. killInput deactivates the top panel and freezes that state
 * until restoreInput is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : MonoBehaviour
{

    public List<Panel> panels;
    private List<Panel> activePanels = new List<Panel>();
    private bool m_killInput;

    void Start()
    {
    }

    void Update()
    {
        addNewPanels();
        if (!m_killInput)
        {
            updatePanelsState();
        }
    }

    private void addNewPanels()
    {
        // Newly enabled panels are appended, so activePanels follows the order in which panels
        // were enabled, not their order in panels.
        for (int ii = 0; ii < panels.Count; ii++)
        {
            if (panels[ii].isEnabled())
            {
                if (!activePanels.Contains(panels[ii]))
                {
                    activePanels.Add(panels[ii]);
                }
            }
            else
            {
                if (activePanels.Contains(panels[ii]))
                {
                    activePanels.Remove(panels[ii]);
                }
            }
        }
    }

    private void updatePanelsState()
    {
        // With A, B and C active, A and B get setActive(false) and C gets setActive(true).
        for (int ii = 0; ii < activePanels.Count - 1; ii++)
        {
            activePanels[ii].setActive(false);
        }
        if (activePanels.Count > 0)
            activePanels[activePanels.Count - 1].setActive(true);
    }

    private static PanelManager _instance;

    public static PanelManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Looks the manager up in the scene on first use and caches it for later calls.
                _instance = FindObjectOfType<PanelManager>();
            }
            return _instance;
        }
    }

    public void killInput()
    {
        m_killInput = true;
        if (activePanels.Count > 0)
            activePanels[activePanels.Count - 1].setActive(false);
    }

    public void restoreInput()
    {
        m_killInput = false;
    }
}
