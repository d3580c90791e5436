/*
 * Drives the controller light bar colour from the name of the speaking character. On Start the
 * manager survives scene loads, builds a table mapping each character's localised name in every
 * language to one colour, and sets the bar to defaultColor. Callers pass a displayed name to
 * changeColor(string), which picks the mapped colour or falls back to defaultColor and sends it to
 * pad 0. Other scripts reach the component through getInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightBarManager : MonoBehaviour {

    /// <summary>
    /// Stays null until the first getInstance call finds a LightBarManager in the loaded scene and
    /// caches it.
    /// </summary>
    private static LightBarManager instance = null;
    public Dictionary<string, Color> characterColor = null;
    public Color defaultColor;
    private Color current;

    public static LightBarManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<LightBarManager>();
        }
        return instance;
    }

	// Use this for initialization
	void Start () {
        //LightBarManager persists during scene changes
        DontDestroyOnLoad(this);
        // Must run before any changeColor(string) call, because that lookup reads characterColor,
        // which is null until this builds it. It also reads Localisation's per-language tables, so
        // those need to be loaded first.
        initCharColorDictionary();
        changeColor(defaultColor);
	}

    private void initCharColorDictionary()
    {
        characterColor = new Dictionary<string, Color> ();
        Color color;
        //Maps {character_name_Ryota} to Sky blue for all languages
        color = new Color(120f/255, 215f/255, 1f);
        // Walks every language from EN up to, but not including, NumLangs. ContainsKey skips a
        // name already added, so a name spelled the same in several languages, or shared with an
        // earlier character, keeps the first colour. A tag missing for a language comes back as
        // its 'Not found in DB' text and is stored as a key too.
        for (int i = (int)Localisation.LangID.EN; i < (int)Localisation.LangID.NumLangs; ++i)
        {
            string locName = Localisation.Instance.GetLoc("{character_name_Ryota}", (Localisation.LangID)i);
            if (!characterColor.ContainsKey(locName))
                characterColor.Add(locName, color);
        }
        //Maps {character_name_Yuuya} to Purple for all languages
        color = new Color(180f/255, 0f, 1f);
        for (int i = (int)Localisation.LangID.EN; i < (int)Localisation.LangID.NumLangs; ++i)
        {
            string locName = Localisation.Instance.GetLoc("{character_name_Yuuya}", (Localisation.LangID)i);
            if (!characterColor.ContainsKey(locName))
                characterColor.Add(locName, color);
        }
        //Maps {character_name_Nageki} to Dark Green for all languages
        color = new Color(0, 80f/255, 0);
        for (int i = (int)Localisation.LangID.EN; i < (int)Localisation.LangID.NumLangs; ++i)
        {
            string locName = Localisation.Instance.GetLoc("{character_name_Nageki}", (Localisation.LangID)i);
            if (!characterColor.ContainsKey(locName))
                characterColor.Add(locName, color);
        }
        //Maps {character_name_Okosan} to Yellow for all languages
        color = new Color(1f, 1f, 0);
        for (int i = (int)Localisation.LangID.EN; i < (int)Localisation.LangID.NumLangs; ++i)
        {
            string locName = Localisation.Instance.GetLoc("{character_name_Okosan}", (Localisation.LangID)i);
            if (!characterColor.ContainsKey(locName))
                characterColor.Add(locName, color);
        }
        //Maps {character_name_Shuu} to Brown for all languages
        color = new Color(80f/255, 45f/255, 0);
        for (int i = (int)Localisation.LangID.EN; i < (int)Localisation.LangID.NumLangs; ++i)
        {
            string locName = Localisation.Instance.GetLoc("{character_name_Shuu}", (Localisation.LangID)i);
            if (!characterColor.ContainsKey(locName))
                characterColor.Add(locName, color);
        }
        //Maps {character_name_Anghe} to Pink for all languages
        color = new Color(1f, 0, 90f/255);
        for (int i = (int)Localisation.LangID.EN; i < (int)Localisation.LangID.NumLangs; ++i)
        {
            string locName = Localisation.Instance.GetLoc("{character_name_Anghe}", (Localisation.LangID)i);
            if (!characterColor.ContainsKey(locName))
                characterColor.Add(locName, color);
        }
        //Maps {character_name_Tohri} to Bright Yellow for all languages
        color = new Color(1f, 237f/255, 0);
        for (int i = (int)Localisation.LangID.EN; i < (int)Localisation.LangID.NumLangs; ++i)
        {
            string locName = Localisation.Instance.GetLoc("{character_name_Tohri}", (Localisation.LangID)i);
            if (!characterColor.ContainsKey(locName))
                characterColor.Add(locName, color);
        }
    }

    public void changeColor(string charName)
    {
        Color tmp;
        // Names absent from the table fall back to defaultColor rather than leaving the bar
        // unchanged.
        if (!characterColor.TryGetValue(charName, out tmp))
            tmp = defaultColor;
        changeColor(tmp);
    }
    
    private void changeColor(Color color)
    {
        current = color;
        // Converts 0–1 channels to the 0–255 integers the pad call takes, e.g. Ryota's 120/255 red
        // becomes 120; current keeps the last colour sent.
        UnityEngine.PS4.PS4Input.PadSetLightBar(0, Mathf.RoundToInt(color.r * 255), Mathf.RoundToInt(color.g * 255), Mathf.RoundToInt(color.b * 255));
    }
}
