using UnityEngine;

/// <summary>
/// Waits for Steam stats to arrive for this game, then retries storing in Update until StoreStats
/// reports that the request was sent.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour
{
	/// <summary>
	/// Member names are passed to Steam through ToString, so renaming a member changes which
	/// achievement it refers to.
	/// </summary>
	private enum Achievement : int
	{
		NEW_ACHIEVEMENT_1_15_BBLFull,
		NEW_ACHIEVEMENT_1_3_SakuyaFull,
		NEW_ACHIEVEMENT_1_11_Anghel,
		NEW_ACHIEVEMENT_1_13_Azami,
		ACH_TRAVEL_FAR_SINGLE
	};

	// Our GameID
	private Steamworks.CGameID m_GameID;

	// Did we ask Steam for the stats?
	private bool m_bRequestedStats;
	/// <summary>
	/// Stays false until an OK stats callback arrives for this game, and Update stores nothing
	/// before then.
	/// </summary>
	private bool m_bStatsValid;

	// Should we store stats this frame?
	private bool m_bStoreStats;
	
	// Achievement array which will hold data about the achievements and their state
	private Achievement_t[] m_Achievements = new Achievement_t[] {
	};
	
	// Callbacks
	protected Steamworks.Callback< Steamworks.UserStatsReceived_t > m_UserStatsReceived;
	protected Steamworks.Callback< Steamworks.UserStatsStored_t > m_UserStatsStored;
	protected Steamworks.Callback< Steamworks.UserAchievementStored_t > m_UserAchievementStored;
	
	void OnEnable()
	{
		// Wait for SteamManager to init
		if (!SteamManager.Initialized)
		{
			// Returning here leaves every callback unregistered. They are only set up if Steam is
			// ready when the component is enabled.
			return;
		}

		m_GameID = new Steamworks.CGameID(Steamworks.SteamUtils.GetAppID());
		
		// Held in fields so that each registration lasts as long as this component.
		m_UserStatsReceived = Steamworks.Callback< Steamworks.UserStatsReceived_t >.Create( new Steamworks.Callback< Steamworks.UserStatsReceived_t >.DispatchDelegate( OnUserStatsReceived ));
		m_UserStatsStored = Steamworks.Callback< Steamworks.UserStatsStored_t >.Create( new Steamworks.Callback< Steamworks.UserStatsStored_t >.DispatchDelegate( OnUserStatsStored ));
		m_UserAchievementStored = Steamworks.Callback< Steamworks.UserAchievementStored_t >.Create( new Steamworks.Callback< Steamworks.UserAchievementStored_t >.DispatchDelegate( OnAchievementStored ));
		
		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		m_bRequestedStats = false;
		m_bStatsValid = false;
	}
	

	void Update ()
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		
		// Asks once for this user's stats; a request that was not sent is asked again next frame.
		if (!m_bRequestedStats)
		{
			m_bRequestedStats = Steamworks.SteamUserStats.RequestCurrentStats();
		}
		
		// Storing waits until stats have been received, so a pending m_bStoreStats is kept until
		// then.
		if (!m_bStatsValid)
		{
			return;
		}
		
		// Store stats in the Steam database if necessary
		if (m_bStoreStats)
		{
			// already set any achievements in UnlockAchievement
			
			// set stats
			bool bSuccess = Steamworks.SteamUserStats.StoreStats();
			// If this failed, we never sent anything to the server, try
			// again later.
			m_bStoreStats = !bSuccess;
		}
	}
	
	/// <summary>
	/// Stores at once and also flags Update to store again once stats are valid, repeating until a
	/// StoreStats call succeeds.
	/// </summary>
	public void UnlockHatofulAchievement(string ach)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		// ach goes to Steam unchanged, so it must be the achievement's API name.
		Steamworks.SteamUserStats.SetAchievement(ach);
		// Store stats end of frame
		Steamworks.SteamUserStats.StoreStats();
		m_bStoreStats = true;
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived( Steamworks.UserStatsReceived_t pCallback )
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (pCallback.m_eResult == Steamworks.EResult.k_EResultOK)
			{
				Debug.Log("Received stats and achievements from Steam\n");
				
				// Set before loading achievements, so stats count as valid even if some
				// GetAchievement calls fail.
				m_bStatsValid = true;
				
				// load achievements
				foreach (Achievement_t ach in m_Achievements)
				{
					// Achievement_t is a class, so writing fields through the loop variable
					// updates the array element.
					bool ret = Steamworks.SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
					if (ret)
					{
						// The display name and description are read only for achievements Steam
						// knows.
						ach.m_strName = Steamworks.SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
						ach.m_strDescription = Steamworks.SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
					}
					else
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
					}
				}
			}
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored( Steamworks.UserStatsStored_t pCallback )
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ( (ulong)m_GameID == pCallback.m_nGameID )
		{
			if ( Steamworks.EResult.k_EResultOK == pCallback.m_eResult )
			{
				Debug.Log("StoreStats - success");
			}
			else if ( Steamworks.EResult.k_EResultInvalidParam == pCallback.m_eResult )
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				Steamworks.UserStatsReceived_t callback = new Steamworks.UserStatsReceived_t();
				// An OK result and this game's ID let the fake callback pass both checks in
				// OnUserStatsReceived, so the values reload.
				callback.m_eResult = Steamworks.EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived( callback );
			}
			else
			{
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored( Steamworks.UserAchievementStored_t pCallback )
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ( (ulong)m_GameID == pCallback.m_nGameID )
		{
			// A max progress of zero is a full unlock. Anything else is a progress notification.
			if ( pCallback.m_nMaxProgress == 0 )
			{
				Debug.Log( "Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!" );
			}
			else
			{
				Debug.Log( "Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")" );
			}
		}
	}
	

	// An internal class to hold the data which represents the state of the Achievement
	private class Achievement_t
	{
		public Achievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public bool m_bAchieved;
		
		public Achievement_t(Achievement achievementID, string name, string desc)
		{
			m_eAchievementID = achievementID;
			m_strName = name;
			m_strDescription = desc;
			// Stays false until the value is loaded from Steam.
			m_bAchieved = false;
		}
		
	}
}
