using UnityEngine;

public class TurnOffDuringMenu : MonoBehaviour 
{
    /// <summary>
    /// Private but serialized, so it is set and saved through the inspector.
    /// </summary>
    [SerializeField] private GameObject _objectToDisable;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
