// Stand-in for the engine (UnityEngine): host controls for the GUI, keyboard, screen and folders.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static void PressGUI(string label) => GUI.pressed.Add(label);

		public static TouchScreenKeyboard OpenKeyboard => TouchScreenKeyboard.open;
		public static void TypeText(string text) => TouchScreenKeyboard.open.text = text;

		public static void FinishKeyboard()
		{
			TouchScreenKeyboard.open.done = true;
			TouchScreenKeyboard.open.active = false;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetPersistentDataPath(string path) => Application.persistentPath = path;

		static partial void ResetOthers()
		{
			SetScreen(1920, 1080);
			TouchScreenKeyboard.open = null;
			GUI.pressed.Clear();
			GUI.enabled = true;
			PS4.PS4Input.LightBar = default;
			Social.Active = new SocialPlatforms.Local();
			PlayerPrefs.Forget();
			Resources.loaded.Clear();
		}

		static partial void BeforeGUI() => GUI.enabled = true;
		static partial void AfterGUI() => GUI.pressed.Clear();
	}
}
