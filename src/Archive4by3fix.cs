/*
 * Moves archive-screen elements for 4:3 screens. Awake shifts the back button and foreground
 * straight away. Start arms a search only on 4:3, and Update then looks up the object named "BG"
 * every frame until it exists, moves it once to local x 112 and stops.
 */
using UnityEngine;

public class Archive4by3fix : MonoBehaviour {
    public GameObject BackButton;

    GameObject Background;
    public GameObject Foreground;
    bool BGfound = false;
	// Use this for initialization
	void Start ()
    {
	    float aspect = (float)Screen.width / (float)Screen.height;
        // The 1.2–1.4 window catches 4:3 (1024×768 gives 1.333) but not 16:9 (1.778). On 16:9 the
        // background counts as found, so Update never searches.
        if (aspect > 1.2f && aspect < 1.4f)      //4:3
        {
            BGfound = false;
        }
        else    //16:9 / other
        {
            BGfound = true;
        }
	}

    void Awake()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        if (aspect > 1.2f && aspect < 1.4f)      //4:3
        {
            BackButton.transform.localPosition = new Vector3(1000f, BackButton.transform.localPosition.y, BackButton.transform.localPosition.z);
            Foreground.transform.localPosition = new Vector3(0.2f, Foreground.transform.localPosition.y, Foreground.transform.localPosition.z);
        }
    }
	// Update is called once per frame
	void Update ()
    {
        if (!BGfound)
        {
            Background = GameObject.Find("BG");
            if (Background != null)
            {
                Background.transform.localPosition = new Vector3(112, Background.transform.localPosition.y, Background.transform.localPosition.z);
                BGfound = true;
            }
        }
	}
}
