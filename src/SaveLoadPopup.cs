/*
 * Offers local save or load, or cloud sync, for a ContinueEvent that Open must pass in before any
 * button is clicked. Each click sets useCloud and starts the event's coroutine on the
 * LocalSaveLoadManager object, not on this popup. OnEnable turns on the children and picks save or
 * load label keys from SystemUIEvent.saveMode, and OnDisable turns the children off.
 */
using UnityEngine;

public class SaveLoadPopup : MonoBehaviour {

    private ContinueEvent m_continueEvent;

    public FEUITextMeshLoc local;
    public FEUITextMeshLoc cloud;

    public static Texture2D s_screenshotTexture;

    public void Open(ContinueEvent continueEvent)
    {
        m_continueEvent = continueEvent;
    }

    void OnClickSync()
    {
        m_continueEvent.useCloud = true;
        LocalSaveLoadManager.GetInstance().StartCoroutine(m_continueEvent.Sync());
    }

    void OnClickLoadSave()
    {
        m_continueEvent.useCloud = false;
        LocalSaveLoadManager.GetInstance().StartCoroutine(m_continueEvent.SaveLoad());
    }

    void OnEnable()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        if (SystemUIEvent.saveMode)
        {
            local.m_startStr = "{FE:UI:SavePopUp}";
            local.m_stringChange = true;
            cloud.m_startStr = "{FE:UI:SaveSync}";
            cloud.m_stringChange = true;
        }
        else
        {
            local.m_startStr = "{FE:UI:LoadPopUp}";
            local.m_stringChange = true;
            cloud.m_startStr = "{FE:UI:LoadSync}";
            cloud.m_stringChange = true;
        }

    }

    void OnDisable()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
