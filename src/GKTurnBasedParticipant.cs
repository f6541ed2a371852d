/*
 * Wraps one participant object of a native turn-based match through its uuid string, exposing the
 * participant's player ID read from native code on each access. The parameterless constructor
 * allocates a native object and binds the returned uuid when non-empty. The static constructor
 * runs GameKitXT._Init so the wrapper types are registered first.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

/// <summary>
/// Wraps one player's place in a turn-based match.
/// </summary>
public class GKTurnBasedParticipant : NSObject
{
	#region Constructors
	public GKTurnBasedParticipant(_IosBaseClass._NewHelper helper) : base(helper) { }
	public GKTurnBasedParticipant(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKTurnBasedParticipant", uuid); }
	public GKTurnBasedParticipant() : base(_IosBaseClass._newHelper)
	{
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKTurnBasedParticipant");
		if (uuid != null && uuid.Length > 0) _Init("GKTurnBasedParticipant", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	static GKTurnBasedParticipant() { GameKitXT._Init(); }
	#endregion

	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		return NSObject.UP_NSObject_instancesRespondToSelector("GKTurnBasedParticipant", selectorName);
	}

	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }
	#endregion

	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_GKTurnBasedParticipant_get_playerID")]
	protected extern static string UP_GKTurnBasedParticipant_get_playerID(string objUuid);
	/// <summary>
	/// Returned as a plain string rather than a GKPlayer wrapper, so no object-cache lookup
	/// happens.
	/// </summary>
	public virtual string playerID
	{
		get { return UP_GKTurnBasedParticipant_get_playerID(Uuid); }
	}
	#endregion
	#endregion
}

}
