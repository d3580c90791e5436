// Stand-in for the engine (UnityEngine): the on-screen keyboard, typed into and closed by the host.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default }

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; internal set; }
		public bool wasCanceled { get; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			open = new TouchScreenKeyboard { text = text, active = true };
			return open;
		}
	}
}
