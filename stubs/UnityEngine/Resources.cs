// Stand-in for the engine (UnityEngine): Resources, loading files under dataPath/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// A loaded asset is kept, so loading the same path again gives the same object.
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static readonly (string ext, Type kind)[] kinds = { (".png", typeof(Texture2D)), (".wav", typeof(AudioClip)), (".prefab", typeof(GameObject)) };

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path);
			foreach ((string ext, Type kind) in kinds)
			{
				if (!systemTypeInstance.IsAssignableFrom(kind) || !File.Exists(file + ext)) continue;
				if (!loaded.TryGetValue(file + ext, out Object asset))
					loaded[file + ext] = asset = Make(ext, file + ext, Path.GetFileName(path));
				return asset;
			}
			return null;
		}

		static Object Make(string ext, string file, string name)
		{
			if (ext == ".prefab") return GameObject.CreateAsset(name);
			if (ext == ".wav") return new AudioClip { name = name };
			var texture = new Texture2D(2, 2) { name = name };
			texture.LoadImage(File.ReadAllBytes(file));
			return texture;
		}

		/// <summary>
		/// Unloads nothing and gives an operation already done, unlike Unity, which frees assets no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}
}
