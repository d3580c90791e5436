/*
 * Resolves a Resources path to a texture for the current language, preferring a variant whose path
 * ends in a language suffix and otherwise loading the plain path. The suffix depends on
 * Localisation.Instance.m_currentLang: _jp, _fr, _de, _it, _sp or _ru, while EN has no branch and
 * goes straight to the base texture. For example, with GER current, 'Menu/Logo' first tries
 * 'Menu/Logo_de'.
 */
using UnityEngine;

public class LocalisedTextureHandler
{
    /// <summary>
    /// Get the Localised version of a texture if it exists else default to base texture
    /// </summary>
    /// <param name="texturePath"></param>
    /// <returns></returns>
    public static Texture2D GetTexture(string texturePath)
    {
        //Check if we have a jp texture
        if (Localisation.Instance.m_currentLang == Localisation.LangID.JP)
        {
            string jpTextPath = texturePath + "_jp";
            // The 'as' cast turns a missing variant, or an asset at that path that is not a
            // Texture2D, into null, so control drops through to the base load.
            Texture2D jpText = Resources.Load(jpTextPath) as Texture2D;
            if (jpText != null)
            {
                return jpText;
            }
        }
        else if (Localisation.Instance.m_currentLang == Localisation.LangID.FR)
        {
            string jpTextPath = texturePath + "_fr";
            Texture2D jpText = Resources.Load(jpTextPath) as Texture2D;
            if (jpText != null)
            {
                return jpText;
            }
        }
        else if (Localisation.Instance.m_currentLang == Localisation.LangID.GER)
        {
            string jpTextPath = texturePath + "_de";
            Texture2D jpText = Resources.Load(jpTextPath) as Texture2D;
            if (jpText != null)
            {
                return jpText;
            }
        }
        else if (Localisation.Instance.m_currentLang == Localisation.LangID.IT)
        {
            string jpTextPath = texturePath + "_it";
            Texture2D jpText = Resources.Load(jpTextPath) as Texture2D;
            if (jpText != null)
            {
                return jpText;
            }
        }
        else if (Localisation.Instance.m_currentLang == Localisation.LangID.SP)
        {
            string jpTextPath = texturePath + "_sp";
            Texture2D jpText = Resources.Load(jpTextPath) as Texture2D;
            if (jpText != null)
            {
                return jpText;
            }
        }
        else if (Localisation.Instance.m_currentLang == Localisation.LangID.RU)
        {
            // Each branch returns early only on success; a failed variant load never tries another
            // language's suffix.
            string jpTextPath = texturePath + "_ru";
            Texture2D jpText = Resources.Load(jpTextPath) as Texture2D;
            if (jpText != null)
            {
                return jpText;
            }
        }

        //If no Lang extensions are found we need to get the base texture
        return Resources.Load(texturePath, typeof(Texture2D)) as Texture2D;
    }
}
