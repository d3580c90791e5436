using UnityEngine;
using System.Collections;

public class ErrorDialog : MonoBehaviour
{
    static ErrorDialog _instance;
    public bool dialogResult;
    public bool resultIsValid;

    static public ErrorDialog Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ErrorDialog>();
            }
            return _instance;
        }
    }

    public IEnumerator displayMsg(string msg)
    {
        yield return null;
    }

    public void displayOkCancelDialog(string text)
    {
        resultIsValid = false;
    }

    public IEnumerator displaySignedOutError()
    {
        yield return null;
    }

    public IEnumerator displayErrorMsg(uint errorCode)
    {
        yield return null;
    }

}
