/*
 * Keeps a single menu state, active or inactive, starting inactive, that other code reads and
 * sets.
 */
using UnityEngine;
using ViNoToolkit;

public class MenuManager : Singleton<MenuManager> {
	public enum MenuState {
		Active,
		InActive
	};

	MenuState _menuState = MenuState.InActive;

	public MenuState Menu_State {
		get {
			return _menuState;
		}
		set {
			_menuState = value;
		}
	}
}
