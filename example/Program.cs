// The engine's part for the first scene: builds the boot scene from the game's classes with the fields a scene would
// set, runs frames until the title level is loaded and prints the log.
using System;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Parents the object before setting its own flag. With active false, the object and every
	/// object later made beneath it stay inactive in the hierarchy until SetActive(true) is called
	/// on it.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static void Main()
	{
		EngineHost.Reset();
		Console.WriteLine("Saves and settings: " + Application.persistentDataPath);
		Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";

		// Persistent managers.
		Make("TimeController").AddComponent<TimeController>();
		Make("AssetsUnloader").AddComponent<AssetsUnloader>();
		Make("Localisation").AddComponent<Localisation>();
		// One save icon is shared: both save managers below and the save-notice splash all get
		// this same component.
		AG_SaveIcon saveIcon = Make("SaveIcon").AddComponent<AG_SaveIcon>();
		saveIcon.gameObject.AddComponent<MeshRenderer>();
		Make("LocalSaveLoadManager").AddComponent<LocalSaveLoadManager>().saveIcon = saveIcon;
		Make("CloudSaveManager").AddComponent<CloudSaveManager>().saveIcon = saveIcon;
		Make("GlobalFlagsManager").AddComponent<GlobalFlagsManager>();
		Make("UserManager").AddComponent<UserManager>();
		Make("LightBarManager").AddComponent<LightBarManager>().defaultColor = Color.white;
		Make("TrophiesManager").AddComponent<TrophiesManager>();
		// The panel manager starts with a single panel, BootPanel, which is made as its own root
		// object.
		Make("PanelManager").AddComponent<PanelManager>().panels = new System.Collections.Generic.List<Panel> { Make("BootPanel").AddComponent<Panel>() };
		ErrorDialog dialog = Make("ErrorDialog").AddComponent<ErrorDialog>();
		// The dialog's panel is a hidden child, and the text and cancel button are made under it.
		// The whole dialog body therefore stays inactive until the panel is switched on.
		dialog.m_panel = Make("DialogPanel", dialog.gameObject, false);
		dialog.m_text = Make("DialogText", dialog.m_panel).AddComponent<TextMesh>();
		dialog.m_cancelButton = Make("Cancel", dialog.m_panel);
		GameObject scenario = Make("Scenario");
		scenario.AddComponent<ScenarioCtrl>();
		scenario.AddComponent<ScenarioNode>();

		// The splash screens: the last one shows the save notice with the spinning save icon.
		ScreenFlasher flasher = Make("ScreenFlasher").AddComponent<ScreenFlasher>();
		flasher.gameObject.AddComponent<MeshRenderer>();
		flasher.m_fadeFromWhiteOnStart = true;
		string[] names = { "Splash_Publisher", "Splash_Developer", "Splash_SaveNotice" };
		GameObject[] splashes = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Splashes start inactive and each gets a 1.5 second screen time. The check below logs
			// a splash as shown when it first turns active.
			splashes[i] = Make(names[i], null, false);
			splashes[i].AddComponent<MeshRenderer>();
			splashes[i].AddComponent<SplashScreenTimer>().m_screenTime = 1.5f;
		}
		Make("NoticeText", splashes[2], false).AddComponent<TextMesh>().text = "This game saves automatically.";
		splashes[2].AddComponent<EnableSplash>().saveIcon = saveIcon;
		SplashScreenBehaviour splash = Make("SplashScreen").AddComponent<SplashScreenBehaviour>();
		splash.m_screenFlasher = flasher;
		splash.m_splashTextures = splashes;

		// One flag per splash, so each is logged once however many frames it stays active.
		bool[] shown = new bool[splashes.Length];
		bool loaded = EngineHost.RunUntil(() =>
		{
			// A destroyed splash converts to false and is skipped. The predicate ends the run once
			// the loaded level is HBTitleScreen.
			for (int i = 0; i < splashes.Length; i++)
				if (!shown[i] && splashes[i] && splashes[i].activeSelf)
				{
					shown[i] = true;
					Console.WriteLine($"[{Time.time:0.00}s] splash shown: {names[i]}");
				}
			return Application.loadedLevelName == "HBTitleScreen";
		}, 3000);
		// The exit code is 0 when the title level loaded and 1 when the run ended without it.
		Console.WriteLine(loaded ? $"[{Time.time:0.00}s] level loaded: {Application.loadedLevelName}" : "title level not loaded");
		Environment.Exit(loaded ? 0 : 1);
	}
}
