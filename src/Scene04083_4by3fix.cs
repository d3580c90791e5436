/*
 * Refits this scene for screens with an aspect between 1.2 and 1.4. Awake moves each listed object
 * to a fixed local x, narrows the ViNoTextBox default max width by language, and sets the font
 * size of TextMeshes and its children. OnActivate applies the same Japanese-or-other font sizes to
 * TextMeshes2 and its children, but without the aspect test.
 */
using UnityEngine;

public class Scene04083_4by3fix : MonoBehaviour {
    public GameObject MenuButton;
    public GameObject SkipButton;
    public GameObject BBLBackground;
    public GameObject BBLEgg;
    public GameObject BBLNoEggText;
    public GameObject BBLText;
    public GameObject FEDateDisaplay;
    public GameObject QuestionTextMesh;
    public GameObject QuestionTextMesh2;
    public GameObject TextboxName;
    public GameObject TextBox;
    public GameObject OSDStatDisplay;
    public GameObject TextBox_BG;
    public GameObject TextMeshes;
    public GameObject TextMeshes2;
	// Use this for initialization
	void Start ()
    {
        
	}

    /// <summary>
    /// Only local x changes; y and z are kept.
    /// </summary>
    void SetLocalX(GameObject obj, float x)
    {
        obj.transform.localPosition = new Vector3(x, obj.transform.localPosition.y, obj.transform.localPosition.z);
    }

    void Awake()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        if (aspect > 1.2f && aspect < 1.4f)      //4:3
        {
            SetLocalX(MenuButton, 720f);
            SetLocalX(SkipButton, 645f);
            SetLocalX(BBLBackground, 140);
            SetLocalX(BBLText, -653f);
            SetLocalX(BBLNoEggText, 706f);
            SetLocalX(BBLEgg, 447f);
            SetLocalX(FEDateDisaplay, -450f);
            SetLocalX(QuestionTextMesh, -78f);
            SetLocalX(QuestionTextMesh2, -668f);
            SetLocalX(TextboxName, 232f);
            SetLocalX(OSDStatDisplay, 0.63f);
            SetLocalX(TextBox_BG, -677f);

            // GetComponent by string returns null when the component is missing, and the as cast
            // gives null for any other type. The assignments below need the component to be
            // present.
            ViNoTextBox vinoTB = TextBox.GetComponent("ViNoTextBox") as ViNoTextBox;
            // The width is 630 for most languages, 500 for JP and 540 for RU.
            vinoTB.defMaxWidth = 630f;
            if (Localisation.Instance.m_currentLang == Localisation.LangID.JP)
            {
                vinoTB.defMaxWidth = 500f;
            }
            else if (Localisation.Instance.m_currentLang == Localisation.LangID.RU)
            {
                vinoTB.defMaxWidth = 540f;
            }

            // Japanese text gets size 39, and any other language gets 48.
            TextMesh tempTM = TextMeshes.GetComponent("TextMesh") as TextMesh;
            if (Localisation.Instance.m_currentLang == Localisation.LangID.JP)
            {
                tempTM.fontSize = 39;
            }
            else
            {
                tempTM.fontSize = 48;
            }

            // Iterating a Transform visits direct children only, so deeper TextMeshes keep their
            // size. Each direct child must carry a TextMesh.
            foreach (Transform child in TextMeshes.transform)
            {
                TextMesh childTM = child.GetComponent("TextMesh") as TextMesh;
                if (Localisation.Instance.m_currentLang == Localisation.LangID.JP)
                {
                    childTM.fontSize = 39;
                }
                else
                {
                    childTM.fontSize = 48;
                }
            }
        }
    }

    /// <summary>
    /// This runs on any aspect ratio, unlike the layout changes in Awake.
    /// </summary>
    void OnActivate()
    {
        
        TextMesh tempTM = TextMeshes2.GetComponent("TextMesh") as TextMesh;
        if (Localisation.Instance.m_currentLang == Localisation.LangID.JP)
        {
            tempTM.fontSize = 39;
        }
        else
        {
            tempTM.fontSize = 48;
        }


        foreach (Transform child in TextMeshes2.transform)
        {
            TextMesh childTM = child.GetComponent("TextMesh") as TextMesh;
            if (Localisation.Instance.m_currentLang == Localisation.LangID.JP)
            {
                childTM.fontSize = 39;
            }
            else
            {
                childTM.fontSize = 48;
            }
        }
    }


    // Update is called once per frame
    void Update ()
    {
	
	}

}
