/*
 * Checks the language table: the chosen language persisting across a restart, the first-run copy
 * of the table into the data directory, lookup by tag and language, cycling through languages, and
 * a button texture per language. Boot starts Localisation and runs one frame; Restart resets the
 * engine but keeps the data path, so files and saved settings are read back.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;
using L = Localisation.LangID;

public class LocalisationTests : SceneTest
{
	static Localisation Boot()
	{
		var loc = Add<Localisation>("Localisation");
		EngineHost.Frame();
		return loc;
	}

	void Restart()
	{
		EngineHost.Reset();
		EngineHost.SetPersistentDataPath(data);
	}

	[Fact]
	public void ChosenLanguageIsLoadedAtNextStart()
	{
		Boot().LoadNextLang();
		EngineHost.Frame();
		Restart();
		Localisation loc = Boot();
		// One LoadNextLang from the default EN selects JP, and the restart loads that choice.
		Assert.Equal(L.JP, loc.m_currentLang);
		Assert.Equal("データなし", loc.GetLoc("{FE:UI:NoData}"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FirstRunCopiesTableAndLaterRunReadsCopy()
	{
		string copy = Path.Combine(data, "LocalisationUnicode.txt");
		Boot();
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "LocalisationUnicode.txt")), File.ReadAllBytes(copy));
		// A row is a tag then seven tab-separated texts, one per language; the first is the EN
		// text, so "{t}" reads "A". Encoding.Unicode writes the file as UTF-16.
		File.WriteAllText(copy, "{t}\tA\tB\tC\tD\tE\tF\tG\n", Encoding.Unicode);
		Restart();
		Assert.Equal("A", Boot().GetLoc("{t}"));
	}

	[Fact]
	public void GetLocByTagAndLanguage()
	{
		Localisation loc = Boot();
		Assert.Equal("No data", loc.GetLoc("{FE:UI:NoData}"));
		Assert.Equal("No data", loc.GetLoc("{FE:UI:NoData}", L.EN));
		Assert.Equal("Нет данных", loc.GetLoc("{FE:UI:NoData}", L.RU));
		// An unknown tag returns the tag followed by ": Not found in DB", whatever the language.
		Assert.Equal("{x}: Not found in DB", loc.GetLoc("{x}"));
		Assert.Equal("{x}: Not found in DB", loc.GetLoc("{x}", L.RU));
	}

	[Fact]
	public void NextLanguageCyclesAndRetranslatesTextMeshes()
	{
		Localisation loc = Boot();
		TextMesh tm = Add<TextMesh>("Label");
		tm.text = "{FE:UI:BGM}";
		tm.gameObject.AddComponent<FEUITextMeshLoc>();
		TextMesh both = Add<TextMesh>("Both");
		// A text holding two tags has both replaced.
		both.text = "{FE:UI:BGM} / {FE:UI:SFX}";
		both.gameObject.AddComponent<FEUITextMeshLoc>();
		EngineHost.Frame();
		Assert.Equal("Music", tm.text);
		Assert.Equal("Music / Sound", both.text);
		var seen = new List<string>();
		for (int i = 0; i < 7; i++)
		{
			loc.LoadNextLang();
			EngineHost.Frame();
			seen.Add(loc.m_currentLang + " " + tm.text);
		}
		// Seven steps visit every language and come back to EN.
		Assert.Equal(new[] { "JP BGM", "IT Musica", "GER Musik", "FR Musique", "SP Música", "RU Музыка", "EN Music" }, seen);
	}

	[Fact]
	public void LangSwitcherAppliesSavedLanguageAndButtonShowsItsTexture()
	{
		// The texture name includes the data folder's name, and the finally block deletes both
		// PNGs from Resources.
		string name = "langtest_" + Path.GetFileName(data), png = Path.Combine(Application.dataPath, "Resources", name);
		File.WriteAllBytes(png + ".png", new Texture2D(1, 1).EncodeToPNG());
		File.WriteAllBytes(png + "_jp.png", new Texture2D(1, 1).EncodeToPNG());
		try
		{
			Localisation loc = Boot();
			PlayerPrefs.SetString("CurrentLanguage", "JP");
			Add<LangSwitcher>("LangSwitcher");
			var button = Add<ButtonLangUpdator>("LangButton");
			Renderer r = button.gameObject.AddComponent<MeshRenderer>();
			button.m_texturePath = name;
			EngineHost.Frame();
			Assert.Equal(L.JP, loc.m_currentLang);
			// JP picks the "_jp" texture; IT, like any other language, falls back to the base
			// name.
			Assert.Equal(name + "_jp", r.material.mainTexture.name);
			loc.m_currentLang = L.IT;
			EngineHost.Frame();
			Assert.Equal(name, r.material.mainTexture.name);
			Assert.Empty(EngineHost.Errors);
		}
		finally
		{
			File.Delete(png + ".png");
			File.Delete(png + "_jp.png");
		}
	}
}
