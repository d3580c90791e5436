// Stand-in for the phone sign-in service (GooglePlayGames): sign-in succeeds, reported progress is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		public bool authenticated;
		public readonly List<(string id, double progress)> reports = new List<(string id, double progress)>();

		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;

		/// <summary>
		/// Sign-in always succeeds at once here; the real plugin signs in asynchronously and can
		/// report false.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (DebugLogEnabled) Debug.Log("PlayGames: signed in");
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reports.Add((achievementID, progress));
			if (DebugLogEnabled) Debug.Log("PlayGames: progress " + achievementID + " " + progress);
			callback?.Invoke(true);
		}
	}
}
