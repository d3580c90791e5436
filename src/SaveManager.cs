using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base queue of save and load jobs. Subclasses supply the platform work by overriding DoRealSave
/// and DoRealLoad.
/// </summary>
public class SaveManager : MonoBehaviour
{
	public AG_SaveIcon saveIcon;
	bool m_saving;

	public bool IsSaving 
	{
		get { return m_saving;}
		set { m_saving = value; }
	}

	/// <summary>
	/// Jobs run in list order. Only the head job is started, and it stays at the head until
	/// SaveJobFinished or LoadJobFinished removes it.
	/// </summary>
	public List<SaveJob> saveJobs = new List<SaveJob>();
	public List<LoadJob> loadJobs = new List<LoadJob>();
	
	public class SaveJob
	{
		public List<SaveRequest> saveRequests;
		public GameObject        callbackReceiver;
		public string            callbackFunction;
        public bool              failed;

		public SaveJob()
		{
			saveRequests = new List<SaveRequest>();
            failed = false;
		}
	}
	
	public class LoadRequest
	{
		public string fileName;
		public bool   complete;
		public byte[] data;
		
		public LoadRequest()
		{
			complete = false;	
		}
	}
	
	public class LoadJob
	{
		public List<LoadRequest> loadRequests;
		public bool failed;
		
		public GameObject callbackReceiver;
		public string     callbackFunction;

		public LoadJob()
		{
			loadRequests = new List<LoadRequest>();
			failed       = false;
		}
		
		/// <summary>
		/// Returns null when every request is complete.
		/// </summary>
		public LoadRequest GetFirstUnfinishedRequest()
		{
			for(int i = 0; i < loadRequests.Count; i++)
			{
				if(!loadRequests[i].complete)
					return loadRequests[i];
			}
			
			return null;
		}
	}
	
	public class SaveRequest
	{
		public string fileName;
		public byte[] bytes;
	}
	
	
	void Awake()
	{
		// Kept across scene loads so that queued jobs and their state survive.
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
		
	public virtual void Start()
	{
		IsSaving = false;
	}

	public virtual bool IsBusy()
	{
      	return m_saving;
	}

	public virtual void Update()
	{
		// Saves are tried first. The load check calls IsBusy again because starting a save may
		// have set it.
		if(!IsBusy() && saveJobs.Count > 0)
			DoRealSave(saveJobs[0]);
		
		if(!IsBusy() && loadJobs.Count > 0)
			DoRealLoad(loadJobs[0]);
	}
	
	
	protected void SaveJobFinished(SaveJob saveJob)
	{
		saveJobs.Remove(saveJob);
		
		// A null receiver skips the callback. DontRequireReceiver means a missing handler method
		// is not an error.
		if(saveJob.callbackReceiver != null)
			saveJob.callbackReceiver.SendMessage(saveJob.callbackFunction, saveJob, SendMessageOptions.DontRequireReceiver);
	}

	protected void LoadJobFinished(LoadJob loadJob)
	{
		//load job might have been cancelled while in progress, in which case it has already been removed from loadJobs.
		loadJobs.Remove(loadJob);
		
		if(loadJob.callbackReceiver != null)
			loadJob.callbackReceiver.SendMessage(loadJob.callbackFunction, loadJob, SendMessageOptions.DontRequireReceiver);
	}
		
	
	void DoRealSave(SaveJob saveJob)
	{
		// An empty job has nothing to start.
		if (saveJob.saveRequests.Count == 0)
			return;

		DoRealSave(saveJob.saveRequests[0]);
	}

	// virtual so on Vita/PS3 we can eventually try and distinguish save file vs trophy types
	protected virtual void DoRealSave(SaveRequest sr)
	{	
	}
	
	void DoRealLoad(LoadJob loadJob)
	{
		if (loadJob.loadRequests.Count == 0)
			return;

		DoRealLoad(loadJob.GetFirstUnfinishedRequest());
	}

	// virtual so on Vita/PS3 we can eventually try and distinguish save file vs trophy types
	protected virtual void DoRealLoad(LoadRequest loadRequest)
	{
	}
	
	int GetEmptySlot()
	{
		return 0;
	}
	
	
	// return true if the file exists
	static public bool FileExists(string saveSlot, string fileName)
	{	
		return true;
	}	
	
	
	// these just wrap adding onto queues.
			
	public void Save(SaveJob saveJob)
	{
		saveJobs.Add(saveJob);
	}
	
	public void Load(LoadJob loadJob)
	{
		loadJobs.Add(loadJob);
	}
}
