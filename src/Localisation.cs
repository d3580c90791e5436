using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions; //for looking for {}
using System.Text;

public class Localisation : Singleton<Localisation>
{
    public enum LangID
    {
        EN = 1,
        JP,
        IT,
        GER,
        FR,
        SP,
        RU,
        NumLangs
    }
    public LangID m_currentLang;
    public LangID m_lastLang;
    public bool m_enabled;
    public bool m_langChange;

    public Dictionary<string, string> m_curLoc = null;

    private List<Dictionary<string, string>> m_allLoc = null;
    

    protected Localisation()
    {
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        initDictionaries();

        //Load the correct language file
        string langStr = PlayerPrefs.GetString("CurrentLanguage", Localisation.LangID.EN.ToString());
        Localisation.LangID lang = (Localisation.LangID)System.Enum.Parse(typeof(Localisation.LangID), langStr);
        LoadLang(lang);
    }

    public string GetLoc(string locTag)
    {
        string retStr = string.Empty;
        //Try to get localisation string
        m_curLoc.TryGetValue(locTag, out retStr);
        if (string.IsNullOrEmpty(retStr))
            retStr = locTag + ": Not found in DB";
        return retStr;
    }
    public string GetLoc(string locTag, LangID language)
    {
        string retStr = string.Empty;
        //Try to get localisation string
        m_allLoc[(int)language].TryGetValue(locTag, out retStr);
        if (string.IsNullOrEmpty(retStr))
            retStr = locTag + ": Not found in DB";
        return retStr;

    }

    private void Update()
    {
        m_langChange = false;

        if (m_curLoc != null)
        {
            m_enabled = true;
        }

        if (m_currentLang != m_lastLang)
        {
            LoadLang(m_currentLang);
            m_langChange = true;
        }

        m_lastLang = m_currentLang;
    }

    public void LoadLang(LangID langId)
    {
        m_curLoc = m_allLoc[(int)langId];
        m_currentLang = langId;
        PlayerPrefs.SetString("CurrentLanguage", langId.ToString());
    }
    public void LoadNextLang()
    {
        int tmpLang = ((int)m_currentLang) % ((int)LangID.NumLangs - 1) + 1;
        m_currentLang = (LangID)tmpLang;
        m_curLoc = m_allLoc[tmpLang];
    }

    private void initDictionaries()
    {
        m_allLoc = new List<Dictionary<string, string>>();
        //Create a dictionary for each language
        for (int i = 0; i < (int)LangID.NumLangs; ++i)
            m_allLoc.Add(new Dictionary<string, string>());


        const string kStrFile = "LocalisationUnicode.txt";
        string path = Application.streamingAssetsPath + "/" + kStrFile;
        //our localisation file is tucked into the jar file. So we need to copy it to the persistent data path of the device....
        string persPath = Application.persistentDataPath + "/" + kStrFile;
        //Check if we already have copied file to persistent environment
        if (!System.IO.File.Exists(persPath))
        {
            string sourcePath = "jar:file://" + Application.dataPath + "!/assets/" + kStrFile;
            WWW loadDb = new WWW(sourcePath);
            while (!loadDb.isDone) { }
            File.WriteAllBytes(persPath, loadDb.bytes);
            loadDb.Dispose();
        }

        path = persPath;

        string line;
        StreamReader reader = new StreamReader(path, Encoding.Unicode);
        using (reader)
        {
            do
            {
                line = reader.ReadLine();
                if (!string.IsNullOrEmpty(line))
                {

                    //Extract the key name
                    foreach (Match match in Regex.Matches(line, @"(?<=\{)(.*?)(?=\})"))
                    {
                        string key = "{" + match.Value + "}";
                        //split the string into different languages
                        string[] spokenLines = line.Split('\t');
                        //add to the correct dictionary for this language
                        
                        for (int i = 0; i < (int)LangID.NumLangs ; i++)
                        {
                            addValue(key, spokenLines[i], m_allLoc[i],i);
                        }
                    }
                }
            }
            while (line != null);
            // Done reading, close the reader
            reader.Close();
            Debug.Log("Language Load Complete");
        }
    }

    private void addValue(string key, string spokenLine, Dictionary<string, string> dic, int langId)
    {
        if (spokenLine.Contains("…") && langId != (int)LangID.JP)
        {
            Debug.LogError(key + " ----- " + spokenLine);
        }

        //Check if the string has quotations marks at start and end
        //(do not allow any sentences that are surrounded by "" e.g. "Hello world")
        if (spokenLine.Length > 3)
        {
            string first3 = spokenLine.Substring(0, 3);
            string last = spokenLine.Substring(spokenLine.Length - 1, 1);
            if (first3 == "\"\"\"" && last == "\"")
            {
                //Remove first and last character (the quotations)
                spokenLine = spokenLine.Substring(1, spokenLine.Length - 2);
                //Replace double quotes in sentence to single quotes
                spokenLine = spokenLine.Replace("\"\"", "\"");
                dic.Add(key, spokenLine);
                return;
            }
            else if (first3[0] == '\"' && first3 != "\"\"\"" && last == "\"")
            {
                spokenLine = spokenLine.Replace("\t", string.Empty);
                //Remove first and last character (the quotations)
                spokenLine = spokenLine.Substring(1, spokenLine.Length - 2);
                dic.Add(key, spokenLine);
                return;
            }
        }

        dic.Add(key, spokenLine);
    }
}
