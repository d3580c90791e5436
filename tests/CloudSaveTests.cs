/*
 * Drives the save/load panel's cloud sync for one slot, with PlatformHost standing in for the
 * platform: sign-in, profile age, profile errors, refused uploads and connection loss. Scene
 * builds the boot managers, a one-page panel and the slot popup, then opens the panel in save or
 * load mode. Sync clicks the slot and then the popup's sync button. The first check uploads a
 * slot, then downloads it in a second run that has its own data folder, so the slot can come back
 * only from the cloud. The other checks cover the error dialog and the user manager's flags.
 */
using System.Collections.Generic;
using System.IO;
using Sony.NP;
using UnityEngine;
using ViNoToolkit;
using Xunit;

public class CloudSaveTests : SceneTest
{
	/// <summary>
	/// These fields are set again by every call to Scene, so they always point into the scene most
	/// recently built.
	/// </summary>
	UserManager user;
	ContinueEvent slot;
	ErrorDialog dlg;
	OnActiveSaveLoadPanel panel;
	GameObject popup, sync, ok;

	// The boot managers, the save/load panel (one page, one slot) with its popup, opened in save or load mode.
	void Scene(bool save)
	{
		EngineHost.SetScreen(32, 18);
		Add<Localisation>("Localisation");
		Add<LocalSaveLoadManager>("LocalSaveLoadManager");
		Add<CloudSaveManager>("CloudSaveManager");
		Add<GlobalFlagsManager>("GlobalFlagsManager");
		user = Add<UserManager>("UserManager");
		Add<ScenarioNode>("Scenario");
		// ok is the dialog's OK button, clicked later to close a dialog left open by an earlier
		// step.
		dlg = Dialog();
		ok = dlg.m_panel.transform.Find("OK").gameObject;
		GameObject sp = Make("SaveLoadPanel");
		sp.SetActive(false);
		panel = sp.AddComponent<OnActiveSaveLoadPanel>();
		panel.saveText = Add<ViNoTextBox>("SaveText", sp);
		panel.loadText = Add<ViNoTextBox>("LoadText", sp);
		GameObject page = Make("Page", sp);
		Make("TextMesh", page);
		panel.m_pages = new[] { page };
		popup = Make("Popup");
		popup.SetActive(false);
		SaveLoadPopup p = popup.AddComponent<SaveLoadPopup>();
		popup.AddComponent<ClickAction>();
		p.local = Make("Local", popup).AddComponent<FEUITextMeshLoc>();
		sync = Button("Sync", popup, popup, "OnClickSync");
		p.cloud = sync.AddComponent<FEUITextMeshLoc>();
		// The receiver argument is null here and is set on the next line to the item itself, so
		// that its ContinueEvent gets doOnClickContinue.
		GameObject item = Button("TextBoxItem1", page, null, "doOnClickContinue");
		item.GetComponent<ButtonBase>().eventReceiver = item;
		slot = item.AddComponent<ContinueEvent>();
		// fileName gives the slot file under persistentDataPath/HB, which IsSaveDataFileExists
		// checks.
		slot.m_popupPanel = popup; slot.fileName = "SaveData1"; slot.m_slotId = 1;
		slot.m_screenShot = Make("Screenshot", item);
		slot.m_screenShot.AddComponent<MeshRenderer>();
		// Closing the popup after a sync goes through this event entry, so without it the popup
		// would stay active.
		Add<ViNoEventManager>("Events").entries.Add(new ViNoEventManager.Entry { eventName = "CloseSaveLoadPopupPanel", receiver = popup, method = "OnClickDeactivate" });
		Add<SystemUIEvent>("SystemUI").saveLoadPanel = sp;
		Add<PanelManager>("PanelManager").panels = new List<Panel> { Add<Panel>("StoryPanel"), panel };
		EngineHost.Frame();
		// ShowSaveLoadPanel stores the static save mode and only then activates the panel.
		SystemUIEvent.Instance.ShowSaveLoadPanel(save);
		EngineHost.Frame(3);
	}

	// The player picks the slot and presses the popup's sync button.
	void Sync()
	{
		EngineHost.Click(slot.gameObject);
		EngineHost.Click(sync);
		EngineHost.Frame(10);
	}

	/// <summary>
	/// Names and values alternate, so Flags("A", "1", "B", "0") gives A=1 and B=0, in that order;
	/// an odd count throws on the missing value.
	/// </summary>
	static FlagTable.Flag[] Flags(params string[] nv)
	{
		var t = ScriptableObject.CreateInstance<FlagTable>();
		for (int i = 0; i < nv.Length; i += 2) t.SetStringValue(nv[i], nv[i + 1]);
		return t.stringValues;
	}

	[Fact]
	public void CloudSaveThenDownloadInAnotherRunBringsTheSlotBack()
	{
		Scene(true);
		ScenarioNode.Instance.flagTable.SetStringValue("name", "Ryo");
		GlobalFlagsManager.globalFlagsData.stringValues = Flags("GLOBAL_END1", "1", "GLOBAL_END2", "0");
		Sync();
		Assert.False(popup.activeSelf);
		Assert.False(CloudSaveManager.GetInstance().IsBusy());
		Assert.True(ExternalAccessor.IsSaveDataFileExists("SaveData1"));
		// The date is kept so that the downloaded slot can be matched to this upload.
		string date = slot.m_info.m_Date;

		// The new persistent data path leaves the first run's local files behind.
		EngineHost.Reset();
		EngineHost.SetPersistentDataPath(Directory.CreateDirectory(Path.Combine(data, "run2")).FullName);
		Scene(false);
		Assert.Null(slot.m_saveData);
		// The cloud copy held END1=1 and END2=0, and this run holds END2=1 and MINE=1. The merge
		// below expects all three to be "1", so a flag set on either side stays set.
		GlobalFlagsManager.globalFlagsData.stringValues = Flags("GLOBAL_END2", "1", "GLOBAL_MINE", "1");
		Sync();
		Assert.Equal(date, slot.m_saveData.m_Date);
		Assert.Equal("Scenario", slot.m_saveData.m_CurrentScenarioName);
		Assert.Equal("Ryo", slot.m_flagData.stringValues[0].theValue);
		FlagTable merged = ScriptableObject.CreateInstance<FlagTable>();
		merged.Load(GlobalFlagsManager.globalFlagsData);
		Assert.Equal(new[] { "1", "1", "1" }, new[] { merged.GetStringValue("GLOBAL_END1"), merged.GetStringValue("GLOBAL_END2"), merged.GetStringValue("GLOBAL_MINE") });
		Assert.Contains("GLOBAL_MINE", File.ReadAllText(Application.persistentDataPath + "/HB/GlobalFlag"));
		Assert.True(ExternalAccessor.IsSaveDataFileExists("SaveData1Img"));
		// After a download the slot shows the cloud icon texture rather than a screenshot.
		Assert.Equal("CloudSaveSlotIcon", slot.m_screenShot.GetComponent<Renderer>().material.mainTexture.name);
		Assert.False(popup.activeSelf);
		Assert.True(panel.isActive());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DownloadOfSlotTheCloudNeverHadShowsNoData()
	{
		Scene(false);
		Sync();
		Assert.True(dlg.m_panel.activeSelf);
		Assert.Equal("No cloud data", dlg.m_text.text);
		Assert.Null(slot.m_saveData);
		Assert.False(ExternalAccessor.IsSaveDataFileExists("SaveData1"));
		Assert.True(panel.isActive());
	}

	[Fact]
	public void RefusedCloudSaveShowsErrorCodeAndReleasesLock()
	{
		Scene(true);
		// The next cloud write is refused with this code, which the dialog then shows in hex.
		PlatformHost.FailNextTusSet(unchecked((int)0x80550815));
		Sync();
		Assert.Equal("An error occurred. (0x80550815)", dlg.m_text.text);
		// The local save is still written when the cloud refuses it.
		Assert.True(ExternalAccessor.IsSaveDataFileExists("SaveData1"));
		Assert.False(popup.activeSelf);
		Assert.True(panel.isActive());
		Assert.False(CloudSaveManager.GetInstance().IsBusy());
		// With the scenario destroyed, a second sync must still leave the panel open.
		Object.Destroy(ScenarioNode.Instance.gameObject);
		EngineHost.Frame();
		Sync();
		Assert.True(panel.isActive());
	}

	[Fact]
	public void RestrictedProfileOrSignedOutFailsDownload()
	{
		Scene(false);
		// Age 11 is restricted and its download opens no dialog. Age 12 is not, so the download
		// goes ahead and the empty slot brings up the dialog.
		foreach (int age in new[] { 11, 12 })
		{
			PlatformHost.SetUserProfile("Kid", age, true);
			user.GetUserProfile();
			Assert.Equal(age < 12, user.isContentRestricted);
			Sync();
			Assert.Equal(age == 12, dlg.m_panel.activeSelf);
			Assert.True(panel.isActive());
		}
		// Closes the dialog from age 12, so that the sign-out check starts with it hidden.
		EngineHost.Click(ok);
		PlatformHost.SignOut();
		Sync();
		Assert.False(dlg.m_panel.activeSelf);
		Assert.Null(slot.m_saveData);
		Assert.True(panel.isActive());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StartSignsInWithProfileAndSignOutClears()
	{
		// The profile is set before the manager is added; the checks follow Add with no frame run.
		PlatformHost.SetUserProfile("Kid", 11, true);
		user = Add<UserManager>("UserManager");
		Assert.True(user.isSignedIn && user.hasProfile && user.isContentRestricted);
		Assert.Equal("Kid", user.userProfile.onlineID);
		Assert.True(Trophies.TrophyPackRegistered);
		PlatformHost.SignOut();
		Assert.False(user.isSignedIn || user.hasProfile || user.isContentRestricted);
	}

	[Fact]
	public void PatchRequiredProfileErrorSetsFlagUntilProfileArrives()
	{
		// A profile error given before start sets isPatchRequired. Clearing it and asking again
		// should bring the profile and clear the flag.
		PlatformHost.SetProfileError(unchecked((int)0x8055000F));
		user = Add<UserManager>("UserManager");
		Assert.True(user.isPatchRequired);
		Assert.False(user.hasProfile);
		PlatformHost.SetProfileError(0);
		user.GetUserProfile();
		Assert.False(user.isPatchRequired);
		Assert.True(user.hasProfile);
	}

	[Fact]
	public void ConnectionLossShowsSignedOutMessage()
	{
		Scene(true);
		// The dialog has to be up at once, with no frame run after the drop.
		PlatformHost.DropConnection();
		Assert.Equal("You have been signed out.", dlg.m_text.text);
		Assert.True(dlg.m_panel.activeSelf);
		Assert.False(user.isSignedIn);
	}
}
