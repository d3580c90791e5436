using UnityEngine;

/// <summary>
/// Cloud-backed SaveManager. A load requests the cloud slot mapped from the file name, for the
/// signed-in player's NP ID.
/// </summary>
public class CloudSaveManager : SaveManager
{
	/// <summary>
	/// 76*1024 = 77824 bytes.
	/// </summary>
	const int kSaveDataMaxSize = 76*1024;
	/// <summary>
	/// 46*1024 = 47104 bytes.
	/// </summary>
	const int kGlobalDataMaxSize = 46*1024;
	
	
	private uint lastErrorSCE;

	public uint LastErrorSCE
	{
		get { return lastErrorSCE; }
	}

	// Tells an error message whether the request in flight is a save or a load.
	bool isSaveRequest = false;

	
	// Singleton.
	
	public static CloudSaveManager GetInstance()
	{
		// Searches the scene on every call and returns null when no CloudSaveManager exists.
		return FindObjectOfType(typeof(CloudSaveManager)) as CloudSaveManager;
	}
	
	public override void Start()
	{
		base.Start();
		Sony.NP.TusTss.OnTusDataSet += OnTusDataSet;
		Sony.NP.TusTss.OnTusDataRecieved += OnTusDataRecieved;
		Sony.NP.TusTss.OnTusTssError += OnTusTssError;
	}

	// The platform's answers end the request in flight, as LocalSaveLoadManager ends its own.
	void OnTusDataSet(Sony.NP.Messages.PluginMessage msg)
	{
		if (!IsSaving)
			return;
		saveJobs[0].saveRequests.RemoveAt(0);
		if (saveJobs[0].saveRequests.Count == 0)
			SaveJobFinished(saveJobs[0]);
		IsSaving = false;
	}

	void OnTusDataRecieved(Sony.NP.Messages.PluginMessage msg)
	{
		if (!IsSaving)
			return;
		LoadRequest loadRequest = loadJobs[0].GetFirstUnfinishedRequest();
		loadRequest.data = Sony.NP.TusTss.GetTusData();
		loadRequest.complete = true;
		if (loadJobs[0].GetFirstUnfinishedRequest() == null)
			LoadJobFinished(loadJobs[0]);
		IsSaving = false;
	}

	void OnTusTssError(Sony.NP.Messages.PluginMessage msg)
	{
		if (!IsSaving)
			return;
		Sony.NP.ResultCode rc = new Sony.NP.ResultCode();
		Sony.NP.TusTss.GetLastError(ref rc);
		lastErrorSCE = unchecked((uint)rc.lastErrorSCE);
		if (isSaveRequest)
		{
			saveJobs[0].failed = true;
			SaveJobFinished(saveJobs[0]);
		}
		else
		{
			loadJobs[0].failed = true;
			LoadJobFinished(loadJobs[0]);
		}
		IsSaving = false;
	}

	public static bool FileExists(string fileName)
	{
		return true;
	}

	
	public override bool IsBusy()
	{

		// until the callback from the cloud api happens we're still busy
		return base.IsBusy();
	}
	

	
	protected override void DoRealSave(SaveRequest sr)
	{
       	Debug.Log(":-) CloudSaveManager::DoRealSave");

		byte[] bytes = sr.bytes;
			
		IsSaving = true;
			
	
		int slot = SaveUtils.GetCloudSlotForFileName(sr.fileName);
       	Debug.Log(":-) CloudSlot = " + slot + " bytes lenght = " + bytes.Length);
		isSaveRequest = true;
		Sony.NP.ErrorCode error = Sony.NP.TusTss.SetTusData(slot, bytes);
		if (error != Sony.NP.ErrorCode.OK && error != Sony.NP.ErrorCode.OK_ASYNC_QUEUED)
			OnTusTssError(null);
	}
	
	
	protected override void DoRealLoad(LoadRequest loadRequest)
	{
		int slot = SaveUtils.GetCloudSlotForFileName(loadRequest.fileName);


		// Starting at OK_ASYNC_QUEUED makes the loop body run at least once.
		Sony.NP.ErrorCode error = Sony.NP.ErrorCode.OK_ASYNC_QUEUED;
        IsSaving = true;
		
		// One pass: every answer ends the loop, as a queued request counts as sent.
		while(error == Sony.NP.ErrorCode.OK_ASYNC_QUEUED)
		{
			isSaveRequest = false;
			
			// Without sign-in or a profile, or with restricted content, the load ends as FAILED
			// and no request is made.
			if (!UserManager.GetInstance().isSignedIn || !UserManager.GetInstance().hasProfile || UserManager.GetInstance().isContentRestricted)
			{
				error = Sony.NP.ErrorCode.FAILED;
			}
			else
			{
				error = Sony.NP.TusTss.RequestTusDataForUser(slot, UserManager.GetInstance().userProfile.npID);
				// A queued request is sent: its answer comes as a message.
				if (error == Sony.NP.ErrorCode.OK_ASYNC_QUEUED)
					error = Sony.NP.ErrorCode.OK;
			}
		}

		if (error != Sony.NP.ErrorCode.OK)
		{
			lastErrorSCE = 0;
			loadJobs[0].failed = true;
			LoadJobFinished(loadJobs[0]);
			IsSaving = false;
		}
	}
}
