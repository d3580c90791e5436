/*
 * Keeps the global flag table in a static field that persists across scenes. Start queues a local
 * load of the "GlobalFlag" file, whose result arrives in GlobalsLoadFinished; the file holds one
 * length-prefixed serialized string. CreateSaveGlobalsJob writes that format back as a save job,
 * and MergeIntoGlobalData folds flags from another table into it. Both static methods read
 * globalFlagsData, so they expect the load to have finished first.
 */
using UnityEngine;
using System.IO;
using ViNoToolkit;

public class GlobalFlagsManager : MonoBehaviour
{
    public static FlagTableData globalFlagsData = null;

    void Start()
    {

        SaveManager.LoadJob loadJob = new SaveManager.LoadJob();
        loadJob.callbackReceiver = gameObject;
        // The callback is named by a string, so this must match GlobalsLoadFinished below.
        loadJob.callbackFunction = "GlobalsLoadFinished";

        SaveManager.LoadRequest loadRequest = new SaveManager.LoadRequest();
        loadRequest.fileName = "GlobalFlag";
        loadJob.loadRequests.Add(loadRequest);

        LocalSaveLoadManager.GetInstance().Load(loadJob);

        DontDestroyOnLoad(gameObject);
    }

    void GlobalsLoadFinished(SaveManager.LoadJob loadJob)
    {
        if (loadJob.failed)
        {
            // A failed job leaves an empty table rather than null. This happens, for example, when
            // LocalSaveLoadManager finds no file on a first run.
            globalFlagsData = new FlagTableData();
        }         
        else if (loadJob.loadRequests[0].data != null)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(loadJob.loadRequests[0].data));
            string str = r.ReadString();

            
            globalFlagsData = ViNoGameSaveLoad.DeserializeObject<ViNoToolkit.FlagTableData>(str) as ViNoToolkit.FlagTableData;
        }
        else
        {
            globalFlagsData = new FlagTableData();
        }
    }

    public static SaveManager.SaveJob CreateSaveGlobalsJob()
    {
        string serializedString = ViNoGameSaveLoad.SerializeObject<FlagTableData>(globalFlagsData);
        MemoryStream memoryStream = new MemoryStream(47104);
        BinaryWriter w = new BinaryWriter(memoryStream);
        w.Write(serializedString);

        w.Close();

        SaveManager.SaveRequest globalFlagsSaveRequest = new SaveManager.SaveRequest();
        globalFlagsSaveRequest.fileName = "GlobalFlag";
        // GetBuffer returns the stream's whole internal buffer, not only the written bytes, so the
        // saved array is at least 47104 bytes with unused space at the end. The length prefix from
        // BinaryWriter.Write lets ReadString stop at the real end on load.
        globalFlagsSaveRequest.bytes = memoryStream.GetBuffer();

        SaveManager.SaveJob newSaveGlobalsJob = new SaveManager.SaveJob();
        newSaveGlobalsJob.saveRequests.Add(globalFlagsSaveRequest);

        return newSaveGlobalsJob;
    }

    public static void MergeIntoGlobalData(ViNoToolkit.FlagTableData newGlobalsFlagData)
    {
        Debug.Log("MergeIntoGlobalData");
        FlagTable newFlagsTable = ScriptableObject.CreateInstance<FlagTable>();
        newFlagsTable.ClearFlags();

        Debug.Log("Created Table");
        // Only the existing stringValues are copied into the fresh table. The flags array written
        // back below is the new table's own.
        if (globalFlagsData.stringValues != null)
            for (int i = 0; i < globalFlagsData.stringValues.Length; i++)
            {
                newFlagsTable.SetStringValue(globalFlagsData.stringValues[i].m_FlagName, globalFlagsData.stringValues[i].theValue);
                Debug.Log(globalFlagsData.stringValues[i].m_FlagName + " " + globalFlagsData.stringValues[i].theValue);
            }

        Debug.Log("Finished Adding Flags");
        if (newGlobalsFlagData != null && newGlobalsFlagData.stringValues != null && newGlobalsFlagData.stringValues.Length > 0)
        {
            int count = newGlobalsFlagData.stringValues.Length;
            for (int i = 0; i < count; i++)
            {

                // Contains matches "GLOBAL_" anywhere in the name, not only at the start.
                if (newGlobalsFlagData.stringValues[i].m_FlagName.Contains("GLOBAL_"))
                {
                    string newFlagName = newGlobalsFlagData.stringValues[i].m_FlagName;
                    string newFlagValue = newGlobalsFlagData.stringValues[i].theValue;
                    if (string.IsNullOrEmpty(newFlagName) || string.IsNullOrEmpty(newFlagValue))
                    {
                        continue;
                    }
                    else
                    {
                        if (!newFlagsTable.HasFlag(newFlagName))
                        {
                            newFlagsTable.SetStringValue(newFlagName, newFlagValue);
                        }
                        else
                        {
                            // An existing flag is only ever overwritten with "1". Existing "0"
                            // with incoming "1" gives "1", while existing "1" with incoming "0"
                            // stays "1".
                            if (newFlagValue == "1")
                            {
                                newFlagsTable.SetStringValue(newFlagName, newFlagValue);
                            }
                        }
                    }
                }
            }
        }

        globalFlagsData.flags = newFlagsTable.flags;
        globalFlagsData.stringValues = newFlagsTable.stringValues;
    }
}
