// The tests' one scene-building helper: a fresh engine, fresh statics and a fresh save folder for each test.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected readonly string data;

	protected SceneTest()
	{
		EngineHost.Reset();
		foreach (Assembly asm in new[] { typeof(Localisation).Assembly, typeof(FlagTable).Assembly })
			foreach (Type t in asm.GetTypes())
				if (!t.ContainsGenericParameters && t.Namespace != "UnityEngine")
					ResetStatics(t.BaseType != null && t.BaseType.IsGenericType && !t.BaseType.ContainsGenericParameters ? new[] { t, t.BaseType } : new[] { t });
		data = Path.Combine(Path.GetTempPath(), "vn-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		EngineHost.SetPersistentDataPath(data);
	}

	static void ResetStatics(Type[] types)
	{
		foreach (Type t in types)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
	}

	/// <summary>A new active object, under parent when given.</summary>
	protected static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A new object holding a T (Awake and OnEnable run at once).</summary>
	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}
}
