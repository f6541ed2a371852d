/*
 * Wraps a native match request whose two player counts live only on the native side. Each getter
 * and setter forwards Uuid, and the value where there is one, to an exported function, so nothing
 * is cached in C#. Construction follows the shared pattern of allocating a native object or
 * binding an existing uuid, after the static constructor has run the GameKit set-up.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

/// <summary>
/// Wraps the parameters of a match to find: how many players it takes.
/// </summary>
public class GKMatchRequest : NSObject
{
	#region Constructors
	public GKMatchRequest(_IosBaseClass._NewHelper helper) : base(helper) { }
	public GKMatchRequest(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKMatchRequest", uuid); }
	public GKMatchRequest() : base(_IosBaseClass._newHelper)
	{
		// alloc_init returns the new object's uuid; only a non-empty value is bound with _Init.
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKMatchRequest");
		if (uuid != null && uuid.Length > 0) _Init("GKMatchRequest", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	static GKMatchRequest() { GameKitXT._Init(); }
	#endregion

	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		return NSObject.UP_NSObject_instancesRespondToSelector("GKMatchRequest", selectorName);
	}

	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }
	#endregion

	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_GKMatchRequest_get_minPlayers")]
	protected extern static uint UP_GKMatchRequest_get_minPlayers(string objUuid);
	[DllImport ("__Internal", EntryPoint="UP_GKMatchRequest_set_minPlayers")]
	protected extern static void UP_GKMatchRequest_set_minPlayers(string objUuid, uint value);
	/// <summary>
	/// Values are uint, so negative counts cannot be expressed; this wrapper does not compare
	/// minPlayers with maxPlayers.
	/// </summary>
	public virtual uint minPlayers
	{
		get { return UP_GKMatchRequest_get_minPlayers(Uuid); }
		set { UP_GKMatchRequest_set_minPlayers(Uuid, value); }
	}

	[DllImport ("__Internal", EntryPoint="UP_GKMatchRequest_get_maxPlayers")]
	protected extern static uint UP_GKMatchRequest_get_maxPlayers(string objUuid);
	[DllImport ("__Internal", EntryPoint="UP_GKMatchRequest_set_maxPlayers")]
	protected extern static void UP_GKMatchRequest_set_maxPlayers(string objUuid, uint value);
	/// <summary>
	/// A read after a write goes back to native code, so it returns whatever the native object
	/// stored.
	/// </summary>
	public virtual uint maxPlayers
	{
		get { return UP_GKMatchRequest_get_maxPlayers(Uuid); }
		set { UP_GKMatchRequest_set_maxPlayers(Uuid, value); }
	}
	#endregion
	#endregion
}

}
