/*
 * Builds a gallery of 25 image slots spread over three pages, with Japanese text chosen, three
 * small PNGs under Resources/event and a saved global flag that unlocks image 3. The checks cover
 * unlocking and opening an image, its fade-in, paging, the ending screen and leaving with Back.
 * Press sends one message to the gallery manager through a throwaway button. Unlock sets a flag
 * and presses Space, which the gallery needs before it redraws. Dispose removes the PNGs again.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using ViNoToolkit;
using Xunit;

public class GalleryTests : SceneTest, IDisposable
{
	/// <summary>
	/// Files here are what Resources.Load finds under paths such as event/cgT.
	/// </summary>
	readonly string res = Path.Combine(Application.dataPath, "Resources", "event");
	readonly string[] pngs = { "cgT", "cgT_jp", "EndingImage_07" };
	readonly GalleryManager gm;
	readonly FlagTable flags;
	readonly GalleryImageClick[] img = new GalleryImageClick[25];

	public GalleryTests()
	{
		// Rows are tab separated, with the key first; with CurrentLanguage at JP the gallery
		// should show 終 and 説明.
		File.WriteAllText(Path.Combine(data, "LocalisationUnicode.txt"), "{ending:07:title}\tEnd\t終\ti\tg\tf\ts\tr\r\n{ending:07:description}\tText\t説明\ti\tg\tf\ts\tr\r\n", Encoding.Unicode);
		PlayerPrefs.SetString("CurrentLanguage", "JP");
		Add<Localisation>("Localisation");
		flags = Add<ScenarioNode>("Scenario").flagTable;
		flags.SetStringValue("old", "1");
		Directory.CreateDirectory(res);
		for (int i = 0; i < 3; i++)
			File.WriteAllBytes(Path.Combine(res, pngs[i] + ".png"), new Texture2D(40 + i, 30).EncodeToPNG());
		Directory.CreateDirectory(Path.Combine(data, "HB"));
		// GLOBAL_cg3 is set only in this saved file, which is why image 3 is already white before
		// any flag is set in the scene.
		using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(data, "HB", "GlobalFlag"))))
			w.Write(ViNoGameSaveLoad.SerializeObject(new FlagTableData { stringValues = new[] { new FlagTable.Flag { m_FlagName = "GLOBAL_cg3", theValue = "1" } } }));
		Add<LocalSaveLoadManager>("Local");
		Add<GlobalFlagsManager>("GlobalFlags");
		// Two frames let the managers start and the global flags load before the gallery is added.
		EngineHost.Frame(2);
		gm = Add<GalleryManager>("Gallery");
		gm.m_galleryImage = new Transform[25];
		gm.m_pageContainers = new Transform[3];
		gm.m_meshR = Add<MeshRenderer>("Popup");
		gm.selectionGraphicsTransform = Make("Selection").transform;
		gm.m_endingScreen = Add<ColorPanel>("Ending").gameObject;
		gm.m_endingScreen.AddComponent<BoxCollider>().enabled = false;
		gm.m_endingTextMesh = Add<TextMesh>("Title").gameObject;
		gm.m_endingDescriptionTextMesh = Add<TextMesh>("Desc").gameObject;
		gm.m_endingImage = Add<MeshRenderer>("EndImage").gameObject;
		for (int i = 0; i < 25; i++)
		{
			// A new page object is made at i = 0, 12 and 24, and each other image joins the page
			// of the one before it, so the pages hold 12, 12 and 1 images.
			img[i] = Add<GalleryImageClick>("GalleryImage_" + i.ToString("00"), i % 12 == 0 ? Make("page_" + (i / 12).ToString("00")) : img[i - 1].transform.parent.gameObject);
			img[i].gameObject.AddComponent<MeshRenderer>();
			img[i].gameObject.AddComponent<BoxCollider>();
			img[i].m_enableCondition = "GLOBAL_cg" + i;
			// Image 2 opens the ending screen rather than the image popup.
			img[i].m_imageName = i == 2 ? "event/ed07" : "event/cgT";
		}
		EngineHost.Frame();
	}

	public void Dispose()
	{
		foreach (string p in pngs) File.Delete(Path.Combine(res, p + ".png"));
		// The folder is removed only when it is empty, so other files kept there survive.
		if (Directory.GetFileSystemEntries(res).Length == 0) Directory.Delete(res);
	}

	void Press(string message)
	{
		ButtonBase b = Add<ButtonBase>(message);
		b.gameObject.AddComponent<BoxCollider>();
		b.eventReceiver = gm.gameObject;
		b.sendMessage = message;
		EngineHost.Click(b.gameObject);
		UnityEngine.Object.Destroy(b.gameObject);
	}

	void Unlock(string flag)
	{
		flags.SetStringValue(flag, "1");
		// An entry with an empty value still counts as locked, as image 1 shows: it stays black
		// and does nothing when clicked.
		flags.SetStringValue("GLOBAL_cg1", "");
		// Setting a flag alone does not redraw the images. The first check shows image 0 still
		// black until Space is pressed.
		EngineHost.PressKey(KeyCode.Space);
		EngineHost.Frame();
	}

	[Fact]
	public void UnlockedImageOpensLocalisedAndFadesInThenBackClosesItAndLeaves()
	{
		// Opening the gallery drops the scenario's earlier flags and sets its own loadScript.
		Assert.False(flags.HasFlag("old"));
		Assert.Equal("ScenarioScripts/gallery", flags.GetStringValue("loadScript"));
		Assert.Equal(Color.white, img[3].GetComponent<Renderer>().material.color);
		Assert.Equal(Color.black, img[4].GetComponent<Renderer>().material.color);
		flags.SetStringValue("GLOBAL_cg0", "1");
		EngineHost.Frame();
		Assert.Equal(Color.black, img[0].GetComponent<Renderer>().material.color);
		Unlock("GLOBAL_cg0");
		Assert.Equal(Color.white, img[0].GetComponent<Renderer>().material.color);
		Assert.Equal(Color.black, img[1].GetComponent<Renderer>().material.color);
		EngineHost.Click(img[1].gameObject);
		Assert.False(gm.m_meshR.gameObject.activeSelf);
		EngineHost.Click(img[0].gameObject);
		Assert.Same(Resources.Load("event/cgT_jp"), gm.m_meshR.material.mainTexture);
		Assert.True(gm.m_meshR.gameObject.activeSelf);
		EngineHost.Frame(5);
		float a = gm.m_meshR.material.color.a;
		EngineHost.Frame(60);
		// Five frames in, the popup is partly faded in; after 65 frames it is close to opaque.
		Assert.InRange(a, 0.1f, 0.9f);
		Assert.True(gm.m_meshR.material.color.a > 0.95f);
		// The first Back closes the open image and the second leaves for the title screen.
		Press("Back");
		EngineHost.Frame(60);
		Assert.False(gm.m_meshR.gameObject.activeSelf);
		Press("Back");
		EngineHost.Frame();
		Assert.Equal("HBTitleScreen", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PageButtonsMoveSelectionByTwelveAndStopAtTheEnds()
	{
		// Starting from slot 0, three increments give 12, 24 and 24, and three decrements give 12,
		// 0 and 0, so each page move stops at the first and last page.
		int[] idx = { 12, 24, 24, 12, 0, 0 };
		for (int i = 0; i < 6; i++)
		{
			Press(i < 3 ? "IncPageNo" : "DecPageNo");
			Assert.Equal(idx[i], gm.selectedSlotIdx);
			Assert.True(gm.m_pageContainers[idx[i] / 12].gameObject.activeSelf);
			// Only the page holding the selected slot is active.
			Assert.Single(Array.FindAll(gm.m_pageContainers, p => p.gameObject.activeSelf));
		}
	}

	[Fact]
	public void EndingImageOpensTheEndingScreenLocalised()
	{
		Unlock("GLOBAL_cg2");
		EngineHost.Click(img[2].gameObject);
		Assert.Equal("終", gm.m_endingTextMesh.GetComponent<TextMesh>().text);
		Assert.Equal("説明", gm.m_endingDescriptionTextMesh.GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(42, 30, 1), gm.m_endingImage.transform.localScale);
		Assert.True(gm.m_endingScreen.GetComponent<BoxCollider>().enabled);
		EngineHost.Frame(70);
		Assert.Equal(1f, gm.m_endingScreen.GetComponent<ColorPanel>().alpha);
		// Back from the ending screen disables its collider and loads no level, unlike Back from
		// the gallery itself.
		Press("Back");
		Assert.False(gm.m_endingScreen.GetComponent<BoxCollider>().enabled);
		Assert.Equal("", Application.loadedLevelName);
	}
}
