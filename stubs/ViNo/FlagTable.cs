// Stand-in for the visual-novel toolkit (ViNo): the flag table and its XML save form.
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class FlagTable : ScriptableObject
{
	[Serializable]
	public class Flag
	{
		public string m_FlagName;
		public string theValue;
	}

	public Flag[] flags = new Flag[0];
	public Flag[] stringValues = new Flag[0];

	public void ClearFlags()
	{
		flags = new Flag[0];
		stringValues = new Flag[0];
	}

	public void SetStringValue(string name, string value)
	{
		Flag f = Find(stringValues, name);
		if (f != null) { f.theValue = value; return; }
		Array.Resize(ref stringValues, stringValues.Length + 1);
		stringValues[stringValues.Length - 1] = new Flag { m_FlagName = name, theValue = value };
	}

	// Null when the table has no value of that name.
	public string GetStringValue(string name)
	{
		Flag f = Find(stringValues, name);
		return f != null ? f.theValue : null;
	}

	public bool HasFlag(string name)
	{
		return Find(stringValues, name) != null || Find(flags, name) != null;
	}

	// Replaces the whole table with copies of the saved entries.
	public void Load(ViNoToolkit.FlagTableData data)
	{
		flags = Copy(data.flags);
		stringValues = Copy(data.stringValues);
	}

	static Flag Find(Flag[] list, string name)
	{
		if (list != null)
			foreach (Flag f in list)
				if (f != null && f.m_FlagName == name) return f;
		return null;
	}

	static Flag[] Copy(Flag[] list)
	{
		return list == null ? new Flag[0] : Array.ConvertAll(list, f => new Flag { m_FlagName = f.m_FlagName, theValue = f.theValue });
	}
}

namespace ViNoToolkit
{
	[Serializable]
	public class FlagTableData
	{
		public FlagTable.Flag[] flags = new FlagTable.Flag[0];
		public FlagTable.Flag[] stringValues = new FlagTable.Flag[0];
	}
}

public static class ViNoGameSaveLoad
{
	public static string SerializeObject<T>(T obj)
	{
		StringWriter w = new StringWriter();
		new XmlSerializer(typeof(T)).Serialize(w, obj);
		return w.ToString();
	}

	public static object DeserializeObject<T>(string xml)
	{
		return new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
	}
}
