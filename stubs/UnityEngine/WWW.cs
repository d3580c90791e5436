// Stand-in for the engine (UnityEngine): WWW for local files, done at once.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		const string Jar = "!/assets/";

		public byte[] bytes { get; } = new byte[0];
		public bool isDone => true;

		// A jar URL names a file packed into the player; here it is read from streamingAssetsPath.
		public WWW(string url)
		{
			string path = null;
			if (url.StartsWith("jar:file://") && url.Contains(Jar))
				path = Path.Combine(Application.streamingAssetsPath, url.Substring(url.IndexOf(Jar) + Jar.Length));
			else if (url.StartsWith("file://"))
				path = url.Substring("file://".Length);
			if (path != null && File.Exists(path))
				bytes = File.ReadAllBytes(path);
		}

		public void Dispose() { }
	}
}
