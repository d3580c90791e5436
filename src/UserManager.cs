using UnityEngine;
using Sony.NP;
using Messages = Sony.NP.Messages;

/// <summary>
/// Holds the sign-in, profile and patch flags, which the Sony NP messages update. CloudSaveManager
/// reads them before loading.
/// </summary>
public class UserManager : MonoBehaviour {
	bool _isSigningIn = false;
	bool _isSignedIn = false;
	bool _hasProfile = false;
	bool _isContentRestricted = false;
	
	User.UserProfile _userProfile;
	
	// Patching data
	bool _isNPInitialized = false;
	bool _isPatchRequired = false;
	
	public bool isSigningIn { get { return _isSigningIn; } }
	public bool isSignedIn { get { return _isSignedIn; } }
	public bool hasProfile { get { return _hasProfile; } }
	public bool isContentRestricted { get { return _isContentRestricted; } }
	
	public bool isPatchRequired { get { return _isPatchRequired; } }
	
	public User.UserProfile userProfile { get { return _userProfile;} }
	
	// Use this for initialization
	void Awake () 
	{
		_isSigningIn = false;
		_isSignedIn = false;
		_isNPInitialized = false;
		_isPatchRequired = false;

		Main.OnNPInitialized += OnNPInitialized;
		User.OnSignedIn += OnSignedIn;
		User.OnSignedOut += OnSignedOut;
		User.OnSignInError += OnSignInError;
		User.OnGotUserProfile += OnUserGotProfile;
		User.OnUserProfileError += OnUserProfileError;
		Sony.NP.System.OnConnectionDown += OnConnectionDown;
		Main.Initialize();

		//Enable debug logging (optional)
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		
		//Activate the Play Games platform
		GooglePlayGames.PlayGamesPlatform.Activate();
		
		// Success marks the player signed in and registers the trophy pack. Failure only logs.
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				_isSignedIn = true;
				
				TrophiesManager.RegisterTrophyPack();
			}
			else
			{
				Debug.Log("Failed to authenticate");
			}
		});

		DontDestroyOnLoad(this.gameObject);
	}
	
	
	void OnUserProfileError(Messages.PluginMessage msg)
	{
		ResultCode rc = new ResultCode();
		User.GetLastUserProfileError(out rc);
		
		// The unchecked cast lets a value above int.MaxValue compare with the int code.
		// OnUserGotProfile clears this flag again.
		if(rc.lastErrorSCE == unchecked((int)0x8055000F) ) // PATCH_NEEDED
		{
			_isPatchRequired = true;
		}
		
		Debug.Log(":-) USER PROFILE ERROR " + rc.lastErrorSCE.ToString("X8"));
	}
	
	
	void  Update() 
	{
		
	}
	
	public void SignIn()
	{
		// Does nothing until OnNPInitialized has set _isNPInitialized.
		if(_isNPInitialized)
		{
			_isSigningIn = true;
			User.SignIn();
		}
	}
	void OnSignInError(Messages.PluginMessage msg)
	{
		_isSigningIn = false;
		_hasProfile = false;

		ResultCode rc = new ResultCode();
		User.GetLastSignInError(out rc);
		Debug.Log("OnSignInError " + rc.className + ": " + rc.lastError + ", sce error 0x" + rc.lastErrorSCE.ToString("X8"));
	}

	void OnSignedOut(Messages.PluginMessage msg)
	{
		Debug.Log(":-) ON SIGNED OUT");

		// State is cleared only while signed in, so a repeated sign-out message changes nothing.
		if(_isSignedIn)
		{
			// fires when the user ps4 signs out, or when the internet goes away
			// hence the check to make sure we want to do this


			_isSignedIn = false;
			_hasProfile = false;
			_isContentRestricted = false;
		}
	}
	
	void OnSignedIn(Messages.PluginMessage msg)
	{
		_isSigningIn = false;

		Debug.Log(":-) SIGNED IN!!");
		
		// moved to after the sign in since on some configs the msg can fire too early
			
		TrophiesManager.RegisterTrophyPack();
			
		if(User.IsSignedIn && Sony.NP.System.IsConnected)
		{
			// The profile is requested only on a change from signed out to signed in. Repeat
			// messages skip the request.
			if (!_isSignedIn)
			{
				_isSignedIn = true;

				// Sign-in is complete but this can get called by net going away
				// in which case we don't want to log back into the store
				GetUserProfile();
			}
		}
		
	}
	

	/// <summary>
	/// Returns an SCE code. When not signed in, it returns the fixed code 0x80550006.
	/// </summary>
	public int GetUserProfile()
	{
		if(isSignedIn)
		{
			ErrorCode ec = User.RequestUserProfile();
			
			Debug.Log(":-) Request User Profile");
			
			if(ec == ErrorCode.OK)
			{
				// ec may not have the underlying error code, check for it in Sony.NP.SystemResultCodes
				ResultCode rc = new ResultCode();
				
				Sony.NP.System.GetLastError( out rc );
				
				// Both paths return rc.lastErrorSCE; this branch only adds a log line.
				if(rc.lastErrorSCE == unchecked((int)0x8055000D) ||
				   rc.lastErrorSCE == unchecked((int)0x8055000E) ||
				   rc.lastErrorSCE == unchecked((int)0x8055000F) ||  // PATCH_NEEDED
				   rc.lastErrorSCE == unchecked((int)0x80550010) )
				{
					Debug.Log(":-) Patch needed detected");
					return rc.lastErrorSCE;
				}

				// return the code passed from Sony
				return rc.lastErrorSCE;
			}
			else
			{
				// Just return the Sony code
				
				ResultCode rc = new ResultCode();
				
				User.GetLastUserProfileError(out rc);
				
				Debug.Log(":-) Request User Profile FAILED " + rc.lastError + " " + rc.lastErrorSCE.ToString("X8"));
				return rc.lastErrorSCE;
			}
		}
		
		return unchecked((int)0x80550006);
	}
	
	void OnSomeEvent(Messages.PluginMessage msg)
	{
		Debug.Log("Event: " + msg.type);
		
	}
	
	void OnUserGotProfile(Messages.PluginMessage msg)
	{
		_userProfile = User.GetCachedUserProfile();
		Debug.Log("Got User Profile");
		
		// Restricted only when flagged and under 12; e.g. a flagged age of 11 is restricted, but
		// 12 is not.
		_isContentRestricted = _userProfile.contentRestricted == 1 && _userProfile.age < 12;
		_hasProfile = true;

		SonyNpMain.SetAvatarURL(_userProfile.avatarURL, 0);

        // A received profile clears any patch flag set by OnUserProfileError.
        _isPatchRequired = false;
	}

	void OnNPInitialized(Messages.PluginMessage msg)
	{
		Debug.Log("Begin sign in");
		
		_isNPInitialized = true;
		SignIn();
	}
	
	void OnConnectionDown(Messages.PluginMessage msg)
	{
		Debug.Log(":-) OnConnectionDown");
		StartCoroutine(ErrorDialog.Instance.displaySignedOutError());
	}
	
	// Singleton 
	public static UserManager GetInstance()
	{
		// Searches the scene on every call and returns null when no UserManager exists.
		return FindObjectOfType(typeof(UserManager)) as UserManager;
	}
}
