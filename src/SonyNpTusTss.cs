/*
 * A menu screen that exercises TUS and TSS calls with fixed slot numbers and values. Each item
 * sends a request whose return code passes through ErrorHandler. Results arrive later as plugin
 * events, which are subscribed in Initialize. Those handlers read the data back from TusTss and
 * write it to OnScreenLog. TUS items are enabled only while the user is signed in and TUS is idle,
 * and the TSS item likewise depends on TSS being idle.
 */
using UnityEngine;
using SonyCrossPlatform;
using Sony.NP.Messages;
using Sony.NP;

public class SonyNpTusTss : IScreen
{
	private MenuLayout menuTusTss;

	// Virtual User
	private string virtualUserOnlineID = "_ERGVirtualUser1";
	
	public SonyNpTusTss()
	{
		Initialize();
	}
	
	#region IScreen
	public MenuLayout GetMenu() 
	{
		return menuTusTss;
	}
	
	public void OnEnter() 
	{
	}
	
	public void OnExit() 
	{
	}
	
	
	/// <summary>
	/// A zero code skips the lookup and is returned as is. A nonzero code makes it fetch the TusTss
	/// last error. When that last error is nonzero, it is logged with its SCE code as eight hex
	/// digits and returned in place of the input. The nonzero default lets the error event call
	/// this with no argument and still force the lookup.
	/// </summary>
	Sony.NP.ErrorCode ErrorHandler(Sony.NP.ErrorCode errorCode = (Sony.NP.ErrorCode)3)
	{
		if(errorCode != 0)
		{
			ResultCode resultCode = new ResultCode();
			Sony.NP.TusTss.GetLastError(ref resultCode);			
			if(resultCode.lastError != 0)
			{
				OnScreenLog.Add("Error: " + resultCode.className + ": " + resultCode.lastError + ", sce error 0x" + resultCode.lastErrorSCE.ToString("X8"));
				return resultCode.lastError;
			}
		}
		
		return errorCode;
	}
	#endregion
	
	#region Menu Scripts
	
	public void Process(MenuStack stack) {
		MenuTusTss(stack);
	}
	
	/// <summary>
	/// The constructor calls this once, and each further call would add every handler again.
	/// Data-set, variables-set and no-TSS-data events share OnSomeEvent, which only logs the
	/// message type.
	/// </summary>
	public void Initialize() {
		menuTusTss = new MenuLayout(this, 550, 34);
		
		Sony.NP.TusTss.OnTusDataSet += new Sony.NP.Messages.EventHandler( OnSomeEvent);
		Sony.NP.TusTss.OnTusDataRecieved += new Sony.NP.Messages.EventHandler( OnGotTusData);
		
		Sony.NP.TusTss.OnTusVariablesSet += new Sony.NP.Messages.EventHandler( OnSomeEvent);
		Sony.NP.TusTss.OnTusVariablesModified += new Sony.NP.Messages.EventHandler( OnModifiedTusVariables);
		Sony.NP.TusTss.OnTusVariablesRecieved += new Sony.NP.Messages.EventHandler( OnGotTusVariables);

		Sony.NP.TusTss.OnTssDataRecieved += new Sony.NP.Messages.EventHandler( OnGotTssData);
		Sony.NP.TusTss.OnTssNoData += new Sony.NP.Messages.EventHandler( OnSomeEvent);
		
		Sony.NP.TusTss.OnTusTssError += new Sony.NP.Messages.EventHandler( OnTusTssError);

	}
	
	public void MenuTusTss(MenuStack menuStack) {
		menuTusTss.Update();
		
		// The busy states are checked separately, so the TSS request stays enabled while a TUS
		// request is pending, and the reverse.
		bool validUserAndNotTusBusy = User.IsSignedIn && !Sony.NP.TusTss.IsTusBusy();
		bool validUserAndNotTssBusy = User.IsSignedIn && !Sony.NP.TusTss.IsTssBusy();		
		
		if(menuTusTss.AddItem("TUS Set Data", validUserAndNotTusBusy))
		{
			// This builds the bytes 3, 2, 1, 0 (data[i] = 3 - i) for slot 1.
			byte[] data = new byte[4];
			for (int i = 0; i != 4; i ++)
			{
				data[i] = (byte) (3-i);
			}
			OnScreenLog.Add(" Data size: " + data.Length);
			string str = string.Empty;
			// Logging stops at 16 bytes or the array length, whichever comes first, so four bytes
			// print as "3, 2, 1, 0, ".
			for (int i = 0; i != 16 && i != data.Length; i ++)
			{
				str += data[i].ToString() + ", ";
			}
			OnScreenLog.Add(" Data: " + str);
			
			ErrorHandler(Sony.NP.TusTss.SetTusData(1, data));
		}
		
		if(menuTusTss.AddItem("TUS Request Data", validUserAndNotTusBusy))
		{
			// The bytes for slot 1 arrive later through OnGotTusData.
			ErrorHandler(Sony.NP.TusTss.RequestTusData(1));
		}

		if(menuTusTss.AddItem("TUS Set Variables", validUserAndNotTusBusy))
		{
			// Slots 1 to 4 get 110 to 440, and the request item below reads the same four slots.
			Sony.NP.TusTss.TusVariable[] variables = new Sony.NP.TusTss.TusVariable[] {
				new Sony.NP.TusTss.TusVariable(1, 110),
				new Sony.NP.TusTss.TusVariable(2, 220),
				new Sony.NP.TusTss.TusVariable(3, 330),
				new Sony.NP.TusTss.TusVariable(4, 440)
			};				
			ErrorHandler(Sony.NP.TusTss.SetTusVariables(variables));
		}
		
		if(menuTusTss.AddItem("TUS Request Variables", validUserAndNotTusBusy))
		{
			int[] variables = {1, 2, 3, 4};
			ErrorHandler(Sony.NP.TusTss.RequestTusVariables(variables));
		}

		if(menuTusTss.AddItem("TUS Set Variables VU", validUserAndNotTusBusy))
		{
			Sony.NP.TusTss.TusVariable[] variables = new Sony.NP.TusTss.TusVariable[] {
				new Sony.NP.TusTss.TusVariable(5, 12345)
			};				
			// All virtual-user items use slot 5: set writes 12345, request reads it back, and
			// modify sends 1. The modify result is logged by OnModifiedTusVariables.
			ErrorHandler(Sony.NP.TusTss.SetTusVariablesForVirtualUser(virtualUserOnlineID, variables));
		}
		
		if(menuTusTss.AddItem("TUS Request Variables VU", validUserAndNotTusBusy))
		{
			int[] variables = {5};
			ErrorHandler(Sony.NP.TusTss.RequestTusVariablesForVirtualUser(virtualUserOnlineID, variables));
		}

		if(menuTusTss.AddItem("TUS Modify Variables VU", validUserAndNotTusBusy))
		{
			Sony.NP.TusTss.TusVariable[] variables = new Sony.NP.TusTss.TusVariable[] {
				new Sony.NP.TusTss.TusVariable(5, 1)
			};				
			ErrorHandler(Sony.NP.TusTss.ModifyTusVariablesForVirtualUser(virtualUserOnlineID, variables));
		}
		
		if(menuTusTss.AddItem("TSS Request Data", validUserAndNotTssBusy))
		{
			ErrorHandler(Sony.NP.TusTss.RequestTssData());
		}


		if(menuTusTss.AddBackIndex("Back", true))
		{
			menuStack.PopMenu();
		}
	}
	#endregion
    
	void OnSomeEvent(PluginMessage msg)
	{
		OnScreenLog.Add("Event: " + msg.type);
	}

	/// <summary>
	/// The message is ignored, and the default argument forces the last-error lookup.
	/// </summary>
	void OnTusTssError(PluginMessage msg)
	{
		ErrorHandler(); // Handles Error
	}

	void OnGotTusData(PluginMessage msg)
	{
		OnScreenLog.Add("Got TUS Data");
		// The payload is read from TusTss, not from msg.
		byte[] data = Sony.NP.TusTss.GetTusData();
		OnScreenLog.Add(" Data size: " + data.Length);
		string str = string.Empty;
		for (int i = 0; i != 16 && i != data.Length; i ++)
		{
			str += data[i].ToString() + ", ";
		}
		OnScreenLog.Add(" Data: " + str);
	}
	
	void OnGotTusVariables(PluginMessage msg)
	{
		OnScreenLog.Add("Got TUS Variables");
		Sony.NP.TusTss.TusRetrievedVariable[] variables = Sony.NP.TusTss.GetTusVariables();
		for (int i = 0; i != variables.Length; i ++)
		{
			// The ID bytes are decoded with the platform default encoding, and lastChangedDate is
			// taken as DateTime ticks in UTC.
			string OwnerNpID = System.Text.Encoding.Default.GetString(variables[i].ownerNpID);
			string LastChangeNpID = System.Text.Encoding.Default.GetString(variables[i].lastChangeAuthorNpID);
			System.DateTime LastChange = new System.DateTime(variables[i].lastChangedDate, System.DateTimeKind.Utc);
			OnScreenLog.Add(" HasData: " + variables[i].hasData);
			OnScreenLog.Add(" Value: " + variables[i].variable);
			OnScreenLog.Add(" OwnerNpID: " + OwnerNpID);
			OnScreenLog.Add(" lastChangeNpID: " + LastChangeNpID);
			OnScreenLog.Add(" lastChangeTime: " + LastChange.ToLongDateString() + " - " + LastChange.ToLongTimeString());
		}
	}
	
	void OnModifiedTusVariables(PluginMessage msg)
	{
		OnScreenLog.Add("Modified TUS Variables");
		// This logs the same fields as OnGotTusVariables, using the same GetTusVariables call.
		Sony.NP.TusTss.TusRetrievedVariable[] variables = Sony.NP.TusTss.GetTusVariables();
		for (int i = 0; i != variables.Length; i ++)
		{
			string OwnerNpID = System.Text.Encoding.Default.GetString(variables[i].ownerNpID);
			string LastChangeNpID = System.Text.Encoding.Default.GetString(variables[i].lastChangeAuthorNpID);
			System.DateTime LastChange = new System.DateTime(variables[i].lastChangedDate, System.DateTimeKind.Utc);
			OnScreenLog.Add(" HasData: " + variables[i].hasData);
			OnScreenLog.Add(" Value: " + variables[i].variable);
			OnScreenLog.Add(" OwnerNpID: " + OwnerNpID);
			OnScreenLog.Add(" lastChangeNpID: " + LastChangeNpID);
			OnScreenLog.Add(" lastChangeTime: " + LastChange.ToLongDateString() + " - " + LastChange.ToLongTimeString());
		}
	}

	void OnGotTssData(PluginMessage msg)
	{
		OnScreenLog.Add("Got TSS Data");
		byte[] data = Sony.NP.TusTss.GetTssData();
		OnScreenLog.Add(" Data size: " + data.Length);
		string str = string.Empty;
		// The same 16-byte cap applies as in the TUS data log.
		for (int i = 0; i != 16 && i != data.Length; i ++)
		{
			str += data[i].ToString() + ", ";
		}
		OnScreenLog.Add(" Data: " + str);
	}
}
