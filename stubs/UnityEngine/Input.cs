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

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
		public static bool GetButton(string name) => buttons.Contains(name);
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

	public enum IMECompositionMode { Auto, On, Off }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
