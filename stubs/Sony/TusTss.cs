// Stand-in for the console network platform plugin (Sony.NP): title user storage (per-user data slots and
// variables) and title small storage, kept in memory for the life of the process.
using System.Collections.Generic;
using System.Text;
using Sony.NP.Messages;

namespace Sony.NP
{
	public static class TusTss
	{
		public struct TusVariable
		{
			public int slot;
			public long value;
			public TusVariable(int slot, long value) { this.slot = slot; this.value = value; }
		}

		public struct TusRetrievedVariable
		{
			public bool hasData;
			public long variable;
			public byte[] ownerNpID;
			public byte[] lastChangeAuthorNpID;
			public long lastChangedDate;   // ticks, UTC
		}

		// The code a data request gets for a slot that holds nothing.
		internal const int NoDataSCE = unchecked((int)0x80550848);

		public static event EventHandler OnTusDataSet, OnTusDataRecieved, OnTusVariablesSet, OnTusVariablesModified,
			OnTusVariablesRecieved, OnTssDataRecieved, OnTssNoData, OnTusTssError;

		internal static byte[] tssData;
		internal static int failNextSet;                           // nonzero: the next SetTusData is refused with it
		static Dictionary<string, byte[]> data;                    // "owner/slot"
		static Dictionary<string, TusRetrievedVariable> variables; // "owner/slot"
		static byte[] gotData, gotTss;
		static TusRetrievedVariable[] gotVariables;
		static ResultCode lastError;

		static TusTss() { Reset(); }

		internal static void Reset()
		{
			OnTusDataSet = OnTusDataRecieved = OnTusVariablesSet = OnTusVariablesModified = null;
			OnTusVariablesRecieved = OnTssDataRecieved = OnTssNoData = OnTusTssError = null;
			tssData = gotData = gotTss = null;
			failNextSet = 0;
			data = new Dictionary<string, byte[]>();
			variables = new Dictionary<string, TusRetrievedVariable>();
			gotVariables = new TusRetrievedVariable[0];
			lastError = new ResultCode();
		}

		// Requests finish within the call that makes them, so none is ever in flight.
		public static bool IsTusBusy() { return false; }
		public static bool IsTssBusy() { return false; }
		public static void GetLastError(ref ResultCode rc) { rc = lastError; }
		public static byte[] GetTusData() { return gotData; }
		public static TusRetrievedVariable[] GetTusVariables() { return gotVariables; }
		public static byte[] GetTssData() { return gotTss; }

		public static ErrorCode SetTusData(int slot, byte[] bytes)
		{
			if (!Begin()) return lastError.lastError;
			if (failNextSet != 0)
			{
				lastError = new ResultCode("TusTss", ErrorCode.FAILED, failNextSet);
				failNextSet = 0;
				return End(OnTusTssError, MessageType.TusTssError);
			}
			data[Key(Owner(User.NpID), slot)] = (byte[])bytes.Clone();
			return End(OnTusDataSet, MessageType.TusDataSet);
		}

		public static ErrorCode RequestTusData(int slot) { return RequestTusDataForUser(slot, User.NpID); }

		public static ErrorCode RequestTusDataForUser(int slot, byte[] npID)
		{
			if (!Begin()) return lastError.lastError;
			byte[] found;
			if (!data.TryGetValue(Key(Owner(npID), slot), out found))
			{
				lastError = new ResultCode("TusTss", ErrorCode.FAILED, NoDataSCE);
				return End(OnTusTssError, MessageType.TusTssError);
			}
			gotData = (byte[])found.Clone();
			return End(OnTusDataRecieved, MessageType.TusDataRecieved);
		}

		public static ErrorCode SetTusVariables(TusVariable[] vars) { return Write(Owner(User.NpID), vars, false); }
		public static ErrorCode RequestTusVariables(int[] slots) { return Read(Owner(User.NpID), slots); }

		public static ErrorCode SetTusVariablesForVirtualUser(string onlineID, TusVariable[] vars) { return Write(onlineID, vars, false); }
		public static ErrorCode RequestTusVariablesForVirtualUser(string onlineID, int[] slots) { return Read(onlineID, slots); }
		// Adds each value to the stored one; the new values can then be had from GetTusVariables.
		public static ErrorCode ModifyTusVariablesForVirtualUser(string onlineID, TusVariable[] vars) { return Write(onlineID, vars, true); }

		public static ErrorCode RequestTssData()
		{
			if (!Begin()) return lastError.lastError;
			if (tssData == null)
			{
				PluginMessage.Raise(OnTssNoData, MessageType.TssNoData);
				return ErrorCode.OK;
			}
			gotTss = (byte[])tssData.Clone();
			PluginMessage.Raise(OnTssDataRecieved, MessageType.TssDataRecieved);
			return ErrorCode.OK;
		}

		static ErrorCode Write(string owner, TusVariable[] vars, bool add)
		{
			if (!Begin()) return lastError.lastError;
			var changed = new TusRetrievedVariable[vars.Length];
			for (int i = 0; i < vars.Length; i++)
			{
				TusRetrievedVariable v;
				variables.TryGetValue(Key(owner, vars[i].slot), out v);
				v.variable = add ? v.variable + vars[i].value : vars[i].value;
				v.hasData = true;
				v.ownerNpID = Encoding.UTF8.GetBytes(owner);
				v.lastChangeAuthorNpID = (byte[])User.NpID.Clone();
				v.lastChangedDate = global::System.DateTime.UtcNow.Ticks;
				variables[Key(owner, vars[i].slot)] = changed[i] = v;
			}
			if (!add) return End(OnTusVariablesSet, MessageType.TusVariablesSet);
			gotVariables = changed;
			return End(OnTusVariablesModified, MessageType.TusVariablesModified);
		}

		static ErrorCode Read(string owner, int[] slots)
		{
			if (!Begin()) return lastError.lastError;
			gotVariables = new TusRetrievedVariable[slots.Length];
			for (int i = 0; i < slots.Length; i++)
			{
				TusRetrievedVariable v;
				if (!variables.TryGetValue(Key(owner, slots[i]), out v))
					v = new TusRetrievedVariable { ownerNpID = Encoding.UTF8.GetBytes(owner), lastChangeAuthorNpID = new byte[0] };
				gotVariables[i] = v;
			}
			return End(OnTusVariablesRecieved, MessageType.TusVariablesRecieved);
		}

		// A TUS call needs a signed-in user on the network; it clears the last error.
		static bool Begin()
		{
			if (!User.IsSignedIn || !System.IsConnected) { Fail(); return false; }
			lastError = new ResultCode();
			return true;
		}

		// The request is done: its message goes out at once.
		static ErrorCode End(EventHandler handler, MessageType type)
		{
			PluginMessage.Raise(handler, type);
			return ErrorCode.OK;
		}

		static ErrorCode Fail()
		{
			lastError = new ResultCode("TusTss", ErrorCode.NOT_SIGNED_IN, User.NotSignedInSCE);
			return ErrorCode.NOT_SIGNED_IN;
		}

		static string Owner(byte[] npID) { return Encoding.UTF8.GetString(npID); }
		static string Key(string owner, int slot) { return owner + "/" + slot; }
	}
}
