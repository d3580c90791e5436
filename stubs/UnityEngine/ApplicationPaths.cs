// Stand-in for the engine (UnityEngine): the player's folders and platform.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer = 13 }

	public static partial class Application
	{
		internal static string persistentPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		// The engine makes sure the folder exists.
		public static string persistentDataPath => Directory.CreateDirectory(persistentPath).FullName;
		public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
	}
}
