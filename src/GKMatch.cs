/*
 * Wraps a native match by uuid. Its three events and its reinvite predicate all go through one
 * private delegate object, _Delegate, which is created lazily and installed as the match's
 * Delegate on the first subscription or predicate assignment. Native delegate calls land on that
 * object's overrides. These wrap the arguments in EventArgs and invoke the stored multicast
 * handlers. If other code assigns a different Delegate, events stop arriving until the next add or
 * predicate assignment reinstalls _Delegate. All other members forward to native with the uuid,
 * and their completion handlers use the same _CallbackCache pattern.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

public class GKMatch : NSObject
{
	#region Delegate Conformer
	/// <summary>
	/// Each EventArgs class carries the arguments of one delegate callback as readonly fields.
	/// </summary>
	public class DidFailEventArgs : EventArgs
	{
		public readonly NSError error;
		public DidFailEventArgs(NSError error) { this.error = error; }
	}
	public class DidReceiveEventArgs : EventArgs
	{
		public readonly NSData data;
		public readonly string playerID;
		public DidReceiveEventArgs(NSData data, string playerID) { this.data = data; this.playerID = playerID; }
	}
	public class PlayerDidChangeStateEventArgs : EventArgs
	{
		public readonly string playerID;
		public readonly GKPlayerConnectionState state;
		public PlayerDidChangeStateEventArgs(string playerID, GKPlayerConnectionState state) { this.playerID = playerID; this.state = state; }
	}
	/// <summary>
	/// Null until the first event subscription or shouldReinvitePlayerHandler assignment. Each
	/// wrapper instance holds its own.
	/// </summary>
	GKMatch._GKMatchDelegate _Delegate;
	internal class _GKMatchDelegate : GKMatchDelegate
	{
		internal EventHandler<GKMatch.DidFailEventArgs> _DidFailHandlers;
		internal EventHandler<GKMatch.DidReceiveEventArgs> _DidReceiveHandlers;
		internal EventHandler<GKMatch.PlayerDidChangeStateEventArgs> _PlayerDidChangeStateHandlers;
		/// <summary>
		/// A single function rather than a multicast event, so each assignment replaces the
		/// previous one.
		/// </summary>
		internal Func<GKMatch,string,bool> _ShouldReinvitePlayerHandler;
		public override void DidFail(GKMatch match, NSError error)
		{
			// Each call allocates new EventArgs only when at least one handler is attached.
			if(_DidFailHandlers!=null) _DidFailHandlers(match, new GKMatch.DidFailEventArgs(error));
		}
		public override void DidReceive(GKMatch match, NSData data, string playerID)
		{
			if(_DidReceiveHandlers!=null) _DidReceiveHandlers(match, new GKMatch.DidReceiveEventArgs(data, playerID));
		}
		public override void PlayerDidChangeState(GKMatch match, string playerID, GKPlayerConnectionState state)
		{
			if(_PlayerDidChangeStateHandlers!=null) _PlayerDidChangeStateHandlers(match, new GKMatch.PlayerDidChangeStateEventArgs(playerID, state));
		}
		public override bool ShouldReinvitePlayer(GKMatch match, string playerID)
		{
			if(_ShouldReinvitePlayerHandler!=null) return _ShouldReinvitePlayerHandler(match, playerID);
			// With no predicate set, the answer is false.
			return false;
		}
	}
	#endregion

	#region Constructors
	public GKMatch(_IosBaseClass._NewHelper helper) : base(helper) { }   // Do not change or add any code here
	public GKMatch(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKMatch", uuid); }
	public GKMatch() : base(_IosBaseClass._newHelper)
	{
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKMatch");
		if (uuid != null && uuid.Length > 0) _Init("GKMatch", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	static GKMatch() { GameKitXT._Init(); }
	#endregion

	#region Events
	public event EventHandler<GKMatch.DidFailEventArgs> DidFail
	{
		add
		{
			if(_Delegate==null) _Delegate = new GKMatch._GKMatchDelegate();
			// The Delegate getter asks native for the current delegate on every call. The
			// reassignment therefore runs whenever the returned wrapper is not this same _Delegate
			// object, which restores routing if something else replaced it.
			if(Delegate!=_Delegate) Delegate = _Delegate;
			_Delegate._DidFailHandlers += value;
		}
		remove
		{
			// Removing a handler never uninstalls the delegate, even when no handlers are left.
			// Removing one before any add does nothing.
			if(_Delegate!=null) _Delegate._DidFailHandlers -= value;
		}
	}
	public event EventHandler<GKMatch.DidReceiveEventArgs> DidReceive
	{
		add
		{
			if(_Delegate==null) _Delegate = new GKMatch._GKMatchDelegate();
			if(Delegate!=_Delegate) Delegate = _Delegate;
			_Delegate._DidReceiveHandlers += value;
		}
		remove
		{
			if(_Delegate!=null) _Delegate._DidReceiveHandlers -= value;
		}
	}

	public event EventHandler<GKMatch.PlayerDidChangeStateEventArgs> PlayerDidChangeState
	{
		add
		{
			if(_Delegate==null) _Delegate = new GKMatch._GKMatchDelegate();
			if(Delegate!=_Delegate) Delegate = _Delegate;
			_Delegate._PlayerDidChangeStateHandlers += value;
		}
		remove
		{
			if(_Delegate!=null) _Delegate._PlayerDidChangeStateHandlers -= value;
		}
	}

	#endregion

	#region Properties
	public Func<GKMatch,string,bool> shouldReinvitePlayerHandler
	{ 
		set
		{
			if(_Delegate==null) _Delegate = new GKMatch._GKMatchDelegate();
			if(Delegate!=_Delegate) Delegate = _Delegate;
			_Delegate._ShouldReinvitePlayerHandler = value;
		}
		get
		{
			// Answers null without touching native when no delegate has been created yet.
			if(_Delegate==null) return null;
			return _Delegate._ShouldReinvitePlayerHandler;
		}
	}
	#endregion
	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		return NSObject.UP_NSObject_instancesRespondToSelector("GKMatch", selectorName);
	}

	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }

	#endregion
	
	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_GKMatch_get_delegate")]
	protected extern static string UP_GKMatch_get_delegate(string objUuid);
	[DllImport ("__Internal", EntryPoint="UP_GKMatch_set_delegate")]
	protected extern static void UP_GKMatch_set_delegate(string objUuid, string value);
	public virtual GKMatchDelegate Delegate
	{
		// The native delegate uuid is resolved through _ObjectCache into a GKMatchDelegate
		// wrapper.
		get { string retVal = UP_GKMatch_get_delegate(Uuid); return _ObjectCache._Create(typeof(GKMatchDelegate), retVal) as GKMatchDelegate; }
		// Null is sent as an empty string. Any other delegate is sent as its uuid.
		set { UP_GKMatch_set_delegate(Uuid, value==null?"":value.Uuid); }
	}
	
	[DllImport ("__Internal", EntryPoint="UP_GKMatch_get_expectedPlayerCount")]
	protected extern static uint UP_GKMatch_get_expectedPlayerCount(string objUuid);
	public virtual uint expectedPlayerCount
	{
		get { return UP_GKMatch_get_expectedPlayerCount(Uuid); }
	}
	
	[DllImport ("__Internal", EntryPoint="UP_GKMatch_get_playerIDs")]
	protected extern static string UP_GKMatch_get_playerIDs(string objUuid);
	public virtual object[] playerIDs
	{
		// The native ID list is deserialized on each read. The result is null if it is not an
		// object array.
		get { return _Serializer._Deserialize(UP_GKMatch_get_playerIDs(Uuid)) as object[]; }
	}
	#endregion
	
	#region Methods
	[DllImport ("__Internal", EntryPoint="UP_GKMatch_chooseBestHostPlayerWithCompletionHandler_")]
	protected extern static void UP_GKMatch_chooseBestHostPlayerWithCompletionHandler_(string objUuid, string completionHandler);
	public virtual void ChooseBestHostPlayer(System.Action<string> completionHandler)
	{
		UP_GKMatch_chooseBestHostPlayerWithCompletionHandler_(Uuid, completionHandler==null?"":_CallbackCache._Add(_chooseBestHostPlayerWithCompletionHandler__completionHandler_callback, completionHandler, this));
	}
	private static object _chooseBestHostPlayerWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<string> callback = _callbackGeneric as System.Action<string>;
		// Only a player ID string comes back, with no error argument.
		string playerID = args["playerID"] as string;
		callback(playerID);
		return null;
	}

	[DllImport ("__Internal", EntryPoint="UP_GKMatch_disconnect")]
	protected extern static void UP_GKMatch_disconnect(string objUuid);
	public virtual void Disconnect()
	{
		UP_GKMatch_disconnect(Uuid);
	}

	[DllImport ("__Internal", EntryPoint="UP_GKMatch_rematchWithCompletionHandler_")]
	protected extern static void UP_GKMatch_rematchWithCompletionHandler_(string objUuid, string completionHandler);
	public virtual void Rematch(System.Action<GKMatch,NSError> completionHandler)
	{
		UP_GKMatch_rematchWithCompletionHandler_(Uuid, completionHandler==null?"":_CallbackCache._Add(_rematchWithCompletionHandler__completionHandler_callback, completionHandler, this));
	}
	private static object _rematchWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<GKMatch,NSError> callback = _callbackGeneric as System.Action<GKMatch,NSError>;
		// The returned match is a wrapper resolved from its uuid. Nothing here copies this match's
		// event handlers onto it.
		GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;
		NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
		callback(match,error);
		return null;
	}

	[DllImport ("__Internal", EntryPoint="UP_GKMatch_sendData_toPlayers_withDataMode_error_")]
	protected extern static bool UP_GKMatch_sendData_toPlayers_withDataMode_error_(string objUuid, string data, string playerIDs, int mode, string error);
	public virtual bool SendData(NSData data, object[] playerIDs, GKMatchSendDataMode mode, NSError error)
	{
		// Data and error travel as uuids, or as empty strings when null, the player IDs as one
		// serialized string, and the mode as its int value. The native boolean is returned
		// unchanged.
		return UP_GKMatch_sendData_toPlayers_withDataMode_error_(Uuid, data==null?"":data.Uuid, _Serializer._Serialize(playerIDs), (int)mode, error==null?"":error.Uuid);
	}

	[DllImport ("__Internal", EntryPoint="UP_GKMatch_sendDataToAllPlayers_withDataMode_error_")]
	protected extern static bool UP_GKMatch_sendDataToAllPlayers_withDataMode_error_(string objUuid, string data, int mode, string error);
	public virtual bool SendDataToAllPlayers(NSData data, GKMatchSendDataMode mode, NSError error)
	{
		// Same as SendData, but without a player list.
		return UP_GKMatch_sendDataToAllPlayers_withDataMode_error_(Uuid, data==null?"":data.Uuid, (int)mode, error==null?"":error.Uuid);
	}

	[DllImport ("__Internal", EntryPoint="UP_GKMatch_voiceChatWithName_")]
	protected extern static string UP_GKMatch_voiceChatWithName_(string objUuid, string name);
	public virtual GKVoiceChat VoiceChat(string name)
	{
		// The native voice chat uuid for the given name is resolved through _ObjectCache.
		string retVal = UP_GKMatch_voiceChatWithName_(Uuid, name);
		return _ObjectCache._Create(typeof(GKVoiceChat), retVal) as GKVoiceChat;
	}

	#endregion
	#endregion
}

}
