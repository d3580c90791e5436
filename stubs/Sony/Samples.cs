// Stand-in for the console platform's sample menu framework: screens on a menu stack, GUILayout menus, the log.
using System.Collections.Generic;
using UnityEngine;

namespace SonyCrossPlatform
{
	public interface IScreen
	{
		MenuLayout GetMenu();
		void OnEnter();
		void OnExit();
		void Process(MenuStack stack);
	}

	public class MenuStack
	{
		readonly List<IScreen> screens = new List<IScreen>();

		public IScreen GetMenu() { return screens.Count == 0 ? null : screens[screens.Count - 1]; }

		public void PushMenu(IScreen screen)
		{
			if (GetMenu() != null) GetMenu().OnExit();
			screens.Add(screen);
			screen.OnEnter();
		}

		public void PopMenu()
		{
			if (screens.Count == 0) return;
			GetMenu().OnExit();
			screens.RemoveAt(screens.Count - 1);
			if (GetMenu() != null) GetMenu().OnEnter();
		}

		// Call once per OnGUI pass: the top screen draws its menu and acts on presses.
		public void Process()
		{
			if (GetMenu() != null) GetMenu().Process(this);
		}
	}

	public class MenuLayout
	{
		readonly int width, itemHeight;

		public MenuLayout(IScreen owner, int width, int itemHeight)
		{
			this.width = width; this.itemHeight = itemHeight;
		}

		// Called before the pass's items; GUILayout places them in order, so there is nothing to prepare.
		public void Update() { }

		// A button for the item; true when pressed while enabled.
		public bool AddItem(string label, bool enabled)
		{
			bool was = GUI.enabled;
			GUI.enabled = enabled;
			bool pressed = GUILayout.Button(label, GUILayout.Width(width), GUILayout.Height(itemHeight));
			GUI.enabled = was;
			return pressed && enabled;
		}

		// The item that leaves the screen.
		public bool AddBackIndex(string label, bool enabled) { return AddItem(label, enabled); }
	}
}

public static class OnScreenLog
{
	public static void Add(string text) { Debug.Log(text); }
}

// The sample's host object: its OnGUI runs the menu stack, one pass per GUI call.
public class SonyNpMain : MonoBehaviour
{
	public readonly SonyCrossPlatform.MenuStack menuStack = new SonyCrossPlatform.MenuStack();

	void OnGUI() { menuStack.Process(); }

	// Avatar picture address per local player.
	public static readonly Dictionary<int, string> AvatarURLs = new Dictionary<int, string>();

	public static void SetAvatarURL(string url, int player) { AvatarURLs[player] = url; }
}

public static class SonyNpCommerce
{
	// Logs a failed store call and hands its code back.
	public static Sony.NP.ErrorCode ErrorHandler(Sony.NP.ErrorCode errorCode)
	{
		if (errorCode != Sony.NP.ErrorCode.OK) OnScreenLog.Add("Error: Commerce: " + errorCode);
		return errorCode;
	}
}
