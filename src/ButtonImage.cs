/*
 * Sets the texture of this object's renderer once at start, loading from Resources the image that
 * matches the chosen controller button.
 */
using UnityEngine;

public class ButtonImage : MonoBehaviour
{
    /// <summary>
    /// File numbers follow declaration order and are one higher than the enum value: DPAD_UP (0)
    /// loads Buttons_01, CROSS (8) loads Buttons_09 and R2 (15) loads Buttons_16.
    /// </summary>
    public enum Button {
        DPAD_UP,
        DPAD_RIGHT,
        DPAD_DOWN,
        DPAD_LEFT,
        LEFT_STICK,
        RIGHT_STICK,
        SELECT,
        START,
        CROSS,
        SQUARE,
        TRIANGLE,
        CIRCLE,
        L1,
        L2,
        R1,
        R2
    };
    public Button button;

	// Use this for initialization
	void Start () 
	{
        Renderer renderer = GetComponent<Renderer>();
                // This stays empty only if button holds a value that none of the sixteen cases
                // lists, such as an integer cast to the enum.
                string fileName = string.Empty;
                switch (button)
                {
                    case Button.DPAD_UP:
                        fileName = "Buttons_01";
                        break;
                    case Button.DPAD_RIGHT:
                        fileName = "Buttons_02";
                        break;
                    case Button.DPAD_DOWN:
                        fileName = "Buttons_03";
                        break;
                    case Button.DPAD_LEFT:
                        fileName = "Buttons_04";
                        break;
                    case Button.LEFT_STICK:
                        fileName = "Buttons_05";
                        break;
                    case Button.RIGHT_STICK:
                        fileName = "Buttons_06";
                        break;
                    case Button.SELECT:
                        fileName = "Buttons_07";
                        break;
                    case Button.START:
                        fileName = "Buttons_08";
                        break;
                    case Button.CROSS:
                        fileName = "Buttons_09";
                        break;
                    case Button.SQUARE:
                        fileName = "Buttons_10";
                        break;
                    case Button.TRIANGLE:
                        fileName = "Buttons_11";
                        break;
                    case Button.CIRCLE:
                        fileName = "Buttons_12";
                        break;
                    case Button.L1:
                        fileName = "Buttons_13";
                        break;
                    case Button.L2:
                        fileName = "Buttons_14";
                        break;
                    case Button.R1:
                        fileName = "Buttons_15";
                        break;
                    case Button.R2:
                        fileName = "Buttons_16";
                        break;
                }
                // The texture goes on sharedMaterial, so every renderer using that material shows
                // it. When several ButtonImage objects share one material, the one whose Start
                // runs last wins. Resources.Load returns null when no texture exists at that path.
                renderer.sharedMaterial.mainTexture = Resources.Load<Texture2D>(fileName);
            
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
