/*
 * Maps internal achievement names to platform achievement IDs and reports them through Unity's
 * Social API. Start marks the object to survive scene loads and fills the table. The table is
 * built only there, so unlockAchievement called before Start finds it null. RegisterTrophyPack
 * forwards to the Sony NP trophy library.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophiesManager : MonoBehaviour 
{
	Dictionary<string, string> achievementIdTable;

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this);
		// Calling initTable again on the same object would throw, because Dictionary.Add rejects a
		// key that is already present.
		initTable();
	}
	
	void initTable()
	{
		achievementIdTable = new Dictionary<string, string>();
		achievementIdTable.Add("HB_ACHIEVEMENT_1_0_BadEnd", "ACHIEVEMENT_ID_PLACEHOLDER_00");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_1_Ryouta", "ACHIEVEMENT_ID_PLACEHOLDER_01");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_2_Sakuya", "ACHIEVEMENT_ID_PLACEHOLDER_02");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_3_SakuyaFull", "ACHIEVEMENT_ID_PLACEHOLDER_03");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_4_Nageki", "ACHIEVEMENT_ID_PLACEHOLDER_04");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_5_Yuuya", "ACHIEVEMENT_ID_PLACEHOLDER_05");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_6_Okosan", "ACHIEVEMENT_ID_PLACEHOLDER_06");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_7_Okosan", "ACHIEVEMENT_ID_PLACEHOLDER_07");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_8_Kazuaki", "ACHIEVEMENT_ID_PLACEHOLDER_08");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_9_Shuu", "ACHIEVEMENT_ID_PLACEHOLDER_09");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_10_ShuuFull", "ACHIEVEMENT_ID_PLACEHOLDER_10");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_11_Anghel", "ACHIEVEMENT_ID_PLACEHOLDER_11");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_12_Torimi", "ACHIEVEMENT_ID_PLACEHOLDER_12");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_13_Azami", "ACHIEVEMENT_ID_PLACEHOLDER_13");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_14_BBL", "ACHIEVEMENT_ID_PLACEHOLDER_14");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_15_BBLFull", "ACHIEVEMENT_ID_PLACEHOLDER_15");
		achievementIdTable.Add("NEW_ACHIEVEMENT_1_16_Tohri", "");

		// Once filled, one entry is reported through whichever TrophiesManager FindObjectOfType
		// returns first.
		var trophiesManager = FindObjectOfType<TrophiesManager>();
		trophiesManager.unlockAchievement("NEW_ACHIEVEMENT_1_5_Yuuya");
	}

	public static void RegisterTrophyPack()
	{
		Sony.NP.Trophies.RegisterTrophyPack();
	}
	
	public void unlockAchievement(string achievementName)
	{
		// A name that is not in the table throws KeyNotFoundException. Progress 100.0 reports the
		// achievement as fully complete, and the callback only logs the outcome.
		Social.ReportProgress(achievementIdTable[achievementName], 100.0, (bool result) =>
		{
			Debug.Log(result ? "Reported achievement" : "Failed to report achievement");
		});
	}
}
