// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms); the default platform records reports.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	// The engine's own local platform: the local user signs in at once and reports are kept in memory.
	public class Local : ISocialPlatform, ILocalUser
	{
		public readonly List<(string id, double progress)> reports = new List<(string id, double progress)>();

		public ILocalUser localUser => this;
		public void Authenticate(Action<bool> callback) => callback(true);

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reports.Add((achievementID, progress));
			callback?.Invoke(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
	}
}
