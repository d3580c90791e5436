/*
 * Holds the name typed on a name-input screen, with a TextMesh on the same object for display and
 * settings for a blinking cursor, an eight-character limit and a GUI rect.
 */
using System;
using UnityEngine;
using Sony.PS4.Dialog.Ime;

public class NameInputText : MonoBehaviour {

    const float _cursorTime = 0.5f;
    const string _cursorChar = "|";
    const int _maxCharacters = 8;
    string m_nameInput = string.Empty;
    float _timer = 0;
    bool _cursorOn = false;
    public GUIStyle m_style;
    Rect m_rect;
    public float m_yPos;
    public float m_xPos;
    public float m_width;
    public float m_height;
    TextMesh _textMesh;
    public SceImeDialogParam dialog;
    [SerializeField]
    NameInputContinueButton _button;

    // Use this for initialization
    void Awake () {
        Debug.Log("Name Input Awake");
        // SetText and GetText both use this mesh, so neither may run before Awake.
        _textMesh = this.gameObject.GetComponent<TextMesh>();
    }

    public void SetRect(Rect rect)
    {
        this.m_rect = rect;
    }

    public void SetText(string name)
    {
        this.m_nameInput = name;
        // Only strips the cursor character from what the mesh shows; the mesh text is not replaced
        // with the new name here.
        _textMesh.text = _textMesh.text.Replace(_cursorChar, string.Empty);
    }

    public string GetText()
    {
        _textMesh.text = _textMesh.text.Replace(_cursorChar, string.Empty);
        return this.m_nameInput;
    }
}
