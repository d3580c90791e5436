/*
 * Drives the save/load panel end to end: save and load mode, choosing a slot and the local option
 * in its popup, the overwrite prompt, restoring a slot, a missing file, the busy icon, slot
 * numbering and the error dialog. The constructor builds one scene under a root kept across level
 * loads; tests chain Open, Choose and Save in that order and look for files in the HB folder of
 * the data directory. Save returns once the popup has closed within 20 frames, which the tests
 * take as the save being done.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using ViNoToolkit;
using Xunit;

public class LocalSaveTests : SceneTest
{
	readonly ErrorDialog dlg;
	readonly GameObject ok, cancel, panel, popup, local;
	readonly ContinueEvent[] slots = new ContinueEvent[2];
	readonly ScenarioNode scenario;
	readonly OnActiveSaveLoadPanel sl;

	// The boot managers and the save/load panel (one page, two slots) with its popup, under one kept root.
	public LocalSaveTests()
	{
		// The 32×18 screen fixes the screenshot size, read back later as a 32-pixel-wide image.
		EngineHost.SetScreen(32, 18);
		GameObject root = Make("Root");
		// Keeping the root lets the managers and panel outlive the LoadLevel calls in the loading
		// test.
		Object.DontDestroyOnLoad(root);
		Add<Localisation>("Localisation", root);
		Add<LocalSaveLoadManager>("LocalSaveLoadManager", root);
		Add<CloudSaveManager>("CloudSaveManager", root);
		Add<GlobalFlagsManager>("GlobalFlagsManager", root);
		scenario = Add<ScenarioNode>("Scenario", root);
		scenario.gameObject.AddComponent<ScenarioCtrl>();
		dlg = Dialog(root);
		ok = dlg.m_panel.transform.Find("OK").gameObject;
		cancel = dlg.m_cancelButton;
		panel = Make("SaveLoadPanel", root);
		panel.SetActive(false);
		sl = panel.AddComponent<OnActiveSaveLoadPanel>();
		sl.saveText = Add<ViNoTextBox>("SaveText", panel);
		sl.loadText = Add<ViNoTextBox>("LoadText", panel);
		GameObject page = Make("Page", panel);
		Make("TextMesh", page);
		sl.m_pages = new[] { page };
		popup = Make("Popup", root);
		popup.SetActive(false);
		SaveLoadPopup p = popup.AddComponent<SaveLoadPopup>();
		local = Button("Local", popup, popup, "OnClickLoadSave");
		p.local = local.AddComponent<FEUITextMeshLoc>();
		p.cloud = Make("Cloud", popup).AddComponent<FEUITextMeshLoc>();
		for (int i = 0; i < 2; i++)
		{
			// Each slot button is its own receiver for doOnClickContinue; ids start at 1, so
			// slots[0] uses SaveData1.
			GameObject item = Button("TextBoxItem" + i, page, null, "doOnClickContinue");
			item.GetComponent<ButtonBase>().eventReceiver = item;
			ContinueEvent c = slots[i] = item.AddComponent<ContinueEvent>();
			c.m_slotId = i + 1;
			c.fileName = "SaveData" + (i + 1);
			c.m_popupPanel = popup;
			c.dateTextEvtLis = Make("Date", item).AddComponent<ViNoTextEventListener>();
			c.descriptionTextEvtLis = Make("Desc", item).AddComponent<ViNoTextEventListener>();
			c.m_screenShot = Make("Screenshot", item);
			c.m_screenShot.AddComponent<MeshRenderer>();
		}
		ViNoEventManager em = Add<ViNoEventManager>("EventManager", root);
		foreach (GameObject g in new[] { popup, panel })
		{
			g.AddComponent<ClickAction>();
			// The popup receives CloseSaveLoadPopupPanel and the panel CloseSaveLoadPanel, each
			// calling OnClickDeactivate on its ClickAction.
			em.entries.Add(new ViNoEventManager.Entry { eventName = g == popup ? "CloseSaveLoadPopupPanel" : "CloseSaveLoadPanel", receiver = g, method = "OnClickDeactivate" });
		}
		Add<SystemUIEvent>("SystemUI", root).saveLoadPanel = panel;
		Add<PanelManager>("PanelManager", root).panels = new List<Panel> { Add<Panel>("StoryPanel", root), sl };
		EngineHost.Frame();
	}

	void Open(bool save)
	{
		SystemUIEvent.Instance.ShowSaveLoadPanel(save);
		// Three frames let the panel activate and fill in its slots before anything is asserted.
		EngineHost.Frame(3);
	}

	void Choose(int i)
	{
		// The slot click opens its popup and the Local click starts the local save or load.
		EngineHost.Click(slots[i].gameObject);
		EngineHost.Click(local);
	}

	void Save(int i)
	{
		Choose(i);
		Assert.True(EngineHost.RunUntil(() => !popup.activeSelf, 20));
	}

	string Hb(string f) => Path.Combine(data, "HB", f);

	[Fact]
	public void SavingAnEmptySlotWritesItAndShowsIt()
	{
		Open(true);
		Assert.Equal("No data", slots[0].descriptionTextEvtLis.text);
		Choose(0);
		// While the popup is up the panel stops counting as active; one frame after the save it is
		// active again.
		Assert.False(sl.isActive());
		Save(0);
		// One save writes three files: the slot data, its screenshot and the global flags.
		Assert.True(new[] { "SaveData1", "SaveData1Img", "GlobalFlag" }.All(f => File.Exists(Hb(f))));
		Texture2D png = new Texture2D(1, 1);
		png.LoadImage(File.ReadAllBytes(Hb("SaveData1Img")));
		Assert.Equal(32, png.width);
		Assert.Equal(slots[0].m_info.m_Date, slots[0].dateTextEvtLis.text);
		Assert.StartsWith(System.DateTime.Now.Year + "/", slots[0].dateTextEvtLis.text);
		Assert.Same(SaveLoadPopup.s_screenshotTexture, slots[0].m_screenShot.GetComponent<Renderer>().material.mainTexture);
		EngineHost.Frame();
		Assert.True(sl.isActive());
		Assert.True(panel.activeSelf);
		Assert.Empty(EngineHost.Errors);
		// A plain file named HB stops the next save from writing; the panel must still come back
		// and slot 1 keeps showing "No data".
		Directory.Delete(Path.Combine(data, "HB"), true);
		File.WriteAllText(Path.Combine(data, "HB"), "");
		Save(1);
		EngineHost.Frame();
		Assert.True(sl.isActive());
		Assert.Equal("No data", slots[1].descriptionTextEvtLis.text);
	}

	[Fact]
	public void SavingOverAUsedSlotAsksFirst()
	{
		Open(true);
		scenario.flagTable.SetStringValue("GLOBAL_x", "1");
		scenario.flagTable.SetStringValue("hp", "4");
		Save(0);
		byte[] before = File.ReadAllBytes(Hb("SaveData1"));
		scenario.flagTable.SetStringValue("hp", "5");
		scenario.flagTable.SetStringValue("GLOBAL_x", "0");
		Choose(0);
		Assert.True(dlg.m_panel.activeSelf);
		Assert.Equal("Overwrite this save?", dlg.m_text.text);
		// Cancelling the overwrite leaves the saved bytes unchanged.
		EngineHost.Click(cancel);
		EngineHost.Frame(5);
		Assert.False(dlg.m_panel.activeSelf);
		Assert.Equal(before, File.ReadAllBytes(Hb("SaveData1")));
		Choose(0);
		EngineHost.Click(ok);
		Assert.True(EngineHost.RunUntil(() => !popup.activeSelf, 20));
		Assert.NotEqual(before, File.ReadAllBytes(Hb("SaveData1")));
		FlagTable global = ScriptableObject.CreateInstance<FlagTable>();
		// The GlobalFlag file holds one length-prefixed string, read with BinaryReader.ReadString
		// and then deserialized into FlagTableData.
		global.Load(ViNoGameSaveLoad.DeserializeObject<FlagTableData>(new BinaryReader(new MemoryStream(File.ReadAllBytes(Hb("GlobalFlag")))).ReadString()) as FlagTableData);
		// GLOBAL_x stays "1" although the scenario set it to "0", as in the merge test, and hp
		// never reaches the global file since it lacks the GLOBAL_ prefix.
		Assert.Equal("1", global.GetStringValue("GLOBAL_x"));
		Assert.False(global.HasFlag("hp"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LoadModeShowsSavedSlotsAndNoData()
	{
		Open(true);
		slots[0].m_info.m_ScenarioDescription = "Chapter 1";
		Save(0);
		string date = slots[0].m_info.m_Date;
		panel.SetActive(false);
		// With m_info cleared, the date and description shown on reopening must come from the
		// saved file.
		slots[0].m_info = null;
		Open(false);
		Assert.Equal(date, slots[0].dateTextEvtLis.text);
		Assert.Equal("Chapter 1", slots[0].descriptionTextEvtLis.text);
		Assert.Equal(32, slots[0].m_screenShot.GetComponent<Renderer>().material.mainTexture.width);
		Assert.Equal("No data", slots[1].descriptionTextEvtLis.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LoadingASlotRestoresFlagsAndLevelAndClosesPanels()
	{
		// The save is made in Story with hp 3, then hp is set to 0 in Title, so the load has to
		// bring both back.
		Application.LoadLevel("Story");
		scenario.flagTable.SetStringValue("hp", "3");
		Open(true);
		Save(0);
		panel.SetActive(false);
		scenario.flagTable.SetStringValue("hp", "0");
		Application.LoadLevel("Title");
		Open(false);
		Choose(0);
		Assert.NotNull(GameObject.Find("LoadingPrefab(Clone)"));
		Assert.True(EngineHost.RunUntil(() => !panel.activeSelf, 10));
		Assert.Equal("3", scenario.flagTable.GetStringValue("hp"));
		Assert.Equal("Story", Application.loadedLevelName);
		Assert.False(popup.activeSelf);
		Assert.Null(GameObject.Find("LoadingPrefab(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ALoadOfAMissingFileFailsItsJob()
	{
		Open(true);
		Save(0);
		panel.SetActive(false);
		File.Delete(Hb("SaveData1Img"));
		Open(false);
		// Deleting only the screenshot is enough for the slot to show as empty with no save data.
		Assert.Null(slots[0].m_saveData);
		Assert.Equal("No data", slots[0].descriptionTextEvtLis.text);
	}

	[Fact]
	public void SaveIconShowsWhileAManagerIsBusy()
	{
		Make("Camera").AddComponent<Camera>();
		Add<TimeController>("TimeController");
		AG_SaveIcon icon = Add<AG_SaveIcon>("SaveIcon");
		Material m = icon.gameObject.AddComponent<MeshRenderer>().material;
		EngineHost.Frame();
		Assert.Equal(0f, m.color.a);
		// Two frames after IsSaving is set the icon is fully opaque, and one frame after it is
		// cleared it is invisible again.
		LocalSaveLoadManager.GetInstance().IsSaving = true;
		EngineHost.Frame(2);
		Assert.Equal(1f, m.color.a);
		LocalSaveLoadManager.GetInstance().IsSaving = false;
		EngineHost.Frame();
		Assert.Equal(0f, m.color.a);
	}

	[Fact]
	public void SlotNumbers()
	{
		// The expected local numbers fit GlobalFlag 0, data 2n-1 and image 2n, so slot 12 gives 23
		// and 24; the cloud numbers are n, with GlobalFlag on 13.
		Assert.Equal(new[] { 0, 1, 2, 23, 24 }, new[] { "GlobalFlag", "SaveData1", "SaveData1Img", "SaveData12", "SaveData12Img" }.Select(SaveUtils.GetSlotForFileName));
		Assert.Equal(new[] { 13, 1, 12 }, new[] { "GlobalFlag", "SaveData1", "SaveData12" }.Select(SaveUtils.GetCloudSlotForFileName));
	}

	[Fact]
	public void ErrorMessagesShowUntilOk()
	{
		bool done = false;
		// Wrapping the coroutine makes done flip only when it ends, which happens after the OK
		// click and the next frame.
		dlg.StartCoroutine(Then(dlg.displayErrorMsg(0x8055082BU), () => done = true));
		Assert.False(cancel.activeSelf);
		// The code appears in the message as upper-case hex in brackets.
		Assert.Equal("An error occurred. (0x8055082B)", dlg.m_text.text);
		EngineHost.Frame(3);
		Assert.False(done);
		EngineHost.Click(ok);
		EngineHost.Frame();
		Assert.True(done);
		Assert.False(dlg.m_panel.activeSelf);
		dlg.StartCoroutine(dlg.displaySignedOutError());
		Assert.Equal("You have been signed out.", dlg.m_text.text);
		Assert.True(dlg.m_panel.activeSelf);
	}

	/// <summary>
	/// Steps the inner enumerator and yields each of its values, so the wrapper ends when it does;
	/// after runs only if the inner one finishes without throwing.
	/// </summary>
	static IEnumerator Then(IEnumerator e, System.Action after)
	{
		while (e.MoveNext()) yield return e.Current;
		after();
	}
}
