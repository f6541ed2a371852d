/*
 * Controls a native voice chat object identified by its uuid. Start and Stop forward to exported
 * native functions, and active reads the current state back, so no state is kept in C#.
 * Construction allocates a new native object or binds an existing uuid, after the static
 * constructor has run the one-time GameKit type registration.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

/// <summary>
/// Wraps a named voice channel of a real-time match.
/// </summary>
public class GKVoiceChat : NSObject
{
	#region Constructors
	public GKVoiceChat(_IosBaseClass._NewHelper helper) : base(helper) { }
	public GKVoiceChat(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKVoiceChat", uuid); }
	public GKVoiceChat() : base(_IosBaseClass._newHelper)
	{
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKVoiceChat");
		if (uuid != null && uuid.Length > 0) _Init("GKVoiceChat", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	static GKVoiceChat() { GameKitXT._Init(); }
	#endregion

	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		return NSObject.UP_NSObject_instancesRespondToSelector("GKVoiceChat", selectorName);
	}

	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }
	#endregion

	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_GKVoiceChat_get_active")]
	protected extern static bool UP_GKVoiceChat_get_active(string objUuid);
	/// <summary>
	/// Queried from native code on each read rather than tracked from calls to Start and Stop.
	/// </summary>
	public virtual bool active
	{
		get { return UP_GKVoiceChat_get_active(Uuid); }
	}
	#endregion

	#region Methods
	[DllImport ("__Internal", EntryPoint="UP_GKVoiceChat_start")]
	protected extern static void UP_GKVoiceChat_start(string objUuid);
	public virtual void Start()
	{
		UP_GKVoiceChat_start(Uuid);
	}

	[DllImport ("__Internal", EntryPoint="UP_GKVoiceChat_stop")]
	protected extern static void UP_GKVoiceChat_stop(string objUuid);
	/// <summary>
	/// Only this object's uuid is passed, so the call targets this chat alone.
	/// </summary>
	public virtual void Stop()
	{
		UP_GKVoiceChat_stop(Uuid);
	}
	#endregion
	#endregion
}

}
