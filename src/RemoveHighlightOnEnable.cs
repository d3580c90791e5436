using UnityEngine;

public class RemoveHighlightOnEnable : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        Transform highlight = gameObject.transform.Find("Highlight");
        if (highlight)
        {
            highlight.gameObject.SetActive(false);
        }
    }

}
