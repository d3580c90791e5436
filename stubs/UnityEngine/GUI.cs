// Stand-in for the engine (UnityEngine): immediate-mode GUI; nothing is drawn, buttons are pressed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle { }

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static bool enabled { get; set; } = true;
		internal static readonly HashSet<string> pressed = new HashSet<string>();
	}

	public static class GUILayout
	{
		static bool Pressed(string label) => GUI.enabled && GUI.pressed.Contains(label);

		public static bool Button(string text, params GUILayoutOption[] options) => Pressed(text);
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Pressed(text) ? !value : value;
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		/// <summary>
		/// Width and Height here give an option holding no size, unlike Unity, whose option fixes
		/// the element's size.
		/// </summary>
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}
