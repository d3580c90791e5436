/*
 * Drives one save slot in the save/load panel. It reads the slot's local files to show a date, a
 * description and a screenshot, and on confirmation it either writes the current game into the
 * slot or loads the game from it. Saves go through CreateSaveJob to the local or cloud save
 * manager. Loads use a LoadJob whose named callback fills m_saveData and m_flagData. Each slot
 * file holds two length-prefixed strings, save data XML then flag XML, beside an "Img" image file
 * and a shared "GlobalFlag" file. The uilock counter blocks panel input while any step is pending,
 * and before any action OnClickContinue pushes the slot's info, flags and file name into
 * ScenarioCtrl's static fields.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ViNoToolkit;

// Save and loading events for each slot on each page
public class ContinueEvent : MonoBehaviour
{	
    /// <summary>
    /// Panel holding the SaveLoadPopup that doOnClickContinue activates and opens for this slot.
    /// </summary>
    public GameObject m_popupPanel;
	public string m_GOName;

	/// <summary>
	/// One-based slot number. The panel stores this slot at index m_slotId - 1, and DoSave writes
	/// the number as text into the screenshot path. -1 means it is unset.
	/// </summary>
	public int m_slotId = -1;
	/// <summary>
	/// Base file name. The slot's data file uses it as it is, and its screenshot file uses it plus
	/// "Img".
	/// </summary>
	public string fileName;

	public ViNoTextEventListener dateTextEvtLis;
	public ViNoTextEventListener descriptionTextEvtLis;
	public ViNoSaveInfo m_info;
	public ViNoSaveData m_saveData;
	public ViNoToolkit.FlagTableData m_flagData;
    public GameObject m_screenShot;
    /// <summary>
    /// Set by TryLoadXML from whether the slot's file exists. In load mode the panel opens the
    /// popup only when this is true.
    /// </summary>
    public bool m_FileExists;
    /// <summary>
    /// Cleared while TryLoadXML runs. SaveLoad, Sync and the panel's refresh skip this slot while
    /// it is false.
    /// </summary>
    public bool tryLoadFinished = true;
    /// <summary>
    /// Chooses cloud or local saving in OnClickContinue. TryLoadXML skips its local read when this
    /// is set.
    /// </summary>
    public bool useCloud;

    /// <summary>
    /// Handle of the running PerformLoad. While it is non-null, SaveLoad and Sync start nothing
    /// new, and PerformLoad clears it when it ends.
    /// </summary>
    private Coroutine loadingCoroutine;
    private int m_uilock;
    /// <summary>
    /// Count of pending operations. Any positive value kills input through PanelManager, and
    /// returning to 0 restores input. A negative value is logged and reset to 0 without changing
    /// input. Each operation below raises it when it starts and lowers it in its finish callback or
    /// in its no-scenario or failure branch.
    /// </summary>
    protected int uilock
    {
        get { return m_uilock;}
        set
        {
            m_uilock = value;
            if (m_uilock == 0)
                PanelManager.Instance.restoreInput();
            else if (m_uilock > 0)
            {
                PanelManager.Instance.killInput();
            }
            else
            {
                Debug.LogError(":-) NEGATIVE UI LOCK!!!");
                m_uilock = 0;
            }
        }
    }
	
    /// <summary>
    /// Pushes the two strings only when both text listeners are assigned; otherwise it does
    /// nothing.
    /// </summary>
    private void UpdateText(string dateStr, string desc){

		ViNoSaveInfo saveInfo = ScenarioCtrl.saveInfo;

		if (dateTextEvtLis != null && descriptionTextEvtLis != null){
			dateTextEvtLis.OnUpdateText(dateStr);
			descriptionTextEvtLis.OnUpdateText(desc);
		}
	}

	/// <summary>
	/// Callback named by TryLoadXML's load job. Request 0 holds the slot data file and request 1
	/// holds the "Img" screenshot.
	/// </summary>
	private void SlotDataLoadFinished (SaveManager.LoadJob loadJob)
	{
		if (!loadJob.failed)	// first loadRequest is for text, second is for .png, so we check the first loadRequest to determine whether or not load succeeded.
		{
			if(loadJob.loadRequests[0].data != null)
			{
                // Reads the two strings in the order CreateSaveJob writes them: save data XML
                // first, then flag XML.
                System.IO.BinaryReader saveDataReader = new System.IO.BinaryReader(new System.IO.MemoryStream(loadJob.loadRequests[0].data));
                string dataXmlStr = saveDataReader.ReadString();
                string flagXmlStr = saveDataReader.ReadString();
                saveDataReader.Close();
                
                m_saveData = ViNoGameSaveLoad.DeserializeObject<ViNoSaveData>(dataXmlStr) as ViNoSaveData;
                m_flagData = ViNoGameSaveLoad.DeserializeObject<ViNoToolkit.FlagTableData>(flagXmlStr) as ViNoToolkit.FlagTableData;
			}
            else
            {
                m_saveData = null;
            }
		}
		else
		{
			m_saveData = null;
		}

		// The slot counts as filled only when the save data deserialized. Otherwise it shows the
		// localized no-data text and the empty image.
		if(m_saveData != null)
		{
			UpdateInfo();
			UpdateText(m_info.m_Date, m_info.m_ScenarioDescription);
			
            // Image problems are only logged. The texture is still built from whatever bytes came
            // back.
            if(!loadJob.loadRequests[1].complete)
            {
                Debug.LogError("failed to load image");
            }
            if(loadJob.loadRequests[1].data == null)
            {
                Debug.LogError("null data in image");
            }
			byte[] imgData = loadJob.loadRequests[1].data;
			// The 256x144 size is only the starting size, because LoadImage resizes the texture to
			// match the decoded image.
			Texture2D tex = new Texture2D(256, 144, TextureFormat.RGB24, false);
			tex.filterMode = FilterMode.Bilinear;
			
			tex.LoadImage(imgData);
			
			m_screenShot.GetComponent<Renderer>().materials[0].mainTexture = tex;
		}
		else
		{
			UpdateText(string.Empty, Singleton<Localisation>.Instance.GetLoc("{FE:UI:NoData}"));
			if (m_screenShot != null)
                m_screenShot.GetComponent<Renderer>().materials[0].mainTexture = Resources.Load<Texture2D>("UI/Empty");
		}
	}
	
	/// <summary>
	/// Refreshes the slot display, starting from the empty image. With no save file it shows the
	/// no-data text. With a file it blanks the text and, for local slots, asks for the data and
	/// image files asynchronously, and SlotDataLoadFinished fills the display in later.
	/// </summary>
	public void TryLoadXML()
	{
        tryLoadFinished = false;
        m_screenShot.GetComponent<Renderer>().materials[0].mainTexture = Resources.Load<Texture2D>("UI/Empty");
        
		if(m_info == null)
		{
			// Created on first use because UpdateInfo copies into it when a load completes.
			m_info = ScriptableObject.CreateInstance<ViNoSaveInfo> ();
		}
        m_FileExists = ExternalAccessor.IsSaveDataFileExists(fileName);
        if (m_FileExists)
        {
            UpdateText(string.Empty, string.Empty);
            if (!useCloud)
            {
                SaveManager.LoadJob loadJob = new SaveManager.LoadJob();
                loadJob.callbackReceiver = this.gameObject;
                loadJob.callbackFunction = "SlotDataLoadFinished";
                
                SaveManager.LoadRequest loadReq1 = new SaveManager.LoadRequest();
                loadReq1.fileName = fileName;
                loadJob.loadRequests.Add(loadReq1);
                
                SaveManager.LoadRequest loadReq2 = new SaveManager.LoadRequest();
                // This second request becomes index 1, which SlotDataLoadFinished reads as the
                // image.
                loadReq2.fileName = fileName + "Img";
                loadJob.loadRequests.Add(loadReq2);
                
                LocalSaveLoadManager.GetInstance().Load(loadJob);
            }
        }
        else
        {
            UpdateText(string.Empty, Singleton<Localisation>.Instance.GetLoc("{FE:UI:NoData}"));
			if (m_screenShot != null)
                m_screenShot.GetComponent<Renderer>().materials[0].mainTexture = Resources.Load<Texture2D>("UI/Empty");
        }
        
        tryLoadFinished = true;
    }
    
	/// <summary>
	/// Copies the ten resume and display fields from m_saveData into m_info. It does nothing when
	/// no save data is loaded.
	/// </summary>
	private void UpdateInfo() {
		if (m_saveData != null) {
			m_info.m_BgmName = m_saveData.m_BgmName;
			m_info.m_CurrentScenarioName = m_saveData.m_CurrentScenarioName;
			m_info.m_LoadedLevelIndex = m_saveData.m_LoadedLevelIndex;
			m_info.m_LoadedLevelName = m_saveData.m_LoadedLevelName;
			m_info.m_ScriptName = m_saveData.m_ScriptName;
			m_info.m_NodeName = m_saveData.m_NodeName;
			m_info.m_SceneXmlData = m_saveData.m_SceneXmlData;			
			m_info.m_Date = m_saveData.m_Date;
			m_info.m_screenshotPath = m_saveData.m_screenshotPath;
			m_info.m_ScenarioDescription = m_saveData.m_ScenarioDescription;
		}
	}

    /// <summary>
    /// Start time of a 10-second watchdog: IsWatchDogTimerExpired turns true once more than 10
    /// seconds of Time.time have passed since InitializeWatchDogTimer.
    /// </summary>
    private float m_watchDogTimer;
    private void InitializeWatchDogTimer()
    {
        m_watchDogTimer = Time.time;
    }
    private bool IsWatchDogTimerExpired()
    {
        return (Time.time - m_watchDogTimer) > 10.0f;
    }

    /// <summary>
    /// Builds the same data, flag and merged global-flag strings as DoSave and sends them to the
    /// cloud manager without an image, with CloudSaveFinished as the callback. It then starts
    /// DoSave so the slot is also written locally. Both raise uilock, so the popup closes only
    /// after both callbacks have brought it back to zero.
    /// </summary>
    private IEnumerator DoCloudSave()
    {
        uilock++;
        Debug.Log(":-) DoCloudSave");
        ScenarioNode scenario = ScenarioNode.Instance;
        if(scenario != null)
        {
            Debug.Log(":-) SAVE - SaveData : " + fileName);
            ViNoToolkit.ViNo.Save(m_info);
            
            string xmlStr =  ViNoGameSaveLoad.SerializeObject<ViNoSaveData>(
                new ViNoSaveData{
                    m_BgmName = m_info.m_BgmName,
                    m_CurrentScenarioName = m_info.m_CurrentScenarioName,
                    m_LoadedLevelIndex = m_info.m_LoadedLevelIndex,
                    m_ScriptName = m_info.m_ScriptName,
                    m_LoadedLevelName = m_info.m_LoadedLevelName,
                    m_NodeName = m_info.m_NodeName,
                    m_SceneXmlData = m_info.m_SceneXmlData,
                    m_Date = m_info.m_Date,
                    m_screenshotPath = m_info.m_screenshotPath,
                    m_ScenarioDescription = m_info.m_ScenarioDescription
                }
            );

            string flagXml = ViNoToolkit.ViNo.CreateFlagTable(scenario.flagTable);
            
            byte[] screenshotBytes = SaveLoadPopup.s_screenshotTexture.EncodeToPNG();
            
            // Merges this save's flags into the global flag store first, so the GlobalFlag file
            // sent with the job includes them.
            GlobalFlagsManager.MergeIntoGlobalData(ViNoGameSaveLoad.DeserializeObject<ViNoToolkit.FlagTableData>(flagXml) as ViNoToolkit.FlagTableData);
            string globalFlagXmlStr =  ViNoGameSaveLoad.SerializeObject<ViNoToolkit.FlagTableData>(
                GlobalFlagsManager.globalFlagsData
            );
            
            SaveManager.SaveJob saveJob = CreateSaveJob(xmlStr, flagXml, globalFlagXmlStr, null, fileName, this.gameObject, "CloudSaveFinished");

            CloudSaveManager.GetInstance().Save(saveJob);
        }
        else
            uilock--;

        // Runs whether or not a scenario exists.
        StartCoroutine(DoSave());
        
        yield return null;
    }

    /// <summary>
    /// Raises uilock, then waits frame by frame until the local manager is neither saving nor
    /// holding queued jobs. It then serializes the info and flags, merges the global flags, and
    /// queues the data, screenshot and GlobalFlag files, with LocalSaveFinished as the callback.
    /// Without a scenario it lowers uilock itself and saves nothing.
    /// </summary>
    private IEnumerator DoSave()
    {        
        uilock++;
        
        m_info.m_screenshotPath = m_slotId.ToString();
        
        while (LocalSaveLoadManager.GetInstance().IsSaving || LocalSaveLoadManager.GetInstance().saveJobs.Count > 0)
        {
            yield return null;
        }

		ScenarioNode scenario = ScenarioNode.Instance;
		if(scenario != null)
        {
			Debug.Log(":-) SAVE - SaveData : " + fileName);
			ViNoToolkit.ViNo.Save(m_info);
            
            // Also kept as the slot's data, so saving here again asks to overwrite.
            string xmlStr =  ViNoGameSaveLoad.SerializeObject<ViNoSaveData>(
                m_saveData = new ViNoSaveData{
                    m_BgmName = m_info.m_BgmName,
                    m_CurrentScenarioName = m_info.m_CurrentScenarioName,
                    m_LoadedLevelIndex = m_info.m_LoadedLevelIndex,
                    m_ScriptName = m_info.m_ScriptName,
                    m_LoadedLevelName = m_info.m_LoadedLevelName,
                    m_NodeName = m_info.m_NodeName,
                    m_SceneXmlData = m_info.m_SceneXmlData,
                    m_Date = m_info.m_Date,
                    m_screenshotPath = m_info.m_screenshotPath,
                    m_ScenarioDescription = m_info.m_ScenarioDescription
                }
            );

            string flagXml = ViNoToolkit.ViNo.CreateFlagTable(scenario.flagTable);
            
            // The screenshot the panel captured when it opened in save mode.
            byte[] screenshotBytes = SaveLoadPopup.s_screenshotTexture.EncodeToPNG();
            
            GlobalFlagsManager.MergeIntoGlobalData(ViNoGameSaveLoad.DeserializeObject<ViNoToolkit.FlagTableData>(flagXml) as ViNoToolkit.FlagTableData);
            string globalFlagXmlStr =  ViNoGameSaveLoad.SerializeObject<ViNoToolkit.FlagTableData>(
                GlobalFlagsManager.globalFlagsData
            );
            
            SaveManager.SaveJob saveJob = CreateSaveJob(xmlStr, flagXml, globalFlagXmlStr, screenshotBytes, fileName, this.gameObject, "LocalSaveFinished");

            LocalSaveLoadManager.GetInstance().Save(saveJob);
        }
        else
            uilock--;
    }
	
    /// <summary>
    /// Called by the panel when Return or joystick confirm is pressed on this slot.
    /// </summary>
    public void doOnClickContinue(){
        SaveLoadPopup popup = m_popupPanel.GetComponent<SaveLoadPopup>();
        popup.gameObject.SetActive(true);
        popup.Open(this);
    }
    
	/// <summary>
	/// Coroutine for the slot's action. In load mode it continues only from data with a non-empty
	/// scenario name. In save mode it asks for overwrite confirmation when the slot already holds
	/// data. Both modes require tryLoadFinished and no running load.
	/// </summary>
	public IEnumerator SaveLoad ()
    {
        if(!SystemUIEvent.saveMode && loadingCoroutine == null && m_saveData != null && m_saveData.m_CurrentScenarioName != string.Empty && tryLoadFinished){
			OnClickContinue();
        }else if (SystemUIEvent.saveMode && loadingCoroutine == null && tryLoadFinished)
        {
            if (m_saveData != null)
            {
				ErrorDialog d = ErrorDialog.Instance;
				d.displayOkCancelDialog(Singleton<Localisation>.Instance.GetLoc("{FE:Dialog:Overwrite}"));
				// Polls once per frame until the dialog reports a result. A cancel leaves the slot
				// unchanged.
				while(!d.resultIsValid)
					yield return null;
				if(d.dialogResult == true)
				{
					OnClickContinue();
				}
            }
            else
                OnClickContinue();
        }
    }
    
    /// <summary>
    /// Callback of DoSave's job. On success it shows the new date, the description and the captured
    /// screenshot. In either case it lowers uilock, and it closes the popup only once no other save
    /// is pending.
    /// </summary>
    public void LocalSaveFinished(SaveManager.SaveJob saveJob)
    {
        Debug.Log(":-) LocalSaveFinished");
        bool success = !saveJob.failed;
       if (success)
        {
            Debug.Log(":-) Success");
            UpdateText (m_info.m_Date, m_info.m_ScenarioDescription);
            m_screenShot.GetComponent<Renderer>().materials[0].mainTexture = SaveLoadPopup.s_screenshotTexture;
            uilock--;
        }
        else
        {
            Debug.Log(":-) LocalSaveFinished Failed");
            uilock--;
            //error!
        }
        if(uilock == 0)
            ViNoEventManager.Instance.TriggerEvent("CloseSaveLoadPopupPanel");
    }

    /// <summary>
    /// Callback of the local write that CloudLoadFinished queues. On success m_saveData already
    /// holds the downloaded data, so it is copied into m_info and shown with the cloud slot icon.
    /// On failure the slot is cleared to empty. The popup is closed without checking uilock.
    /// </summary>
    public void LocalSaveFromCloudFinished(SaveManager.SaveJob saveJob)
    {
        Debug.Log(":-) LocalSaveFromCloudFinished");
       if (!saveJob.failed)
        {
            Debug.Log(":-) Success");
            UpdateInfo();
            UpdateText (m_info.m_Date, m_info.m_ScenarioDescription);
            m_screenShot.GetComponent<Renderer>().materials[0].mainTexture = Resources.Load("UI/CloudSaveSlotIcon") as Texture2D;
        }
        else
        {
            m_saveData = null;
            m_flagData = null;
            m_screenShot.GetComponent<Renderer>().materials[0].mainTexture = Resources.Load<Texture2D>("UI/Empty");
			Debug.Log(":-) LocalSaveFromCloudFinished Failed");

            //error!
        }
        ViNoEventManager.Instance.TriggerEvent("CloseSaveLoadPopupPanel");
        uilock--;
    }

    /// <summary>
    /// Callback of DoCloudSave's job. A failure shows the cloud manager's last error code in a
    /// dialog.
    /// </summary>
    public void CloudSaveFinished(SaveManager.SaveJob saveJob)
    {
        Debug.Log(":-) CloudSaveFinished " + !saveJob.failed);
       if (saveJob.failed)
        {
            StartCoroutine(ErrorDialog.Instance.displayErrorMsg(CloudSaveManager.GetInstance().LastErrorSCE));
        }
        uilock--;
        if(uilock == 0)
            ViNoEventManager.Instance.TriggerEvent("CloseSaveLoadPopupPanel");
    }
    
    /// <summary>
    /// Cloud counterpart of SaveLoad. In load mode it downloads the slot, first asking for
    /// confirmation when the slot already holds data. In save mode it saves with no confirmation.
    /// </summary>
    public IEnumerator Sync ()
    {
        Debug.Log(":-) SYNCCCCCCCCCCC");
        if (!SystemUIEvent.saveMode && loadingCoroutine == null && tryLoadFinished){            
            if (m_saveData != null)
            {
                ErrorDialog d2 = ErrorDialog.Instance;
                d2.displayOkCancelDialog(Singleton<Localisation>.Instance.GetLoc("{FE:Dialog:Overwrite}"));
                while(!d2.resultIsValid)
                yield return null;
                if(d2.dialogResult == true)
                {
                    DownloadFromCloud();
                }
            }
            else
                DownloadFromCloud();
        }else if (SystemUIEvent.saveMode && loadingCoroutine == null && tryLoadFinished)
        {
            OnClickContinue();
        }
    }

    /// <summary>
    /// Callback of DownloadFromCloud. Request 0 holds the slot file and request 1 holds the cloud
    /// GlobalFlag file. The downloaded global flags are merged into the local store, and the slot
    /// is rewritten locally with the cloud icon as its image. uilock stays raised until
    /// LocalSaveFromCloudFinished.
    /// </summary>
    private void CloudLoadFinished(SaveManager.LoadJob loadJob)
    {
        Debug.Log(":-) CloudLoadFinished");
		if (!loadJob.failed)	// first loadRequest is for text, second is for .png, so we check the first loadRequest to determine whether or not load succeeded.
		{
            string dataXmlStr;
            string flagXmlStr;
            string globalXmlStr;
            
			if(loadJob.loadRequests[0].data != null)
			{
                System.IO.BinaryReader saveDataReader = new System.IO.BinaryReader(new System.IO.MemoryStream(loadJob.loadRequests[0].data));
                dataXmlStr = saveDataReader.ReadString();
                flagXmlStr = saveDataReader.ReadString();
                saveDataReader.Close();
                
                m_saveData = ViNoGameSaveLoad.DeserializeObject<ViNoSaveData>(dataXmlStr) as ViNoSaveData;
                m_flagData = ViNoGameSaveLoad.DeserializeObject<ViNoToolkit.FlagTableData>(flagXmlStr) as ViNoToolkit.FlagTableData;
                
                // Reads request 1 as a single length-prefixed string, matching the GlobalFlag file
                // that CreateSaveJob writes.
                System.IO.BinaryReader globalSaveReader = new System.IO.BinaryReader(new System.IO.MemoryStream(loadJob.loadRequests[1].data));
                globalXmlStr = globalSaveReader.ReadString();
                FlagTableData globalData = ViNoGameSaveLoad.DeserializeObject<ViNoToolkit.FlagTableData>(globalXmlStr) as ViNoToolkit.FlagTableData;
                
                GlobalFlagsManager.MergeIntoGlobalData(globalData);
                // Re-serializes the merged store so the local GlobalFlag file holds both the local
                // and the downloaded flags.
                globalXmlStr = ViNoGameSaveLoad.SerializeObject<ViNoToolkit.FlagTableData>(GlobalFlagsManager.globalFlagsData);
                
                Texture2D tm = Resources.Load("UI/CloudSaveSlotIcon") as Texture2D;        
                //Attach another save
                byte[] screenshotBytes = tm.EncodeToPNG();
                
                SaveManager.SaveJob saveJob = CreateSaveJob(dataXmlStr, flagXmlStr, globalXmlStr, screenshotBytes, fileName, this.gameObject, "LocalSaveFromCloudFinished");

                LocalSaveLoadManager.GetInstance().Save(saveJob);
            }
            else
            {
                uilock--;
                m_saveData = null;
            }
		}
		else
		{
            uint sce = CloudSaveManager.GetInstance().LastErrorSCE;
            // The three listed result codes show the localized cloud no-data message. Any other
            // nonzero code goes to the error dialog, and 0 shows nothing.
            if(sce == 0x8055082BU || sce == 0x80550848U || sce == 0x8055084AU)
            {
                StartCoroutine(ErrorDialog.Instance.displayMsg(Singleton<Localisation>.Instance.GetLoc("{FE:Cloud:NoData}")));
            }else if(sce != 0)
            {
                StartCoroutine(ErrorDialog.Instance.displayErrorMsg(sce));
            }

            Debug.Log("CLOUD LOAD FAILED " + sce.ToString("X8"));

            //cloud sync failed
            m_saveData = null;
            uilock--;
		}
    }

    /// <summary>
    /// Raises uilock and asks the cloud manager for the slot file and then the shared GlobalFlag
    /// file, the order CloudLoadFinished indexes by.
    /// </summary>
    private void DownloadFromCloud()
    {
        uilock++;
        SaveManager.LoadJob loadJob = new SaveManager.LoadJob();
        loadJob.callbackReceiver = this.gameObject;
        loadJob.callbackFunction = "CloudLoadFinished";
        
        SaveManager.LoadRequest loadReq1 = new SaveManager.LoadRequest();

        loadReq1.fileName = fileName;
        loadJob.loadRequests.Add(loadReq1);

        SaveManager.LoadRequest loadReq2 = new SaveManager.LoadRequest();
        loadReq2.fileName = "GlobalFlag";
        loadJob.loadRequests.Add(loadReq2);
        
        CloudSaveManager.GetInstance().Load(loadJob);
    }
    
    /// <summary>
    /// Stops the title music and hands the slot's info, flags and file name to ScenarioCtrl. It
    /// then saves in save mode, to the cloud or locally depending on useCloud, or starts
    /// PerformLoad in load mode.
    /// </summary>
    private void OnClickContinue()
    {
        Singleton<TitleMusicPlayer>.Instance.Stop();
		ScenarioCtrl.saveInfo = m_info;
        ScenarioCtrl.flagData = m_flagData;
        ScenarioCtrl.fileName = fileName;

        if (SystemUIEvent.saveMode)
        {
            if(useCloud)
            {
                StartCoroutine(DoCloudSave());
            }
            else
            {
                StartCoroutine(DoSave());
            }
        }
        else
        {
            LocalSaveLoadManager manager = LocalSaveLoadManager.GetInstance();
            // The coroutine belongs to the manager's object, so deactivating this slot's
            // GameObject as the panels close does not stop it.
            loadingCoroutine = manager.StartCoroutine(PerformLoad());
        }
    }

    /// <summary>
    /// Shows the loading prefab and waits a frame, then calls ScenarioCtrl.DoContinue with the
    /// values OnClickContinue set. After another frame it removes the prefab, closes the popup and
    /// panels, lowers uilock and clears loadingCoroutine.
    /// </summary>
    private IEnumerator PerformLoad()
    {
        uilock++;
        // do load
        ViNoEventManager em = ViNoEventManager.Instance;

        // show blank and loading screen, hide system ui.
        UnityEngine.Object loadingPrefabResource = Resources.Load("LoadingPrefab");
        GameObject loadingPrefab = Instantiate(loadingPrefabResource) as GameObject;
        
        // One frame lets the loading screen appear before the continue work starts.
        yield return null;
        // call do continue on script ctrl
        ScenarioCtrl.Instance.DoContinue();
        yield return null;
        
        // destroy loading screens
        Destroy(loadingPrefab);
        loadingPrefab = null;


        // on finish event, close loadpanel, close saveloadpanel, close saveload popup
        em.TriggerEvent("CloseSaveLoadPopupPanel");
        em.TriggerEvent("CloseSaveLoadPanel");
        em.TriggerEvent("CloseSaveLoadPanel");
        uilock--;
        loadingCoroutine = null;
    }
    
    /// <summary>
    /// Request order is the slot file with dataStr then flagStr as length-prefixed strings, then an
    /// image file named fileName + "Img" only when imageBytes is not null, then a "GlobalFlag" file
    /// with globalStr. Index 0 is therefore always the slot file. The streams start with 4096*15 =
    /// 61440 and 4096*11 + 2048 = 47104 bytes of capacity.
    /// </summary>
    private SaveManager.SaveJob CreateSaveJob(string dataStr, string flagStr, string globalStr, byte[] imageBytes, string fileName, GameObject callbackReceiver, string callbackFunction)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream(4096 * 15);
        System.IO.BinaryWriter saveDataWriter = new System.IO.BinaryWriter(stream);
        
        saveDataWriter.Write(dataStr);
        saveDataWriter.Write(flagStr);
        
        saveDataWriter.Close();

		Debug.Log("Saving Game...  / " + fileName + " " + dataStr);        

        SaveManager.SaveRequest saveReq1 = new SaveManager.SaveRequest();
        saveReq1.fileName = fileName;
        saveReq1.bytes = stream.GetBuffer();
        
        SaveManager.SaveJob saveJob = new SaveManager.SaveJob();
        saveJob.saveRequests.Add(saveReq1);
        
        if(imageBytes != null)
        {
            SaveManager.SaveRequest saveReq2 = new SaveManager.SaveRequest();
            saveReq2.fileName = fileName + "Img";
            saveReq2.bytes = imageBytes;
            saveJob.saveRequests.Add(saveReq2);
        }
        
        saveJob.callbackReceiver = callbackReceiver;
        saveJob.callbackFunction = callbackFunction;
        
        stream = new System.IO.MemoryStream(4096 * 11 + 4096 / 2); // Create isolated stream
        saveDataWriter = new System.IO.BinaryWriter(stream);
        
        saveDataWriter.Write(globalStr);
        
        saveDataWriter.Close();
        
        SaveManager.SaveRequest saveReq3 = new SaveManager.SaveRequest();
        saveReq3.fileName = "GlobalFlag";
        saveReq3.bytes = stream.GetBuffer();
        
        saveJob.saveRequests.Add(saveReq3);
        
        return saveJob;
    }
}
