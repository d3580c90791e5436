/*
 * Drives one message panel found in the scene. Show resets resultIsValid, fills the text, shows or
 * hides Cancel and opens the panel, and OK or Cancel close it with true or false. Callers can
 * yield on the displayMsg coroutine, or call displayOkCancelDialog and poll resultIsValid and
 * dialogResult.
 */
using UnityEngine;
using System.Collections;

public class ErrorDialog : MonoBehaviour
{
    static ErrorDialog _instance;
    public bool dialogResult;
    public bool resultIsValid;
    // Set in the scene: the panel (a child, shown while the dialog is open), its text and its
    // Cancel button. The OK and Cancel buttons send OnClickOK and OnClickCancel to this object.
    public GameObject m_panel;
    public TextMesh m_text;
    public GameObject m_cancelButton;

    static public ErrorDialog Instance
    {
        get
        {
            // The lookup runs again whenever the cached reference is null, including after the
            // object is destroyed. It stays null if no ErrorDialog is in the scene.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ErrorDialog>();
            }
            return _instance;
        }
    }

    public IEnumerator displayMsg(string msg)
    {
        Show(msg, false);
        while (!resultIsValid)
            yield return null;
    }

    public void displayOkCancelDialog(string text)
    {
        Show(text, true);
    }

    public IEnumerator displaySignedOutError()
    {
        return displayMsg(Singleton<Localisation>.Instance.GetLoc("{FE:Dialog:SignedOut}"));
    }

    public IEnumerator displayErrorMsg(uint errorCode)
    {
        // The code is shown as eight uppercase hex digits, so 255 gives " (0x000000FF)".
        return displayMsg(Singleton<Localisation>.Instance.GetLoc("{FE:Dialog:Error}") + " (0x" + errorCode.ToString("X8") + ")");
    }

    private void Show(string text, bool withCancel)
    {
        resultIsValid = false;
        m_text.text = text;
        m_cancelButton.SetActive(withCancel);
        m_panel.SetActive(true);
    }

    private void OnClickOK()
    {
        Close(true);
    }

    private void OnClickCancel()
    {
        Close(false);
    }

    private void Close(bool result)
    {
        dialogResult = result;
        resultIsValid = true;
        m_panel.SetActive(false);
    }
}
