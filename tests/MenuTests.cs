/*
 * Checks menu input: the preference sliders under joystick, d-pad and mouse drag, the save/load
 * grid with paging and confirm, the rule that only the top panel takes input, clicks reaching
 * receivers, hover highlights, and title music and click sounds. Prefs and SaveLoad build a panel
 * inactive, register it with PanelManager, then activate it and run a frame. Step presses a key or
 * button, or holds an axis, for a number of frames and then releases the axis.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ViNoToolkit;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// A wrong field name makes GetField return null, and SetValue then throws.
	/// </summary>
	static void Set(object o, string field, object v) => o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, v);

	static void Step(int frames, string axis = null, float v = 0f, KeyCode key = KeyCode.None, string button = null)
	{
		if (axis != null) EngineHost.SetAxis(axis, v);
		if (key != KeyCode.None) EngineHost.PressKey(key);
		if (button != null) EngineHost.PressButton(button);
		EngineHost.Frame(frames);
		// Releasing the axis here stops a held axis from reaching the next step.
		if (axis != null) EngineHost.SetAxis(axis, 0f);
	}

	// The preferences panel as the scene holds it: three sliders, activated through the PanelManager.
	Slider[] Prefs()
	{
		Add<Localisation>("Localisation");
		EngineHost.Frame();
		ViNoConfig.prefsBgmVolume = 0.5f;
		ViNoConfig.prefsSeVolume = 0.25f;
		ViNoConfig.prefsTextSpeed = 0.6f;
		GameObject go = Make("Preferences");
		go.SetActive(false);
		PreferencesMenu p = go.AddComponent<PreferencesMenu>();
		Slider[] s = new Slider[3];
		string[] names = { "_bgmSlider", "_sfxSlider", "_textSpeedSlider" };
		for (int i = 0; i < 3; i++)
		{
			s[i] = Add<Slider>(names[i], go);
			Set(s[i], "_knob", Make("Knob", s[i].gameObject).transform);
			Set(s[i], "_labelText", Add<TextMesh>("Label", s[i].gameObject));
			Set(p, names[i], s[i]);
		}
		// With a 0.2 minimum, a text speed of 0.6 is the middle of the range, so its knob sits at
		// x 0.
		s[2].minValue = 0.2f;
		Add<PanelManager>("PanelManager").panels = new List<Panel> { p };
		go.SetActive(true);
		EngineHost.Frame();
		return s;
	}

	static TextMesh Label(Slider s) => s.transform.Find("Label").GetComponent<TextMesh>();

	[Fact]
	public void PreferencesStartFromConfigAndJoystickWritesBack()
	{
		Slider[] s = Prefs();
		Assert.Equal(0.5f, s[0].SliderPercent, 4);
		Assert.Equal(0.25f, s[1].SliderPercent, 4);
		Assert.Equal(0.6f, s[2].SliderPercent, 4);
		Assert.Equal(0f, s[2].transform.Find("Knob").localPosition.x, 4);
		Assert.Equal("Music", Label(s[0]).text);
		// The first slider starts selected, so ten frames at 0.6 raise music volume from 0.5 to
		// 0.6 and leave the other two settings alone.
		Step(10, "JoystickHorizontal", 0.6f);
		Assert.Equal(0.6f, ViNoConfig.prefsBgmVolume, 3);
		Assert.Equal(0.25f, ViNoConfig.prefsSeVolume, 4);
		Assert.Equal(0.6f, ViNoConfig.prefsTextSpeed, 4);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void VerticalAxisMovesSelectionAndStopsAtEnds()
	{
		Slider[] s = Prefs();
		// After 120 frames the selection has reached the last slider, the only label not yellow,
		// and stayed there instead of wrapping.
		Step(120, "JoystickVertical", 1f);
		Assert.Equal(Color.yellow, Label(s[0]).color);
		Assert.Equal(Color.yellow, Label(s[1]).color);
		Assert.NotEqual(Color.yellow, Label(s[2]).color);
		Step(90, "DPadHorizontal", -1f);
		// Holding left on text speed stops at its 0.2 minimum.
		Assert.Equal(0.2f, ViNoConfig.prefsTextSpeed, 4);
		// Holding the other way returns the selection to the first slider.
		Step(120, "DPadVertical", -1f);
		Assert.NotEqual(Color.yellow, Label(s[0]).color);
		Assert.Equal(Color.yellow, Label(s[2]).color);
	}

	[Fact]
	public void DraggedKnobStaysInTrack()
	{
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		Slider[] s = Prefs();
		s[0].transform.localPosition = new Vector3(100, 50, 0);
		GameObject knob = s[0].transform.Find("Knob").gameObject;
		knob.AddComponent<BoxCollider>();
		knob.AddComponent<SliderKnob>();
		EngineHost.SetMousePosition(knob.transform.position);
		// The drag goes 400 along x and 30 along y; the knob keeps y 0 and stops at the track end
		// 0.65, which is full volume, and the other end, -0.65, is zero.
		EngineHost.Drag(knob, knob.transform.position + new Vector3(400, 30, 0));
		EngineHost.Frame(3);
		Assert.Equal(new Vector3(0.65f, 0, 0), knob.transform.localPosition);
		Assert.Equal(1f, ViNoConfig.prefsBgmVolume, 4);
		EngineHost.Drag(knob, new Vector3(-400, 0, 0));
		EngineHost.Frame(3);
		Assert.Equal(-0.65f, knob.transform.localPosition.x);
		Assert.Equal(0f, ViNoConfig.prefsBgmVolume, 4);
	}

	OnActiveSaveLoadPanel panel;
	ContinueEvent[] slots = new ContinueEvent[12];
	GameObject popup;

	// The save/load panel: two pages of six slots and a page dot, and the slots' popup.
	void SaveLoad(params Panel[] above)
	{
		Add<Localisation>("Localisation");
		EngineHost.Frame();
		GameObject go = Make("SaveLoadPanel");
		go.SetActive(false);
		panel = go.AddComponent<OnActiveSaveLoadPanel>();
		panel.saveText = Add<ViNoTextBox>("SaveText", go);
		panel.loadText = Add<ViNoTextBox>("LoadText", go);
		popup = Make("Popup");
		popup.SetActive(false);
		SaveLoadPopup sp = popup.AddComponent<SaveLoadPopup>();
		sp.local = Add<FEUITextMeshLoc>("Local", popup);
		sp.cloud = Add<FEUITextMeshLoc>("Cloud", popup);
		panel.m_pages = new GameObject[2];
		for (int i = 0; i < 12; i++)
		{
			// Slots 0 to 5 go on page 0 and 6 to 11 on page 1; only the first slot of each page
			// creates it and its Dot. For i 7, i/6 is 1 and i%6 is 1, so Page1 is reused.
			GameObject page = i % 6 > 0 ? panel.m_pages[i / 6] : panel.m_pages[i / 6] = Make("Page" + i / 6, go);
			if (i % 6 == 0) Make("Dot", page);
			ContinueEvent ce = slots[i] = Add<ContinueEvent>("TextBoxItem" + i, page);
			ce.gameObject.AddComponent<BoxCollider>();
			ce.m_slotId = i + 1;
			ce.fileName = "SaveData" + (i + 1);
			ce.m_popupPanel = popup;
			ce.m_screenShot = Add<MeshRenderer>("Screenshot", ce.gameObject).gameObject;
			Add<MeshRenderer>("Screenshot Border", ce.gameObject);
		}
		var panels = new List<Panel> { panel };
		// Panels appended here sit above the save/load panel, and while one is active the panel
		// below gets no input.
		panels.AddRange(above);
		Add<PanelManager>("PanelManager").panels = panels;
		go.SetActive(true);
		EngineHost.Frame();
	}

	Color Border(int i) => slots[i].transform.Find("Screenshot Border").GetComponent<Renderer>().material.color;

	[Fact]
	public void SelectionMovesOnTheGridWithoutLeavingIt()
	{
		SaveLoad();
		// The grid has three columns and two rows: three rights stop at 2 and two downs stop at 5,
		// row 1 column 2.
		foreach (KeyCode k in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.DownArrow })
			Step(1, key: k);
		Assert.Equal(5, panel.m_currentItem);
		// Only the selected slot's border has its own colour; the rest share one.
		Assert.NotEqual(Border(1), Border(5));
		Assert.Equal(Border(0), Border(1));
		// Three lefts stop at 3 and one up reaches 0.
		foreach (KeyCode k in new[] { KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.UpArrow })
			Step(1, key: k);
		Assert.Equal(0, panel.m_currentItem);
		Assert.NotEqual(Border(1), Border(0));
		Assert.Equal(Border(5), Border(1));
		// Holding the vertical axis moves down to slot 3, and left there stays in column 0.
		Step(60, "JoystickVertical", 1f);
		Step(1, "DPadHorizontal", -1f);
		Assert.Equal(3, panel.m_currentItem);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ConfirmOpensPopupInSaveModeOrWhenTheSlotHasAFile()
	{
		SaveLoad();
		Assert.True(panel.loadText.gameObject.activeSelf);
		// In load mode a slot without a file ignores both Return and JoystickConfirm.
		Step(1, key: KeyCode.Return);
		Step(1, button: "JoystickConfirm");
		Assert.False(popup.activeSelf);
		slots[0].m_FileExists = true;
		Step(1, button: "JoystickConfirm");
		Assert.True(popup.activeSelf);
		popup.SetActive(false);
		// In save mode the popup opens for slot 1 even though it has no file.
		SystemUIEvent.saveMode = true;
		Step(1, key: KeyCode.RightArrow);
		Step(1, key: KeyCode.Return);
		Assert.True(popup.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PageButtonsAndSwapButtonsStopAtTheEnds()
	{
		SaveLoad();
		UINextPage next = Add<UINextPage>("Next");
		next.gameObject.AddComponent<BoxCollider>();
		next.m_pagePanel = panel;
		EngineHost.Click(next.gameObject);
		// The second click does nothing on the last page; reaching page 1 selects its first slot,
		// 6, moves the dot and disables page 0's colliders.
		EngineHost.Click(next.gameObject);
		Step(1);
		Assert.Equal(1, panel.m_currentPage);
		Assert.Equal(6, panel.m_currentItem);
		Assert.True(panel.m_pages[1].transform.Find("Dot").gameObject.activeSelf);
		Assert.False(panel.m_pages[0].transform.Find("Dot").gameObject.activeSelf);
		Assert.False(slots[0].GetComponent<Collider>().enabled);
		Step(1, button: "JoystickSwapLeft");
		// The second swap left does nothing on page 0.
		Step(1, button: "JoystickSwapLeft");
		Assert.Equal(0, panel.m_currentPage);
		Assert.True(slots[0].GetComponent<Collider>().enabled);
		Step(1, button: "JoystickSwapRight");
		Assert.Equal(1, panel.m_currentPage);
	}

	[Fact]
	public void OnlyTheTopPanelTakesInput()
	{
		Panel top = Add<Panel>("Dialog");
		SaveLoad(top);
		Step(1, key: KeyCode.RightArrow);
		Assert.Equal(0, panel.m_currentItem);
		top.gameObject.SetActive(false);
		// One frame passes before the save/load panel takes the key.
		Step(1);
		Step(1, key: KeyCode.RightArrow);
		Assert.Equal(1, panel.m_currentItem);
		// After killInput keys are ignored until restoreInput and one more frame.
		PanelManager.Instance.killInput();
		Step(1, key: KeyCode.RightArrow);
		Assert.Equal(1, panel.m_currentItem);
		PanelManager.Instance.restoreInput();
		Step(1);
		Step(1, key: KeyCode.RightArrow);
		Assert.Equal(2, panel.m_currentItem);
		panel.gameObject.SetActive(false);
		Step(1);
		// With no panel active the kill and restore pair must run without errors.
		PanelManager.Instance.killInput();
		PanelManager.Instance.restoreInput();
		Step(1);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ClickedButtonReachesItsReceiverAndBackLoadsTitle()
	{
		GameObject target = Make("Target");
		target.AddComponent<ClickAction>();
		ButtonBase b = Add<ButtonBase>("Button");
		b.gameObject.AddComponent<BoxCollider>();
		b.eventReceiver = target;
		// The button sends OnClickDeactivate to its receiver, whose ClickAction hides it.
		b.sendMessage = "OnClickDeactivate";
		GameObject back = Make("Back");
		back.AddComponent<BoxCollider>();
		back.AddComponent<MainMenuClick>();
		EngineHost.Frame();
		EngineHost.Click(b.gameObject);
		Assert.False(target.activeSelf);
		EngineHost.Click(back);
		EngineHost.Frame();
		Assert.Equal("HBTitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void HoverHighlights()
	{
		GameObject item = Make("Item");
		item.AddComponent<BoxCollider>();
		item.AddComponent<MainMenuMouseOverHighlight>();
		GameObject bg = Make("Background", item);
		TextMesh tm = Add<TextMesh>("TextMesh", item);
		tm.text = "<color=#ffffff>New game</color>";
		GameObject mb = Make("MenuButton");
		mb.AddComponent<BoxCollider>();
		mb.AddComponent<TextButton>().m_isEnabledd = false;
		mb.AddComponent<MouseOverHighlight>();
		Renderer hl = Add<MeshRenderer>("Highlight", mb);
		GameObject sb = Make("Simple");
		sb.AddComponent<BoxCollider>();
		sb.AddComponent<SimpleButtonMouseOverHighlight>();
		GameObject on = Make("FlagOn", sb), off = Make("FlagOff", sb);
		EngineHost.Frame();
		Assert.False(bg.activeSelf);
		// At rest the main-menu item hides its background and recolours its text; hovering shows
		// the background and brings back the white text.
		Assert.Equal("<color=#ff83a8>New game</color>", tm.text);
		EngineHost.Hover(item);
		Assert.True(bg.activeSelf);
		Assert.Equal("<color=#ffffff>New game</color>", tm.text);
		EngineHost.Leave(item);
		Assert.False(bg.activeSelf);
		Assert.Equal("<color=#ff83a8>New game</color>", tm.text);
		Color grey = Color.grey;
		grey.a = 150f / 255f;
		// The disabled button's highlight is grey at alpha 150/255 and hidden until hovered.
		Assert.Equal(grey, hl.material.color);
		Assert.False(hl.gameObject.activeSelf);
		EngineHost.Hover(mb);
		EngineHost.Frame();
		Assert.True(hl.gameObject.activeSelf);
		EngineHost.Leave(mb);
		EngineHost.Frame();
		Assert.False(hl.gameObject.activeSelf);
		mb.GetComponent<MouseOverHighlight>().FlashSelection();
		// Flashing keeps the highlight shown after 20 frames, and stopping hides it again.
		EngineHost.Frame(20);
		Assert.True(hl.gameObject.activeSelf);
		mb.GetComponent<MouseOverHighlight>().StopFlashSelection();
		EngineHost.Frame();
		Assert.False(hl.gameObject.activeSelf);
		EngineHost.Hover(mb);
		EngineHost.Frame();
		Assert.True(hl.gameObject.activeSelf);
		EngineHost.Leave(mb);
		// The simple button shows FlagOff at rest and FlagOn while hovered.
		Assert.True(off.activeSelf && !on.activeSelf);
		EngineHost.Hover(sb);
		Assert.True(on.activeSelf && !off.activeSelf);
		EngineHost.Leave(sb);
		Assert.True(off.activeSelf && !on.activeSelf);
	}

	[Fact]
	public void TitleMusicPlaysOnceAtBgmVolumeAndClickSoundAtSeVolume()
	{
		ViNoConfig.prefsBgmVolume = 0.3f;
		ViNoConfig.prefsSeVolume = 0.4f;
		GameObject enter = Make("MusicOnEnter");
		enter.AddComponent<PlayMusicOnEnter>();
		EngineHost.Frame();
		AudioSource music = TitleMusicPlayer.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal(0.3f, music.volume);
		Assert.Equal("tam-haruno", music.clip.name);
		// The music takes the BGM volume when it starts, and the trigger object switches itself
		// off.
		Assert.False(enter.activeSelf);
		ViNoConfig.prefsBgmVolume = 0.8f;
		Add<PlayMusicOnEnter>("MusicOnEnter2");
		EngineHost.Frame();
		// A second trigger leaves the playing music and its volume as they were.
		Assert.Equal(0.3f, music.volume);
		TitleMusicPlayer.Instance.Stop();
		Assert.False(music.isPlaying);
		PlaySoundOnClick click = Add<PlaySoundOnClick>("Click");
		click.gameObject.AddComponent<BoxCollider>();
		AudioClip clip = Resources.Load<AudioClip>("BGM/tam-haruno");
		Set(click, "_sound", clip);
		EngineHost.Click(click.gameObject);
		AudioSource se = SFXPlayer.Instance.GetComponent<AudioSource>();
		Assert.True(se.isPlaying);
		Assert.Same(clip, se.clip);
		// The click sound plays on the SFX player at the SE volume.
		Assert.Equal(0.4f, se.volume);
		Assert.Empty(EngineHost.Errors);
	}
}
