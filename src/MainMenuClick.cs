using UnityEngine;

public class MainMenuClick : MonoBehaviour 
{
	/// <summary>
	/// Loads the main menu scene when asset is clicked on
	/// </summary>
	void OnMouseDown()
	{
		LoadMainMenuScene();
	}
    
    // Loads the MainMenus scene when asset is clicked on
    public static void LoadMainMenuScene() 
	{
        //Loads MainMenu Level
        Application.LoadLevel("HBTitleScreen");
        
    }
}
