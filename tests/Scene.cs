// The tests' one scene-building helper: a fresh engine, fresh statics and a fresh save folder for each test.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using ViNoToolkit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected readonly string data;

	static System.Collections.Generic.Dictionary<FieldInfo, object> initial;

	protected SceneTest()
	{
		EngineHost.Reset();
		if (initial == null)
		{
			initial = new System.Collections.Generic.Dictionary<FieldInfo, object>();
			foreach (Assembly asm in new[] { typeof(Localisation).Assembly, typeof(FlagTable).Assembly })
				foreach (Type t in asm.GetTypes())
					if (!t.ContainsGenericParameters && t.Namespace != "UnityEngine")
						foreach (Type s in t.BaseType != null && t.BaseType.IsGenericType && !t.BaseType.ContainsGenericParameters ? new[] { t, t.BaseType } : new[] { t })
						{
							System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(s.TypeHandle);
							foreach (FieldInfo f in s.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
								if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
						}
		}
		// Statics go back to their first values; collections start empty again.
		foreach (var pair in initial)
			pair.Key.SetValue(null, pair.Value is System.Collections.ICollection && !(pair.Value is Array) ? Activator.CreateInstance(pair.Value.GetType()) : pair.Value);
		data = Path.Combine(Path.GetTempPath(), "vn-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		EngineHost.SetPersistentDataPath(data);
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

	/// <summary>A clickable ButtonBase that sends msg to receiver.</summary>
	protected static GameObject Button(string name, GameObject parent, GameObject receiver, string msg)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		ButtonBase b = go.AddComponent<ButtonBase>();
		b.eventReceiver = receiver;
		b.sendMessage = msg;
		return go;
	}

	/// <summary>An ErrorDialog with its hidden panel, text and OK and Cancel buttons.</summary>
	protected static ErrorDialog Dialog(GameObject parent = null)
	{
		ErrorDialog dlg = Add<ErrorDialog>("ErrorDialog", parent);
		dlg.m_panel = Make("Dialog", dlg.gameObject);
		dlg.m_text = Make("Text", dlg.m_panel).AddComponent<TextMesh>();
		Button("OK", dlg.m_panel, dlg.gameObject, "OnClickOK");
		dlg.m_cancelButton = Button("Cancel", dlg.m_panel, dlg.gameObject, "OnClickCancel");
		dlg.m_panel.SetActive(false);
		return dlg;
	}
}
