/*
 * Builds a boot scene by hand, with the managers sharing one save icon and three hidden splash
 * objects. It then runs frames and checks the splash sequence against game time: each splash fades
 * in, holds, and the previous one is hidden only after the next is fully shown. The title level
 * should load with the managers still present and no errors logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests : SceneTest
{
	[Fact]
	public void SplashesFadeInHoldInTurnThenTheTitleLevelLoads()
	{
		// The tag makes this the camera that Camera.main returns.
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		Add<TimeController>("TimeController");
		Add<Localisation>("Localisation");
		AG_SaveIcon icon = Add<AG_SaveIcon>("SaveIcon");
		icon.gameObject.AddComponent<MeshRenderer>();
		Add<LocalSaveLoadManager>("Local").saveIcon = icon;
		Add<CloudSaveManager>("Cloud").saveIcon = icon;
		Add<GlobalFlagsManager>("GlobalFlags");
		Add<PanelManager>("PanelManager").panels = new List<Panel> { Add<Panel>("BootPanel") };
		GameObject[] splashes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			splashes[i] = Make("Splash" + i);
			splashes[i].SetActive(false);
			splashes[i].AddComponent<MeshRenderer>();
		}
		// Only the middle splash gets a timer, so the first and last keep the default two second
		// hold.
		splashes[1].AddComponent<SplashScreenTimer>().m_screenTime = 0.5f;
		Make("Notice", splashes[2]).SetActive(false);
		splashes[2].AddComponent<EnableSplash>().saveIcon = icon;
		SplashScreenBehaviour splash = Add<SplashScreenBehaviour>("Splash");
		splash.m_splashTextures = splashes;

		EngineHost.Frame(2);
		Assert.True(splashes[0].activeSelf);
		Assert.InRange(splashes[0].GetComponent<Renderer>().material.color.a, 0f, 0.05f);
		EngineHost.RunUntil(() => splashes[1].activeSelf);
		Assert.InRange(Time.time, 3f, 3.1f);                      // fade 1 s + default hold 2 s
		Assert.True(splashes[0].activeSelf);                  // hidden once the next one has faded in
		EngineHost.RunUntil(() => !splashes[0].activeSelf);
		Assert.Equal(1f, splashes[1].GetComponent<Renderer>().material.color.a, 1);
		EngineHost.RunUntil(() => splashes[2].activeSelf);
		Assert.InRange(Time.time, 4.5f, 4.7f);                    // the timer's 0.5 s hold
		Assert.True(splashes[2].transform.Find("Notice").gameObject.activeSelf);
		EngineHost.Frame(40);
		Assert.True(icon.forceOn);

		// Splash two appears at 4.5 s; adding its 1 s fade and 2 s default hold gives 7.5 s, the
		// low end of this range.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "HBTitleScreen"));
		Assert.InRange(Time.time, 7.5f, 7.8f);
		// A destroyed component compares as false, so this checks that the splash behaviour is
		// gone once the title loads.
		Assert.False(splash);
		Assert.True(Localisation.Instance.m_enabled);
		Assert.True(LocalSaveLoadManager.GetInstance());
		Assert.NotNull(GlobalFlagsManager.globalFlagsData);
		Assert.Empty(EngineHost.Errors);
	}
}
