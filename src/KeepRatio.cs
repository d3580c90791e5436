using UnityEngine;

public class KeepRatio : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        foreach (Transform child in transform.GetComponentsInChildren<Transform>())
        {
            if (child.localScale.x == 2048 && child.localScale.y == 2048)
            {
                child.localScale = new Vector3(1920, 1080, child.localScale.z);
            }
        }
	}
}
