/*
 * Checks name entry: Init opens a keyboard with a default name, hides the menu bar and pauses the
 * story; a non-blank name is written to the given flag, the story resumes at programCounter 1 and
 * the input object is destroyed. Blank input reopens the keyboard with the default, long input is
 * cut, and while the config panel is open neither Done nor the continue button finishes.
 */
using UnityEngine;
using Xunit;

public class NameEntryTests : SceneTest
{
	SystemUIEvent ui;
	VirtualMachine vm;
	FlagTable table = ScriptableObject.CreateInstance<FlagTable>();
	GUIInput gi;
	GameObject button;

	// The story's name-entry object, started as the story starts it: Init with the scenario's flags.
	void Open()
	{
		Add<Localisation>("Localisation");
		ui = Add<SystemUIEvent>("SystemUI");
		ui.menuBar = Make("MenuBar");
		ui.configPanel = Make("Config");
		ui.configPanel.SetActive(false);
		vm = Add<VirtualMachine>("VM");
		GameObject go = Make("NameInput");
		go.SetActive(false);
		gi = go.AddComponent<GUIInput>();
		gi.TitleText = Add<TextMesh>("Title", go);
		gi.NameInputContinueButtonGO = Add<NameInputContinueButton>("Continue", go);
		button = gi.NameInputContinueButtonGO.gameObject;
		button.AddComponent<BoxCollider>();
		go.SetActive(true);
		EngineHost.Frame();
		// The finished name is written into table under the flag name given here.
		gi.Init(table, "namef");
	}

	void AssertFinished(string name)
	{
		EngineHost.Frame();
		Assert.Equal(name, table.GetStringValue("namef"));
		// The program counter at 1 and updates back on show that the story went on.
		Assert.Equal(1, vm.programCounter);
		Assert.True(vm.updateEnabled);
		Assert.True(ui.menuBar.activeSelf);
		// The bool conversion of a destroyed engine object is false, so this checks the input
		// object is gone.
		Assert.False(gi);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FinishedNameGoesIntoFlagsAndStoryResumes()
	{
		Open();
		Assert.Equal("Hiyoko", EngineHost.OpenKeyboard.text);
		Assert.Equal("Enter your first name", gi.TitleText.text);
		Assert.False(ui.menuBar.activeSelf);
		Assert.False(vm.updateEnabled);
		EngineHost.TypeText("Piyo");
		EngineHost.FinishKeyboard();
		AssertFinished("Piyo");
	}

	[Fact]
	public void BlankReopensLongIsCutAndPanelDropsKeyboard()
	{
		Open();
		EngineHost.TypeText("   ");
		EngineHost.FinishKeyboard();
		EngineHost.Frame();
		Assert.True(gi);
		Assert.False(EngineHost.OpenKeyboard.done);
		Assert.Equal("Hiyoko", EngineHost.OpenKeyboard.text);
		EngineHost.TypeText("abcdefghijklmnopqrst");
		EngineHost.Frame();
		// Twenty letters are cut to the first sixteen.
		Assert.Equal("abcdefghijklmnop", EngineHost.OpenKeyboard.text);
		ui.configPanel.SetActive(true);
		EngineHost.Frame();
		// With the config panel open, IME composition is Auto and the finish and click that follow
		// leave the flag unset.
		Assert.Equal(IMECompositionMode.Auto, Input.imeCompositionMode);
		EngineHost.FinishKeyboard();
		EngineHost.Click(button);
		ui.configPanel.SetActive(false);
		EngineHost.Frame(2);
		Assert.True(gi);
		Assert.Null(table.GetStringValue("namef"));
		Assert.Equal("Hiyoko", EngineHost.OpenKeyboard.text);
		EngineHost.TypeText("Piyo");
		EngineHost.FinishKeyboard();
		AssertFinished("Piyo");
	}

	[Fact]
	public void ContinueButtonFinishesLikeDone()
	{
		Open();
		EngineHost.TypeText(" ");
		// A blank name sent with the button reopens the keyboard with the default, just as Done
		// does.
		EngineHost.Click(button);
		Assert.Equal("Hiyoko", EngineHost.OpenKeyboard.text);
		EngineHost.TypeText("Tori");
		EngineHost.Click(button);
		AssertFinished("Tori");
	}
}
