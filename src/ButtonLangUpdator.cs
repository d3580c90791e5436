using UnityEngine;

/// <summary>
/// Shows the current language's texture on the language button, and again after each language change.
/// </summary>
public class ButtonLangUpdator : MonoBehaviour {

    public string m_texturePath;

    void Update()
    {
        if (Localisation.Instance.m_langChange)
        {
            UpdateLanguageTexture();
        }
    }

    public void UpdateLanguageTexture()
    {
        GetComponent<Renderer>().material.mainTexture = LocalisedTextureHandler.GetTexture(m_texturePath);
    }
}
