// Stand-in for the console network platform plugin (Sony.NP): messages, start-up, sign-in, connection, store, trophies.
using System.Text;

namespace Sony.NP.Messages
{
	public enum MessageType
	{
		NPInitialized, SignedIn, SignedOut, SignInError, GotUserProfile, UserProfileError, ConnectionDown,
		TusDataSet, TusDataRecieved, TusVariablesSet, TusVariablesModified, TusVariablesRecieved,
		TssDataRecieved, TssNoData, TusTssError
	}

	public class PluginMessage
	{
		public MessageType type;
		public PluginMessage(MessageType type) { this.type = type; }

		// Delivers a message to a handler list at once.
		internal static void Raise(EventHandler handler, MessageType type)
		{
			if (handler != null) handler(new PluginMessage(type));
		}
	}

	public delegate void EventHandler(PluginMessage msg);
}

namespace Sony.NP
{
	using Messages;

	public enum ErrorCode { OK = 0, FAILED = 1, OK_ASYNC_QUEUED = 2, NOT_SIGNED_IN = 3 }

	public struct ResultCode
	{
		public string className;
		public ErrorCode lastError;
		public int lastErrorSCE;

		internal ResultCode(string className, ErrorCode error, int sce)
		{
			this.className = className; lastError = error; lastErrorSCE = sce;
		}
	}

	public static class Main
	{
		public static event EventHandler OnNPInitialized;

		public static void Initialize()
		{
			PluginMessage.Raise(OnNPInitialized, MessageType.NPInitialized);
		}
	}

	public static class User
	{
		public struct UserProfile
		{
			public byte[] npID;
			public string onlineID;
			public string avatarURL;
			public int age;
			public int contentRestricted;
		}

		internal const int NotSignedInSCE = unchecked((int)0x80550006);

		public static event EventHandler OnSignedIn, OnSignedOut, OnSignInError, OnGotUserProfile, OnUserProfileError;

		internal static UserProfile profile;      // the console's user
		internal static int profileErrorSCE;       // nonzero: profile requests fail with it
		static UserProfile cached;
		static ResultCode signInError, profileError;

		public static bool IsSignedIn { get; private set; }

		public static ErrorCode SignIn()
		{
			if (!System.IsConnected)
			{
				signInError = new ResultCode("User", ErrorCode.FAILED, System.ConnectionDownSCE);
				PluginMessage.Raise(OnSignInError, MessageType.SignInError);
				return ErrorCode.OK;
			}
			signInError = new ResultCode();
			IsSignedIn = true;
			PluginMessage.Raise(OnSignedIn, MessageType.SignedIn);
			return ErrorCode.OK;
		}

		internal static void SignOut()
		{
			IsSignedIn = false;
			PluginMessage.Raise(OnSignedOut, MessageType.SignedOut);
		}

		public static ErrorCode RequestUserProfile()
		{
			if (!IsSignedIn)
			{
				profileError = new ResultCode("User", ErrorCode.NOT_SIGNED_IN, NotSignedInSCE);
				return ErrorCode.NOT_SIGNED_IN;
			}
			if (profileErrorSCE != 0)
			{
				profileError = new ResultCode("User", ErrorCode.FAILED, profileErrorSCE);
				PluginMessage.Raise(OnUserProfileError, MessageType.UserProfileError);
				return ErrorCode.OK;
			}
			profileError = new ResultCode();
			cached = profile;
			PluginMessage.Raise(OnGotUserProfile, MessageType.GotUserProfile);
			return ErrorCode.OK;
		}

		public static UserProfile GetCachedUserProfile() { return cached; }
		public static void GetLastSignInError(out ResultCode rc) { rc = signInError; }
		public static void GetLastUserProfileError(out ResultCode rc) { rc = profileError; }

		internal static byte[] NpID { get { return profile.npID; } }

		static User() { Reset(); }

		internal static void Reset()
		{
			OnSignedIn = OnSignedOut = OnSignInError = OnGotUserProfile = OnUserProfileError = null;
			IsSignedIn = false;
			profileErrorSCE = 0;
			cached = new UserProfile();
			signInError = profileError = new ResultCode();
			PlatformHost.SetUserProfile("Player1", 18, false);
		}
	}

	public static class System
	{
		internal const int ConnectionDownSCE = unchecked((int)0x80550007);

		public static event EventHandler OnConnectionDown;

		static ResultCode lastError;

		public static bool IsConnected { get; private set; }

		public static void GetLastError(out ResultCode rc) { rc = lastError; }

		internal static void Drop()
		{
			IsConnected = false;
			lastError = new ResultCode("System", ErrorCode.FAILED, ConnectionDownSCE);
			PluginMessage.Raise(OnConnectionDown, MessageType.ConnectionDown);
		}

		static System() { Reset(); }

		internal static void Reset()
		{
			OnConnectionDown = null;
			IsConnected = true;
			lastError = new ResultCode();
		}
	}

	public static class Commerce
	{
		internal static string browsed;

		public static bool IsBusy() { return false; }

		// Opens the store at a category ("" is the top level); only a signed-in user can browse.
		public static ErrorCode BrowseCategory(string category)
		{
			if (!User.IsSignedIn) return ErrorCode.NOT_SIGNED_IN;
			browsed = category;
			return ErrorCode.OK;
		}
	}

	public static class Trophies
	{
		public static bool TrophyPackRegistered { get; private set; }

		public static ErrorCode RegisterTrophyPack()
		{
			TrophyPackRegistered = true;
			return ErrorCode.OK;
		}
	}

	// Host controls for the example and tests: the console's user, sign-out, network loss.
	public static class PlatformHost
	{
		// The user's NP ID is the online ID's bytes.
		public static void SetUserProfile(string onlineId, int age, bool contentRestricted)
		{
			User.profile = new User.UserProfile {
				npID = Encoding.UTF8.GetBytes(onlineId), onlineID = onlineId, avatarURL = "",
				age = age, contentRestricted = contentRestricted ? 1 : 0 };
		}

		// A nonzero SCE code makes later profile requests end in OnUserProfileError with it (0x8055000F: patch needed).
		public static void SetProfileError(int sce) { User.profileErrorSCE = sce; }

		public static void SignOut() { User.SignOut(); }

		// Connection-down message, then the user is signed out.
		public static void DropConnection()
		{
			System.Drop();
			if (User.IsSignedIn) User.SignOut();
		}

		// The next TUS data write ends in OnTusTssError with this SCE code instead of being stored.
		public static void FailNextTusSet(int sce) { TusTss.failNextSet = sce; }

		public static void SetTitleStorage(byte[] data) { TusTss.tssData = data; }

		public static string BrowsedCategory { get { return Commerce.browsed; } }
	}
}
