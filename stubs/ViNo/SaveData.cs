// Stand-in for the visual-novel toolkit (ViNo): save info, save data, saving and the quick slot.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class ViNoSaveInfo : ScriptableObject
{
	public string m_BgmName;
	public string m_CurrentScenarioName;
	public int m_LoadedLevelIndex;
	public string m_LoadedLevelName;
	public string m_ScriptName;
	public string m_NodeName;
	public string m_SceneXmlData;
	public string m_Date;
	public string m_screenshotPath;
	public string m_ScenarioDescription;
}

[Serializable]
public class ViNoSaveData
{
	public string m_BgmName;
	public string m_CurrentScenarioName;
	public int m_LoadedLevelIndex;
	public string m_LoadedLevelName;
	public string m_ScriptName;
	public string m_NodeName;
	public string m_SceneXmlData;
	public string m_Date;
	public string m_screenshotPath;
	public string m_ScenarioDescription;
}

namespace ViNoToolkit
{
	public static class ViNo
	{
		public static void Save(ViNoSaveInfo info)
		{
			info.m_Date = DateTime.Now.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
			info.m_LoadedLevelName = Application.loadedLevelName;
			info.m_LoadedLevelIndex = Application.loadedLevel;
			ScenarioNode scenario = ScenarioNode.Instance;
			if (scenario != null)
				info.m_CurrentScenarioName = scenario.name;
			VirtualMachine vm = VirtualMachine.Instance();
			if (vm != null)
				info.m_NodeName = vm.currentNodeName;
		}

		public static string CreateFlagTable(FlagTable table)
		{
			return ViNoGameSaveLoad.SerializeObject(new FlagTableData { flags = table.flags, stringValues = table.stringValues });
		}
	}
}

public static class ExternalAccessor
{
	// Slot files live where LocalSaveLoadManager writes them.
	internal static string SavePath(string fileName)
	{
		return Application.persistentDataPath + "/HB/" + fileName;
	}

	public static bool IsSaveDataFileExists(string fileName)
	{
		return File.Exists(SavePath(fileName));
	}
}

public static class ViNoAPI
{
	const string QuickSlot = "QuickSave";

	public static void EnableUpdateADV(bool enable)
	{
		VirtualMachine vm = VirtualMachine.Instance();
		if (vm != null)
			vm.updateEnabled = enable;
	}

	// Keeps the level and the scenario's flags in the one quick slot file.
	public static bool DoQuickSave()
	{
		ScenarioNode scenario = ScenarioNode.Instance;
		if (scenario == null)
			return false;
		Directory.CreateDirectory(Path.GetDirectoryName(ExternalAccessor.SavePath(QuickSlot)));
		using (BinaryWriter w = new BinaryWriter(File.Create(ExternalAccessor.SavePath(QuickSlot))))
		{
			w.Write(Application.loadedLevelName);
			w.Write(ViNoToolkit.ViNo.CreateFlagTable(scenario.flagTable));
		}
		return true;
	}

	public static bool DoQuickLoad()
	{
		ScenarioNode scenario = ScenarioNode.Instance;
		if (scenario == null || !ExternalAccessor.IsSaveDataFileExists(QuickSlot))
			return false;
		string level, flagXml;
		using (BinaryReader r = new BinaryReader(File.OpenRead(ExternalAccessor.SavePath(QuickSlot))))
		{
			level = r.ReadString();
			flagXml = r.ReadString();
		}
		scenario.flagTable.Load((ViNoToolkit.FlagTableData)ViNoGameSaveLoad.DeserializeObject<ViNoToolkit.FlagTableData>(flagXml));
		Application.LoadLevel(level);
		return true;
	}
}
