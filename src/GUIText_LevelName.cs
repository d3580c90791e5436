/*
 * Keeps the attached GUIText showing the loaded level's name, setting it at start and again
 * whenever the text is empty or differs.
 */
using UnityEngine;

public class GUIText_LevelName : MonoBehaviour {
	
	private void Start ()
	{
		if(gameObject.GetComponent<GUIText>() != null)
		{
			SetCurrentLevelName();
		}
	}
	
	private void Update()
	{
		if(gameObject.GetComponent<GUIText>() != null)
		{
			if(string.IsNullOrEmpty(gameObject.GetComponent<GUIText>().text) || gameObject.GetComponent<GUIText>().text != Application.loadedLevelName)
			{
				SetCurrentLevelName();
			}
		}
	}

  private void SetCurrentLevelName ()
  {
    gameObject.GetComponent<GUIText>().text = Application.loadedLevelName;
  }
}
