/*
 * Lays out two to four menu buttons according to screen shape and which optional buttons are
 * active. With buttons[3] active the four form a 2×2 grid. With only buttons[2] active, that
 * button sits centred under the top pair; otherwise the first two form one row. ArrangeButtons
 * runs in Awake, OnEnable and Start, so the layout is redone on every enable.
 */
using UnityEngine;

public class ProperPosition : MonoBehaviour {
    /// <summary>
    /// ArrangeButtons reads buttons[3] and buttons[2] on every call, so the array needs at least
    /// four entries even when only two buttons exist.
    /// </summary>
    public GameObject[] buttons;

    void Start()
    {
        ArrangeButtons();
    }

    void Awake()
    {
        ArrangeButtons();
    }
    // Update is called once per frame
    void Update ()
    {
	
	}

    void OnEnable()
    {
        ArrangeButtons();
    }

    void ArrangeButtons()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        // Any aspect outside 1.2–1.4 takes the wide layout, so 16:10 (1.6) uses it as well as
        // 16:9.
        if (aspect > 1.2f && aspect < 1.4f)      //4:3
        {
            if (buttons[3] != null && buttons[3].activeSelf) //save
            {
                buttons[0].transform.localPosition = new Vector3(289f, -37f, 0f);
                buttons[1].transform.localPosition = new Vector3(898f, -37f, 0f);
                buttons[2].transform.localPosition = new Vector3(289f, -159f, 0f);
                buttons[3].transform.localPosition = new Vector3(898f, -159f, 0f);
            }
            else if (buttons[2] != null && buttons[2].activeSelf)
            {
                buttons[0].transform.localPosition = new Vector3(289f, -37f, 0f);
                buttons[1].transform.localPosition = new Vector3(898f, -37f, 0f);
                // 593 is about the midpoint of the two columns: (289 + 898) / 2 = 593.5, and on
                // wide screens (209 + 975) / 2 = 592.
                buttons[2].transform.localPosition = new Vector3(593f, -159f, 0f);
            }
            else
            {    
                buttons[0].transform.localPosition = new Vector3(289f, -95f, 0f);
                buttons[1].transform.localPosition = new Vector3(898f, -95f, 0f);
            }
        }
        else    //16:9
        {
            if (buttons[3] != null && buttons[3].activeSelf) //save
            {
                buttons[0].transform.localPosition = new Vector3(209f, -37f, 0f);
                buttons[1].transform.localPosition = new Vector3(975f, -37f, 0f);
                buttons[2].transform.localPosition = new Vector3(209f, -159f, 0f);
                buttons[3].transform.localPosition = new Vector3(975f, -159f, 0f);
            }
            else if (buttons[2] != null && buttons[2].activeSelf)
            {
                buttons[0].transform.localPosition = new Vector3(209f, -37f, 0f);
                buttons[1].transform.localPosition = new Vector3(975f, -37f, 0f);
                buttons[2].transform.localPosition = new Vector3(593f, -159f, 0f);
            }
            else
            {
                buttons[0].transform.localPosition = new Vector3(209f, -95f, 0f);
                buttons[1].transform.localPosition = new Vector3(975f, -95f, 0f);
            }
        }
    }

}
