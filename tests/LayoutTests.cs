/*
 * Checks the 4:3 fix components: on a 1024×768 screen they shift named objects, narrow the text
 * box and size text by language, while at 1920×1080 nothing moves. Load fills every public field
 * of the fix components by reflection with a fresh object and records each in o, so tests read
 * positions by key. ProperPosition's four buttons are checked as x,y pairs, and Hide makes it lay
 * them out again after one is switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LayoutTests : SceneTest
{
	readonly Dictionary<string, GameObject> o = new Dictionary<string, GameObject>();
	Scene04083_4by3fix s;
	GameObject[] b;
	ProperPosition pp;

	// The scene's objects, all at x 1, then loaded as the engine loads a scene (Awake on activation).
	void Load(int w, int h, Localisation.LangID lang)
	{
		EngineHost.SetScreen(w, h);
		PlayerPrefs.SetString("CurrentLanguage", lang.ToString());
		Add<Localisation>("Loc");
		EngineHost.Frame();
		GameObject root = Make("Root");
		root.SetActive(false);
		s = Add<Scene04083_4by3fix>("S", root);
		// Each key is the component's object name plus the field name, such as "S.MenuButton",
		// matching the table of moved positions.
		foreach (Component c in new Component[] { Add<Archive4by3fix>("A", root), Add<Gallery4by3fix>("G", root), Add<HBTitleScreen4by3fix>("H", root), s })
			foreach (var f in c.GetType().GetFields())
				f.SetValue(c, o[c.name + "." + f.Name] = Make(f.Name, root));
		o["BG"] = Make("BG", root);
		s.TextBox.AddComponent<ViNoTextBox>();
		foreach (GameObject g in new[] { s.TextMeshes, s.TextMeshes2 }) { g.AddComponent<TextMesh>(); Make("c", g).AddComponent<TextMesh>(); }
		b = new GameObject[4];
		for (int i = 0; i < 4; i++) b[i] = Make("B" + i, root);
		pp = Add<ProperPosition>("P", root);
		pp.buttons = b;
		Make("Big", Add<KeepRatio>("K", root).gameObject).transform.localScale = new Vector3(2048, 2048, 1);
		foreach (GameObject g in o.Values) g.transform.localPosition = new Vector3(1, 2, 3);
		root.SetActive(true);
		EngineHost.Frame();
	}

	void Buttons(params float[] xy)
	{
		// Reads xy as pairs, so Buttons(289, -37, 898, -37) expects b[0] at (289, -37, 0) and b[1]
		// at (898, -37, 0).
		for (int i = 0; i < xy.Length / 2; i++) Assert.Equal(new Vector3(xy[2 * i], xy[2 * i + 1], 0), b[i].transform.localPosition);
	}

	void Hide(int i)
	{
		b[i].SetActive(false);
		// Switching the component off and on makes it place the buttons again without the hidden
		// one, as the following Buttons calls show.
		pp.enabled = false;
		pp.enabled = true;
	}

	float X(string k) => o[k].transform.localPosition.x;
	int Font(GameObject g) => g.GetComponent<TextMesh>().fontSize;

	[Theory]
	[InlineData(Localisation.LangID.JP, 500f, 39)]
	[InlineData(Localisation.LangID.RU, 540f, 48)]
	[InlineData(Localisation.LangID.FR, 630f, 48)]
	public void FourByThreeFixesMoveObjectsAndSizeText(Localisation.LangID lang, float width, int font)
	{
		Load(1024, 768, lang);
		var moved = new Dictionary<string, float> { ["A.BackButton"] = 1000, ["A.Foreground"] = 0.2f, ["BG"] = 112, ["G.BackButton"] = 625,
			["H.Panel_Title"] = 225, ["H.BackgroundTitle"] = -225, ["S.MenuButton"] = 720, ["S.SkipButton"] = 645, ["S.BBLBackground"] = 140,
			["S.BBLText"] = -653, ["S.BBLNoEggText"] = 706, ["S.BBLEgg"] = 447, ["S.FEDateDisaplay"] = -450, ["S.QuestionTextMesh"] = -78,
			["S.QuestionTextMesh2"] = -668, ["S.TextboxName"] = 232, ["S.OSDStatDisplay"] = 0.63f, ["S.TextBox_BG"] = -677 };
		foreach (var m in moved) Assert.Equal(m.Value, X(m.Key));
		Assert.Equal(width, s.TextBox.GetComponent<ViNoTextBox>().defMaxWidth);
		Assert.Equal(font, Font(s.TextMeshes));
		Assert.Equal(font, Font(s.TextMeshes.transform.Find("c").gameObject));
		s.SendMessage("OnActivate");
		Assert.Equal(font, Font(s.TextMeshes2.transform.Find("c").gameObject));
		// Four buttons form two rows of two; after b[3] is hidden the third moves to x 593 between
		// the columns, and after b[2] is hidden the remaining two move to y -95.
		Buttons(289, -37, 898, -37, 289, -159, 898, -159);
		Hide(3);
		Buttons(289, -37, 898, -37, 593, -159);
		Hide(2);
		Buttons(289, -95, 898, -95);
		Assert.Equal(new Vector3(1920, 1080, 1), GameObject.Find("Big").transform.localScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void WideScreenKeepsLayoutButPlacesButtonsWide()
	{
		Load(1920, 1080, Localisation.LangID.EN);
		// At 16:9 every object keeps (1, 2, 3) and defMaxWidth stays 0; only the button columns
		// differ, 209 and 975 instead of 289 and 898.
		foreach (GameObject g in o.Values) Assert.Equal(new Vector3(1, 2, 3), g.transform.localPosition);
		Assert.Equal(0f, s.TextBox.GetComponent<ViNoTextBox>().defMaxWidth);
		Buttons(209, -37, 975, -37, 209, -159, 975, -159);
		Hide(3);
		Buttons(209, -37, 975, -37, 593, -159);
		Hide(2);
		Buttons(209, -95, 975, -95);
		Assert.Empty(EngineHost.Errors);
	}
}
