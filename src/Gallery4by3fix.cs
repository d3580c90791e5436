using UnityEngine;

public class Gallery4by3fix : MonoBehaviour {

    public GameObject BackButton;
	// Use this for initialization
	void Start ()
    {
	    
	}
    void Awake()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        if (aspect > 1.2f && aspect < 1.4f)      //4:3
        {
            BackButton.transform.localPosition = new Vector3(625f, BackButton.transform.localPosition.y, BackButton.transform.localPosition.z);
        }
    }
	// Update is called once per frame
	void Update ()
    {
	
	}
}
