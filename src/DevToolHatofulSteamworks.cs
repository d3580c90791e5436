/*
 * A developer tool that resets the player's Steam stats and achievements and logs achievement
 * callbacks. OnEnable registers the achievement-stored callback only when SteamManager is already
 * initialized. Update then lets the R key reset everything and unlock one named achievement. OnGUI
 * draws a reset button in a 300-pixel-wide column on the right edge of the screen. Both paths need
 * Steam to be initialized and otherwise only log or label that it is not.
 */
using UnityEngine;

public class DevToolHatofulSteamworks : MonoBehaviour 
{

	private Steamworks.CGameID m_GameID;
	
	protected Steamworks.Callback< Steamworks.UserAchievementStored_t > m_UserAchievementStored;
	
	void OnEnable()
	{	
		if (!SteamManager.Initialized)
		{
			return;
		}

		m_GameID = new Steamworks.CGameID(Steamworks.SteamUtils.GetAppID());
		// Keeping the Callback in a field holds the registration alive; if OnEnable returned
		// early, no callback is registered.
		m_UserAchievementStored = Steamworks.Callback< Steamworks.UserAchievementStored_t >.Create( new Steamworks.Callback< Steamworks.UserAchievementStored_t >.DispatchDelegate( OnAchievementStored ));
		
	}

	private void OnAchievementStored( Steamworks.UserAchievementStored_t pCallback )
	{
		// Callbacks for other app IDs are ignored; a max progress of zero means a full unlock
		// rather than a progress update.
		if ( (ulong)m_GameID == pCallback.m_nGameID )
		{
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
	
	void Start()
	{
	}

	void Update()
	{
		if (!SteamManager.Initialized)
		{
			Debug.Log( "Steamworks not Initialized" );
			return;
		}
		
		if( Input.GetKeyDown( KeyCode.R ) )
		{
			// Passing true clears achievements as well as stats before the named achievement is
			// set again.
			Steamworks.SteamUserStats.ResetAllStats( true ); 
			Debug.Log(" HB_ACHIEVEMENT_1_0_BadEnd");
			UnlockAchievement("HB_ACHIEVEMENT_1_0_BadEnd");
		}		
	}

	public void OnGUI()
	{
		if (!SteamManager.Initialized)
		{
			GUILayout.Label("Steamworks not Initialized");
			return;
		}
		
		GUILayout.BeginArea(new Rect(Screen.width - 300, 0, 300, 800));
		if (GUILayout.Button("RESET STATS AND ACHIEVEMENTS"))
		{
			Steamworks.SteamUserStats.ResetAllStats( true ); 
			Steamworks.SteamUserStats.RequestCurrentStats();
		}

		GUILayout.EndArea();
	}
	
	public void UnlockAchievement(string achievement)
	{
		Steamworks.SteamUserStats.SetAchievement(achievement);
		// SetAchievement only changes the local copy, and StoreStats is what sends it to Steam.
		Steamworks.SteamUserStats.StoreStats();
	}

}
