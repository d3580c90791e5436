// Stand-in for the store client's API (Steamworks): achievements kept in memory, callbacks raised by the calls that cause them.
using System.Collections.Generic;

// Reports whether the store client started; the host can switch it off.
public static class SteamManager
{
	public static bool Initialized = true;
}

namespace Steamworks
{
	public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }

	public struct CGameID
	{
		ulong m_id;
		public CGameID(uint appId) { m_id = appId; }
		public static explicit operator ulong(CGameID id) { return id.m_id; }
	}

	public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);
		internal static readonly List<DispatchDelegate> registered = new List<DispatchDelegate>();

		public static Callback<T> Create(DispatchDelegate func)
		{
			registered.Add(func);
			return new Callback<T>();
		}

		internal static void Raise(T param)
		{
			foreach (DispatchDelegate d in registered.ToArray()) d(param);
		}
	}

	public static class SteamUtils
	{
		public static uint GetAppID() { return SteamHost.AppId; }
	}

	public static class SteamUserStats
	{
		internal static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
		internal static readonly List<string> unstored = new List<string>();

		public static bool SetAchievement(string name)
		{
			if (!SteamManager.Initialized) return false;
			achievements[name] = true;
			if (!unstored.Contains(name)) unstored.Add(name);
			return true;
		}

		// False for a name the service does not know (never set here).
		public static bool GetAchievement(string name, out bool achieved)
		{
			achieved = false;
			return SteamManager.Initialized && achievements.TryGetValue(name, out achieved);
		}

		public static string GetAchievementDisplayAttribute(string name, string key) { return ""; }

		public static bool ResetAllStats(bool achievementsToo)
		{
			if (!SteamManager.Initialized) return false;
			if (achievementsToo) { foreach (string k in new List<string>(achievements.Keys)) achievements[k] = false; }
			unstored.Clear();
			return true;
		}

		// Sends the changes: one stored callback per newly set achievement, then the stats-stored answer.
		public static bool StoreStats()
		{
			if (!SteamManager.Initialized) return false;
			if (SteamHost.SendFailures > 0) { SteamHost.SendFailures--; return false; }
			EResult result = SteamHost.NextStoreResult;
			SteamHost.NextStoreResult = EResult.k_EResultOK;
			if (result == EResult.k_EResultOK)
			{
				foreach (string name in unstored.ToArray())
					Callback<UserAchievementStored_t>.Raise(new UserAchievementStored_t { m_nGameID = SteamHost.AppId, m_rgchAchievementName = name });
				unstored.Clear();
			}
			Callback<UserStatsStored_t>.Raise(new UserStatsStored_t { m_nGameID = SteamHost.AppId, m_eResult = result });
			return true;
		}

		public static bool RequestCurrentStats()
		{
			if (!SteamManager.Initialized) return false;
			SteamHost.ReceiveStats(EResult.k_EResultOK);
			return true;
		}
	}

	// Host controls for tests and the example.
	public static class SteamHost
	{
		public static uint AppId = 1;
		public static EResult NextStoreResult = EResult.k_EResultOK; // answer of the next StoreStats, then OK again
		public static int SendFailures;                               // that many StoreStats calls send nothing and return false

		// The client delivers this game's stats (as it does after start-up), with the given result.
		public static void ReceiveStats(EResult result)
		{
			Callback<UserStatsReceived_t>.Raise(new UserStatsReceived_t { m_nGameID = AppId, m_eResult = result });
		}

		public static void Reset()
		{
			SteamManager.Initialized = true;
			AppId = 1;
			NextStoreResult = EResult.k_EResultOK;
			SendFailures = 0;
			SteamUserStats.achievements.Clear();
			SteamUserStats.unstored.Clear();
			Callback<UserStatsReceived_t>.registered.Clear();
			Callback<UserStatsStored_t>.registered.Clear();
			Callback<UserAchievementStored_t>.registered.Clear();
		}
	}
}
