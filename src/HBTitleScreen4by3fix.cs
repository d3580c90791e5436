/*
 * On screens with an aspect between 1.2 and 1.4, such as 1024×768 (1.333), Awake moves the title
 * panel to local x 225 and the background to -225. Y and z are kept, and wider screens keep the
 * scene layout.
 */
using UnityEngine;

public class HBTitleScreen4by3fix : MonoBehaviour {
    public GameObject Panel_Title;
    public GameObject BackgroundTitle;
    // Use this for initialization
    void Start()
    {

    }
    void Awake()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        if (aspect > 1.2f && aspect < 1.4f)      //4:3
        {
            Panel_Title.transform.localPosition = new Vector3(225f, Panel_Title.transform.localPosition.y, Panel_Title.transform.localPosition.z);
            BackgroundTitle.transform.localPosition = new Vector3(-225f, BackgroundTitle.transform.localPosition.y, BackgroundTitle.transform.localPosition.z);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

}
