/*
 * Tests the Steam stats and achievements component, its dev tool, trophies reported through the
 * active social platform, the controller light bar, and the Sony NP TUS/TSS and store menu
 * screens. Each test builds only the components it needs, drives the test hosts (SteamHost,
 * EngineHost, PlatformHost) and frames by hand, then asserts on captured console output and host
 * state. An empty captured log is the check that a callback was ignored or a menu item did
 * nothing.
 */
using System;
using System.IO;
using Sony.NP;
using SonyCrossPlatform;
using Steamworks;
using UnityEngine;
using UnityEngine.PS4;
using Xunit;

public class PlatformTests : SceneTest
{
	/// <summary>
	/// The SceneTest base constructor runs first, then SteamHost is reset for this class's Steam
	/// tests.
	/// </summary>
	public PlatformTests() { SteamHost.Reset(); }

	/// <summary>
	/// Swaps Console.Out for a StringWriter while act runs and returns all text written meanwhile.
	/// The finally restores the old writer even when act throws, so a failing assertion inside act
	/// does not leave later output captured.
	/// </summary>
	static string Log(Action act)
	{
		TextWriter was = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { act(); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	/// <summary>
	/// Captures what the press and the one frame after it log. Tests read an empty result as the
	/// item having no effect.
	/// </summary>
	static string Press(string label) => Log(() => { EngineHost.PressGUI(label); EngineHost.Frame(); });

	/// <summary>
	/// Pushes the screen onto a new SonyNpMain's menu stack and returns the stack, so tests can
	/// check that Back pops it.
	/// </summary>
	static MenuStack Show(IScreen screen)
	{
		MenuStack stack = Add<SonyNpMain>("SonyNpMain").menuStack;
		stack.PushMenu(screen);
		return stack;
	}

	/// <summary>
	/// A failed lookup counts as not achieved, as does a successful lookup of an unset achievement.
	/// </summary>
	static bool Achieved(string name) => SteamUserStats.GetAchievement(name, out bool got) && got;

	[Fact]
	public void SteamUnlockStoresAndLogsOnlyThisGamesCallback()
	{
		var steam = Add<SteamStatsAndAchievements>("Steam");
		string log = Log(() => steam.UnlockHatofulAchievement("NEW_ACHIEVEMENT_1_3_SakuyaFull"));
		Assert.True(Achieved("NEW_ACHIEVEMENT_1_3_SakuyaFull"));
		Assert.Contains("Achievement 'NEW_ACHIEVEMENT_1_3_SakuyaFull' unlocked!", log);
		Assert.Contains("StoreStats - success", log);
		// With the host reporting another app id, a second unlock must log nothing at all.
		SteamHost.AppId = 2;
		Assert.Equal("", Log(() => steam.UnlockHatofulAchievement("NEW_ACHIEVEMENT_1_11_Anghel")));
	}

	[Fact]
	public void SteamInvalidParamReloadsStatsAndUpdateStoresAgain()
	{
		var steam = Add<SteamStatsAndAchievements>("Steam");
		// An InvalidParam store result must log the validation failure and a stats reload. The
		// reloaded stats then let the next frame's update store again, which logs the unlock.
		SteamHost.NextStoreResult = EResult.k_EResultInvalidParam;
		string log = Log(() => steam.UnlockHatofulAchievement("NEW_ACHIEVEMENT_1_13_Azami"));
		Assert.Contains("StoreStats - some failed to validate", log);
		Assert.Contains("Received stats and achievements from Steam", log);
		Assert.Contains("Achievement 'NEW_ACHIEVEMENT_1_13_Azami' unlocked!", Log(() => EngineHost.Frame()));
	}

	[Fact]
	public void SteamUpdateWaitsForStatsBeforeRetryingAFailedStore()
	{
		var steam = Add<SteamStatsAndAchievements>("Steam");
		// One failed send while another app id is active gives three silent frames. Only after
		// stats arrive for app 1 does the next frame retry and log the unlock. The following
		// silent frame shows the retry is not repeated.
		SteamHost.SendFailures = 1;
		steam.UnlockHatofulAchievement("NEW_ACHIEVEMENT_1_15_BBLFull");
		SteamHost.AppId = 2;
		Assert.Equal("", Log(() => EngineHost.Frame(3)));
		SteamHost.AppId = 1;
		SteamHost.ReceiveStats(EResult.k_EResultOK);
		Assert.Contains("Achievement 'NEW_ACHIEVEMENT_1_15_BBLFull' unlocked!", Log(() => EngineHost.Frame()));
		Assert.Equal("", Log(() => EngineHost.Frame()));
	}

	[Fact]
	public void DevToolRKeyResetsAndUnlocksAndButtonResetsAndRequestsStats()
	{
		Add<DevToolHatofulSteamworks>("DevTool");
		Add<SteamStatsAndAchievements>("Steam");
		SteamUserStats.SetAchievement("NEW_ACHIEVEMENT_1_11_Anghel");
		EngineHost.PressKey(KeyCode.R);
		string log = Log(() => EngineHost.Frame());
		Assert.False(Achieved("NEW_ACHIEVEMENT_1_11_Anghel"));
		Assert.True(Achieved("HB_ACHIEVEMENT_1_0_BadEnd"));
		Assert.Contains("Achievement 'HB_ACHIEVEMENT_1_0_BadEnd' unlocked!", log);
		// The button clears the achievement the R key set and requests stats again, which logs
		// their receipt.
		log = Press("RESET STATS AND ACHIEVEMENTS");
		Assert.False(Achieved("HB_ACHIEVEMENT_1_0_BadEnd"));
		Assert.Contains("Received stats and achievements from Steam", log);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TrophiesReportThroughActivePlatformAndSignInRegistersPack()
	{
		// Before UserManager exists, reports go to the Local platform's reports list. After it is
		// added, the trophy pack is registered and the next report reaches the Play Games instance
		// as its single entry.
		var local = (UnityEngine.SocialPlatforms.Local)Social.Active;
		var trophies = Add<TrophiesManager>("TrophiesManager");
		EngineHost.Frame();
		trophies.unlockAchievement("NEW_ACHIEVEMENT_1_2_Sakuya");
		Assert.Contains(("ACHIEVEMENT_ID_PLACEHOLDER_02", 100.0), local.reports);
		Add<UserManager>("UserManager");
		Assert.True(Trophies.TrophyPackRegistered);
		trophies.unlockAchievement("HB_ACHIEVEMENT_1_0_BadEnd");
		Assert.Equal(("ACHIEVEMENT_ID_PLACEHOLDER_00", 100.0), Assert.Single(GooglePlayGames.PlayGamesPlatform.Instance.reports));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LightBarShowsEachCharactersColourInEveryLanguage()
	{
		Add<Localisation>("Localisation");
		var bar = Add<LightBarManager>("LightBarManager");
		bar.defaultColor = Color.white;
		EngineHost.Frame();
		// The white default is applied on the first frame. Names with no colour of their own fall
		// back to it, as "Nobody" does below.
		Assert.Equal((0, 255, 255, 255), PS4Input.LightBar);
		bar.changeColor("Ryota");
		Assert.Equal((0, 120, 215, 255), PS4Input.LightBar);
		// Names written in other alphabets must map to a colour as well.
		bar.changeColor("Юя");
		Assert.Equal((0, 180, 0, 255), PS4Input.LightBar);
		bar.changeColor("Тори");
		Assert.Equal((0, 255, 237, 0), PS4Input.LightBar);
		bar.changeColor("Nobody");
		Assert.Equal((0, 255, 255, 255), PS4Input.LightBar);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TusSetThenRequestDataLogsTheBytes()
	{
		User.SignIn();
		Show(new SonyNpTusTss());
		Press("TUS Set Data");
		string log = Press("TUS Request Data");
		Assert.Contains("Got TUS Data", log);
		// Set writes bytes that Request then reads back and logs in this order.
		Assert.Contains(" Data: 3, 2, 1, 0, ", log);
	}

	[Fact]
	public void TusVariablesVirtualUserAndTitleStorageAreLogged()
	{
		User.SignIn();
		Show(new SonyNpTusTss());
		Press("TUS Set Variables");
		string log = Press("TUS Request Variables");
		// The trailing newline stops a value from matching a longer number that starts with the
		// same digits.
		foreach (int v in new[] { 110, 220, 330, 440 }) Assert.Contains(" Value: " + v + "\n", log);
		Assert.Contains("Event: TusVariablesSet", Press("TUS Set Variables VU"));
		log = Press("TUS Request Variables VU");
		Assert.Contains(" Value: 12345\n", log);
		Assert.Contains(" OwnerNpID: _ERGVirtualUser1", log);
		// Modify adds one to the virtual user's stored 12345, giving 12346.
		log = Press("TUS Modify Variables VU");
		Assert.Contains("Modified TUS Variables", log);
		Assert.Contains(" Value: 12346\n", log);
		// With no title storage set, the host answers with TssNoData. After SetTitleStorage, the
		// same request logs the two bytes.
		Assert.Contains("Event: TssNoData", Press("TSS Request Data"));
		PlatformHost.SetTitleStorage(new byte[] { 7, 8 });
		Assert.Contains(" Data: 7, 8, ", Press("TSS Request Data"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TusItemsAreDisabledSignedOutAndBackPops()
	{
		// No user is signed in here, so the three items must log nothing. Back pops the only
		// screen, leaving no current menu.
		MenuStack stack = Show(new SonyNpTusTss());
		Assert.Equal("", Press("TUS Set Data") + Press("TUS Request Variables VU") + Press("TSS Request Data"));
		Press("Back");
		Assert.Null(stack.GetMenu());
	}

	[Fact]
	public void StoreBrowsesCategoryAndBackPops()
	{
		User.SignIn();
		MenuStack stack = Show(new SonyNpCommerceStore());
		// Browsing logs nothing, and the host records the category it was given.
		Assert.Equal("", Press("Browse Category"));
		Assert.Equal("", PlatformHost.BrowsedCategory);
		Press("Back");
		Assert.Null(stack.GetMenu());
	}
}
