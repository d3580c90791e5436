// Stand-in for the engine (UnityEngine): Input, the key, button, axis and mouse state of the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
	// A key or button pressed through EngineHost is a tap inside the next frame: down, held and up in that frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), nextButtons = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetButtonDown(string name) => buttons.Contains(name);
		public static bool GetButtonUp(string name) => buttons.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
		public static bool anyKeyDown => keys.Count > 0 || buttons.Count > 0;
		public static Vector3 mousePosition { get; internal set; }
		public static IMECompositionMode imeCompositionMode { get; set; }

		internal static void Press(KeyCode key) => nextKeys.Add(key);
		internal static void Press(string button) => nextButtons.Add(button);

		internal static void BeginFrame()
		{
			keys.UnionWith(nextKeys);
			buttons.UnionWith(nextButtons);
			nextKeys.Clear();
			nextButtons.Clear();
		}

		internal static void EndFrame()
		{
			keys.Clear();
			buttons.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			nextKeys.Clear();
			nextButtons.Clear();
			axes.Clear();
			mousePosition = default;
			imeCompositionMode = IMECompositionMode.Auto;
		}
	}

	public enum IMECompositionMode { Auto, On }

	public enum KeyCode
	{
		None = 0, Return = 13, Space = 32, A = 97, R = 114, UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}
}
