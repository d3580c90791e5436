// Stand-in for the visual-novel toolkit (ViNo): scene nodes, their plain byte code, object helpers and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class ViNode : MonoBehaviour
{
	public abstract void ToScenarioScript(ref StringBuilder sb);
	public abstract void ToByteCode(ByteCodes code);

	protected void AddNodeCodeWithTag(List<byte> code, string tag)
	{
		code.Add(ByteCodeScriptTools.NodeTag);
		ByteCodeScriptTools.AddStringCode(code, tag);
	}

	// The code of the child nodes, in child order.
	protected void ToByteCodeInternal(ByteCodes code)
	{
		foreach (Transform child in transform)
		{
			ViNode node = child.GetComponent<ViNode>();
			if (node != null)
				node.ToByteCode(code);
		}
	}
}

public class SceneData
{
	[Serializable]
	public class SceneNodeData
	{
		public string name;
		public string parentname;
		public float posX, posY, posZ;
		public float rotX, rotY, rotZ;
		public float sclX = 1, sclY = 1, sclZ = 1;
		public string uiAtlasName;
		public string texturePath;
		public float alpha = 1;
		public bool show = true;
		public bool makePixelPerfect;
	}
}

public class ByteCodes
{
	public List<byte> bytes = new List<byte>();

	public void Add(byte[] code)
	{
		bytes.AddRange(code);
	}
}

// Strings are a two-byte big-endian length and UTF-8; a table is its opcode, a pair count and the pairs by key order.
public static class ByteCodeScriptTools
{
	public const byte NodeTag = 1;
	public const byte TablePairs = 2;

	public static void AddStringCode(List<byte> code, string s)
	{
		byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
		code.Add((byte)(b.Length >> 8));
		code.Add((byte)b.Length);
		code.AddRange(b);
	}

	public static void AddTablePairsCode(List<byte> code, Hashtable table)
	{
		List<string> keys = new List<string>();
		foreach (object k in table.Keys)
			keys.Add(k.ToString());
		keys.Sort(string.CompareOrdinal);
		code.Add(TablePairs);
		code.Add((byte)keys.Count);
		foreach (string k in keys)
		{
			AddStringCode(code, k);
			AddStringCode(code, Convert.ToString(table[k]));
		}
	}
}

public static class ViNoGOExtensions
{
	// A null parent puts the object at the root.
	public static void SetTransform(string name, GameObject go, GameObject parent, Vector3 pos, Vector3 rot, Vector3 scl)
	{
		go.name = name;
		go.transform.parent = parent != null ? parent.transform : null;
		go.transform.localPosition = pos;
		go.transform.localEulerAngles = rot;
		go.transform.localScale = scl;
	}
}

public static class GOCache
{
	public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	public static void Add(GameObject go)
	{
		objects[go.name] = go;
	}
}

public static class ViNoDebugger
{
	public static void Log(string tag, string message)
	{
		Debug.Log("[" + tag + "] " + message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
