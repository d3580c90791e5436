/*
 * Stores save files on disk as persistentDataPath/HB/<fileName>, on top of the SaveManager job
 * queues. DoRealSave writes the first request of the first save job and removes it whether or not
 * the write worked. It finishes the job once no requests are left and clears IsSaving. DoRealLoad
 * reads a file into its request and finishes the job when none is unfinished; a missing file fails
 * the whole job at once.
 */
using UnityEngine;
using System.IO;

public class LocalSaveLoadManager : SaveManager
{
	private const int kSaveDataMaxSize = 61440; // within 60kb
    private static string dirName = "HB";
    
    public override void Start()
    {
        base.Start();
    }
    
    public override bool IsBusy()
    {
        return base.IsBusy();
    }

    public override void Update()
    {
        base.Update();
    }
    

    public static LocalSaveLoadManager GetInstance()
    {
        // This searches the scene on every call, with no caching, and returns null when no
        // LocalSaveLoadManager exists. AG_SaveIcon calls it several times per frame.
        return FindObjectOfType(typeof(LocalSaveLoadManager)) as LocalSaveLoadManager;
    }
    
    protected override void DoRealSave(SaveManager.SaveRequest sr)
    {
        byte[] byteArray = sr.bytes;
        int slot = SaveUtils.GetSlotForFileName(sr.fileName);
        Debug.Log(slot);

        try
        {
            // CreateDirectory does nothing if the folder already exists. A failure here is only
            // logged, and the FileStream below then fails inside its own try.
            Directory.CreateDirectory(Application.persistentDataPath + "/" + dirName);
        }
        catch (System.Exception Err) when (Err is IOException || Err is System.UnauthorizedAccessException)
        {
            Debug.Log("Error saving " + Err.ToString());
        }
        try
        {
            string filePath = Application.persistentDataPath + "/" + dirName + "/" + sr.fileName;
            // FileMode.Create truncates an existing file before anything is written.
            using (FileStream saveFile = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    saveFile.Write(byteArray, 0, byteArray.Length);
                    ViNoDebugger.Log("SaveInfo", "File written.");
                }
                catch (IOException Err)
                {
                    Debug.Log("Error saving " + Err.ToString());
                    saveJobs[0].failed = true;
                }
                finally
                {
                    saveFile.Close();
                    // The request leaves the queue on success and on failure alike; only the job's
                    // failed flag records the outcome.
                    saveJobs[0].saveRequests.RemoveAt(0);

                    if (saveJobs[0].saveRequests.Count == 0)
                    {
                        SaveJobFinished(saveJobs[0]);
                    }

                    IsSaving = false;
                }
            }
        }
        catch (System.Exception Err) when (Err is IOException || Err is System.UnauthorizedAccessException)
        {
            Debug.Log("Error saving " + Err.ToString());
            // The file could not be created or closed: the request ends as a failed write does.
            saveJobs[0].failed = true;
            saveJobs[0].saveRequests.RemoveAt(0);
            if (saveJobs[0].saveRequests.Count == 0)
            {
                SaveJobFinished(saveJobs[0]);
            }
            IsSaving = false;
        }
    }

    protected override void DoRealLoad(SaveManager.LoadRequest loadRequest)
    {
        string filePath = Application.persistentDataPath + "/" + dirName + "/" + loadRequest.fileName;
        if (File.Exists(filePath))
        {
            byte[] data = File.ReadAllBytes(filePath);

            loadRequest.data = data;
            loadRequest.complete = true;
            // The job finishes only once no request is left unfinished, so with several requests
            // it finishes after the last one is read.
            if (loadJobs[0].GetFirstUnfinishedRequest() == null)
            {
                LoadJobFinished(loadJobs[0]);
            }
        }
        else
        {
            // file doesn't exist, must be new game or something.
            loadJobs[0].failed = true;
            LoadJobFinished(loadJobs[0]);
        }
    }
}
