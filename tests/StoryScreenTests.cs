/*
 * Tests the story-screen components: flag-driven background and name-colour swaps, the stats
 * readout, small text and button-image helpers, skip and quick save/load controls, menu freezing,
 * scene-node hashing, byte code and reload, colour-panel fades, and unscaled time. Each test
 * assembles bare GameObjects with the SceneTest helpers, advances EngineHost frames by hand, and
 * asserts on component fields and EngineHost.Errors.
 */
using System.Collections;
using System.Reflection;
using System.Text;
using UnityEngine;
using ViNoToolkit;
using Xunit;

public class StoryScreenTests : SceneTest
{
	/// <summary>
	/// Each call gives a distinct texture, so Assert.Same can tell which one a renderer shows.
	/// </summary>
	static Texture2D Tex() => new Texture2D(1, 1);
	static Texture Shown(GameObject g) => g.GetComponent<Renderer>().material.mainTexture;
	/// <summary>
	/// Counts entries in EngineHost's private static running list through reflection. The last test
	/// uses it to watch work that example starts and finishes.
	/// </summary>
	static int Running() => ((IList)typeof(EngineHost).GetField("running", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Count;

	/// <summary>
	/// Disabling then enabling runs the component's enable handling again. The tests call this
	/// after changing a flag so it re-reads the flag.
	/// </summary>
	static void Toggle(GameObject g)
	{
		g.SetActive(false);
		g.SetActive(true);
	}

	[Fact]
	public void HurtfulFlagSwapsBackgroundAndNameColourBothWays()
	{
		// The screen size is set before the first frame, which must pick the small normal texture
		// and an x scale of 1392.
		EngineHost.SetScreen(1024, 768);
		// The ScenarioNode's flag table holds hurtful_bbl, which the background and name colour
		// both read.
		FlagTable flags = Add<ScenarioNode>("0408").flagTable;
		GameObject bg = Make("BBL");
		bg.AddComponent<MeshRenderer>();
		var hb = bg.AddComponent<HurtfulBackgrounds>();
		hb.m_normalMateral = Tex(); hb.m_hurtfulMaterial = Tex(); hb.m_normalMateralSmall = Tex(); hb.m_hurtfulMaterialSmall = Tex();
		Texture2D normal = hb.m_normalMateralSmall, hurt = hb.m_hurtfulMaterialSmall;
		TextMesh name = Add<TextMesh>("Name");
		name.gameObject.AddComponent<HurtfulNameColorChanger>();
		EngineHost.Frame();
		Assert.Same(normal, Shown(bg));
		Assert.Equal(1392f, bg.transform.localScale.x);
		flags.SetStringValue("hurtful_bbl", "1");
		Toggle(bg);
		Assert.Same(hurt, Shown(bg));
		// While hurtful_bbl is 1, this name colour is rewritten on the next frame. Setting it to 0
		// and re-enabling restores the first colour.
		name.text = "<color=#0763b0>Bob</color>";
		EngineHost.Frame();
		Assert.Equal("<color=#5b4c8d>Bob</color>", name.text);
		flags.SetStringValue("hurtful_bbl", "0");
		Toggle(bg);
		Toggle(name.gameObject);
		Assert.Same(normal, Shown(bg));
		Assert.Equal("<color=#0763b0>Bob</color>", name.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StatsDisplayShowsLocalisedStatsAndFollowsChange()
	{
		Add<Localisation>("Loc");
		FlagTable flags = ScriptableObject.CreateInstance<FlagTable>();
		// int, pow and sns feed the three rows in order, so row 1 shows pow. A later change to pow
		// appears after one more frame.
		flags.SetStringValue("int", "3"); flags.SetStringValue("pow", "4"); flags.SetStringValue("sns", "5");
		GameObject root = Make("Stats");
		var sd = root.AddComponent<StatsDisplayHB.StatsDisplay>();
		sd.SetFlagTable(flags);
		sd.m_tMeshLables = new TextMesh[3];
		sd.m_tMeshStat1 = new TextMesh[3];
		for (int i = 0; i < 3; i++) { sd.m_tMeshLables[i] = Add<TextMesh>("L" + i, root); sd.m_tMeshStat1[i] = Add<TextMesh>("V" + i, root); }
		EngineHost.Frame();
		Assert.Equal(new[] { "Wisdom", "Vitality", "Charisma" }, System.Array.ConvertAll(sd.m_tMeshLables, t => t.text));
		Assert.Equal(":    4", sd.m_tMeshStat1[1].text);
		flags.SetStringValue("pow", "6");
		EngineHost.Frame();
		Assert.Equal(":    6", sd.m_tMeshStat1[1].text);
	}

	[Fact]
	public void TextHelpersSplitLinesOffsetChoicesAndFollowLevel()
	{
		TextMesh tm = Add<TextMesh>("Choice");
		// The string holds a backslash followed by n, not a newline. newLineSplash must turn each
		// such pair into a real line break.
		tm.text = "a\\nb\\nc";
		tm.gameObject.AddComponent<newLineSplash>();
		ChoiceOffset co = Add<ChoiceOffset>("Offset");
		co.tm = tm;
		TextMesh sized = Add<TextMesh>("Sized");
		sized.gameObject.AddComponent<LocalStringSize>().m_linuxFontSize = 31;
		GameObject level = Make("Level");
		level.AddComponent<GUIText>();
		level.AddComponent<GUIText_LevelName>();
		// Kept across the LoadLevel below, so its GUIText can show the newly loaded level's name.
		Object.DontDestroyOnLoad(level);
		GameObject pad = Make("Pad");
		pad.AddComponent<MeshRenderer>();
		pad.AddComponent<ButtonImage>().button = ButtonImage.Button.CROSS;
		GameObject l2 = Make("L2");
		l2.AddComponent<MeshRenderer>();
		l2.AddComponent<ButtonImage>().button = ButtonImage.Button.L2;
		// After two frames, the text is split, the choice is moved down to y = -100, the Linux
		// font size is applied, and each ButtonImage shows its button's texture.
		EngineHost.Frame(2);
		Assert.Equal("a\nb\nc", tm.text);
		Assert.Equal(-100f, co.transform.localPosition.y);
		Assert.Equal(31, sized.fontSize);
		Assert.Equal("Buttons_09", pad.GetComponent<Renderer>().sharedMaterial.mainTexture.name);
		Assert.Equal("Buttons_14", l2.GetComponent<Renderer>().sharedMaterial.mainTexture.name);
		Application.LoadLevel("Scene0408");
		EngineHost.Frame(2);
		Assert.Equal("Scene0408", level.GetComponent<GUIText>().text);
	}

	[Fact]
	public void SystemGuiSkipsAdvancesAndQuickSavesAndLoads()
	{
		GameObject root = Make("Story");
		// Surviving level loads keeps the machine, flags and GUI alive through the quick save and
		// quick load.
		Object.DontDestroyOnLoad(root);
		VirtualMachine vm = Add<VirtualMachine>("VM", root);
		FlagTable flags = Add<ScenarioNode>("Scenario", root).flagTable;
		Add<GUINextMessage>("Next", root);
		Add<GUISaveLoad>("SaveLoad", root);
		Add<GUISkip>("Skip", root);
		GameObject skipButton = Make("SkipButton", root);
		skipButton.AddComponent<MeshRenderer>();
		var anim = skipButton.AddComponent<SkipButtonAnim>();
		anim.m_normalMateral = Tex(); anim.m_selectMaterial = Tex();
		EngineHost.PressGUI("Next");
		EngineHost.Frame();
		Assert.Equal(1, vm.programCounter);
		EngineHost.PressGUI("Skip");
		// Each Skip press flips ScriptEngineBehaviour.skip. The button's material follows within
		// two frames.
		EngineHost.Frame(2);
		Assert.True(ScriptEngineBehaviour.skip);
		Assert.Same(anim.m_selectMaterial, Shown(skipButton));
		EngineHost.PressGUI("Skip");
		EngineHost.Frame(2);
		Assert.False(ScriptEngineBehaviour.skip);
		Assert.Same(anim.m_normalMateral, Shown(skipButton));
		Application.LoadLevel("Scene0408");
		EngineHost.Frame();
		flags.SetStringValue("int", "2");
		// The save made in Scene0408 with int 2 must, after the flag changes and another level
		// loads, bring back both the flag and the level.
		EngineHost.PressGUI("QuickSave");
		EngineHost.Frame();
		flags.SetStringValue("int", "9");
		Application.LoadLevel("Other");
		EngineHost.Frame();
		EngineHost.PressGUI("QuickLoad");
		EngineHost.Frame();
		Assert.Equal("2", flags.GetStringValue("int"));
		Assert.Equal("Scene0408", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MenuHidesSystemUiAndFreezesStoryUntilClosed()
	{
		VirtualMachine vm = Add<VirtualMachine>("VM");
		SystemUIEvent sys = Add<SystemUIEvent>("SystemUI");
		sys.systemUI = Make("Bar");
		ViNoTextBox box = Add<ViNoTextBox>("TextBox");
		GameObject gui = Make("Gui");
		SampleGUICtrl ctrl = Add<SampleGUICtrl>("Ctrl");
		ctrl.gui = gui; ctrl.textBox = box;
		// The GUI is hidden until the text box reports it has reached the end.
		EngineHost.Frame();
		Assert.False(gui.activeSelf);
		box.reachedEnd = true;
		EngineHost.Frame();
		Assert.True(gui.activeSelf);
		ScriptEngineBehaviour.autoMode = true;
		GameObject menu = Make("Menu");
		menu.SetActive(false);
		menu.AddComponent<OnEnableAndHideSystemUI>();
		// The menu is activated with auto mode on. Within three frames it must hide the system UI,
		// turn auto mode off and freeze the machine.
		menu.SetActive(true);
		EngineHost.Frame(3);
		Assert.False(sys.systemUI.activeSelf);
		Assert.False(ScriptEngineBehaviour.autoMode);
		Assert.True(vm.freeze);
		// Disabling the menu must restore all three at once, with no frame in between.
		menu.SetActive(false);
		Assert.True(sys.systemUI.activeSelf);
		Assert.True(ScriptEngineBehaviour.autoMode);
		Assert.False(vm.freeze);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SceneNodeHashesCodesAndReloads()
	{
		GameObject stage = Make("Stage");
		ViNoSceneNode node = Add<ViNoSceneNode>("Node");
		Add<ViNoSceneNode>("Child", node.gameObject);
		var d = node.singleNodeData;
		d.name = "Bg"; d.parentname = "Stage"; d.posX = 10; d.alpha = 0.5f; d.show = false;
		// MakeHash stores every value as a string, booleans in lower case.
		Hashtable ht = ViNoSceneNode.MakeHash(d);
		Assert.Equal("10", ht["posX"]);
		Assert.Equal("false", ht["show"]);
		Assert.Equal("0.5", ht["alpha"]);
		ByteCodes code = new ByteCodes();
		node.ToByteCode(code);
		string text = Encoding.UTF8.GetString(code.bytes.ToArray());
		// The node's own name comes before the first backslash and its child's name after it, and
		// the code ends with a backslash.
		Assert.True(text.IndexOf("Node") < text.IndexOf("\\") && text.LastIndexOf("Child") > text.IndexOf("\\"));
		Assert.EndsWith("\\", text);
		ColorPanel cp = node.gameObject.AddComponent<ColorPanel>();
		// With _RELOAD set, the next frame renames the node, moves it under the object named by
		// parentname, applies the position and the ColorPanel alpha, and clears the flag.
		node._RELOAD = true;
		EngineHost.Frame();
		Assert.Equal("Bg", node.name);
		Assert.Same(stage.transform, node.transform.parent);
		Assert.Equal(10f, node.transform.localPosition.x);
		Assert.Equal(0.5f, cp.alpha);
		Assert.False(node._RELOAD);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ColorPanelFadesAndDisablesRenderersAtZero()
	{
		ColorPanel cp = Add<ColorPanel>("Panel");
		MeshRenderer r = Add<MeshRenderer>("Quad", cp.gameObject);
		cp.meshRendererCollection = new[] { r };
		// About half way through, alpha sits near 0.5 and the renderer is still on. Once alpha
		// reaches 0, the renderer is disabled. A fade from 1 turns it back on within a frame.
		cp.StartFade(0, 1);
		EngineHost.Frame(30);
		Assert.InRange(r.material.color.a, 0.4f, 0.6f);
		Assert.True(r.enabled);
		EngineHost.Frame(31);
		Assert.Equal(0f, r.material.color.a);
		Assert.False(r.enabled);
		cp.StartFade(1, 0);
		EngineHost.Frame();
		Assert.True(r.enabled);
	}

	[Fact]
	public void TimeControllerMeasuresUnscaledTimeAndExampleWaitsTwoSeconds()
	{
		// Even with timeScale at 0, unscaledDeltaTime must equal one engine frame step, to four
		// decimal places.
		Time.timeScale = 0f;
		Add<TimeController>("Time");
		EngineHost.Frame(2);
		Assert.Equal(EngineHost.FrameStep, TimeController.unscaledDeltaTime, 4);
		Time.timeScale = 1f;
		Add<example>("Example");
		// example starts two running entries that must all be gone within 125 frames. Pressing A
		// starts two again, which must still run after 110 frames and end within 15 more.
		EngineHost.Frame();
		Assert.Equal(2, Running());
		EngineHost.Frame(125);
		Assert.Equal(0, Running());
		EngineHost.PressKey(KeyCode.A);
		EngineHost.Frame();
		Assert.Equal(2, Running());
		EngineHost.Frame(110);
		Assert.Equal(2, Running());
		EngineHost.Frame(15);
		Assert.Equal(0, Running());
	}
}
