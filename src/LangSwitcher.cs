using UnityEngine;

public class LangSwitcher : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        //check if we can set up the language switch
        //Get language from playerprefs
        string langStr = PlayerPrefs.GetString("CurrentLanguage", Localisation.LangID.EN.ToString());

        Localisation.LangID lang = (Localisation.LangID)System.Enum.Parse(typeof(Localisation.LangID), langStr);
        Localisation.Instance.LoadLang(lang);
        
        ButtonLangUpdator fb = FindObjectOfType(typeof(ButtonLangUpdator)) as ButtonLangUpdator;
        if (fb != null)
        {
            fb.UpdateLanguageTexture();
        }
       
	}
	
	// Update is called once per frame
	void Update () {
	}
}
