// Stand-in for the visual-novel toolkit (ViNo): scenario, its control and a plain script VM.
using UnityEngine;

public class ScenarioNode : MonoBehaviour
{
	public FlagTable flagTable;

	public static ScenarioNode Instance
	{
		get { return FindObjectOfType(typeof(ScenarioNode)) as ScenarioNode; }
	}

	void Awake()
	{
		if (flagTable == null)
			flagTable = ScriptableObject.CreateInstance<FlagTable>();
	}
}

public class ScenarioCtrl : MonoBehaviour
{
	public static ViNoSaveInfo saveInfo;
	public static ViNoToolkit.FlagTableData flagData;
	public static string fileName;

	public static ScenarioCtrl Instance
	{
		get { return FindObjectOfType(typeof(ScenarioCtrl)) as ScenarioCtrl; }
	}

	public void DoContinue()
	{
		ScenarioNode scenario = ScenarioNode.Instance;
		if (scenario != null && flagData != null)
			scenario.flagTable.Load(flagData);
		if (saveInfo != null && !string.IsNullOrEmpty(saveInfo.m_LoadedLevelName))
			Application.LoadLevel(saveInfo.m_LoadedLevelName);
	}
}

// The script VM: a program counter that the story's input moves on.
public class VirtualMachine : MonoBehaviour
{
	public bool freeze;
	public bool updateEnabled = true;
	public int programCounter;
	public string currentNodeName = string.Empty;
	float m_Waited;

	public static VirtualMachine Instance()
	{
		return FindObjectOfType(typeof(VirtualMachine)) as VirtualMachine;
	}

	public void ProgressProgramCounter(int steps)
	{
		programCounter += steps;
	}

	// Skip moves on every frame, auto mode after its wait time.
	void Update()
	{
		if (freeze || !updateEnabled)
			return;
		if (ScriptEngineBehaviour.skip)
			ProgressProgramCounter(1);
		else if (ScriptEngineBehaviour.autoMode && (m_Waited += Time.deltaTime) >= ScriptEngineBehaviour.autoModeWaitTime)
		{
			m_Waited = 0f;
			ProgressProgramCounter(1);
		}
	}
}

public static class VM
{
	public static VirtualMachine Instance
	{
		get { return VirtualMachine.Instance(); }
	}
}

public static class IScriptEngine
{
	public static void NextMessage()
	{
		VirtualMachine vm = VirtualMachine.Instance();
		if (vm != null && !vm.freeze && vm.updateEnabled)
			vm.ProgressProgramCounter(1);
	}
}

public static class ScriptEngineBehaviour
{
	public static bool skip;
	public static bool autoMode;
	public static float autoModeWaitTime = 1f;
}

public static class ViNoConfig
{
	public static float prefsBgmVolume = 1f;
	public static float prefsSeVolume = 1f;
	public static float prefsVoiceVolume = 1f;
	public static float prefsTextSpeed = 0.5f;
}
