/*
 * Binds a native invitation object to a C# wrapper through its uuid string, with no properties of
 * its own beyond the NSObject base. The static constructor calls GameKitXT._Init, whose flag makes
 * later calls return at once, so the type registry is filled before the first invite is created.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

/// <summary>
/// Wraps an invitation to a real-time match, handed to the matchmaker's inviteHandler.
/// </summary>
public class GKInvite : NSObject
{
	#region Constructors
	public GKInvite(_IosBaseClass._NewHelper helper) : base(helper) { }
	public GKInvite(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKInvite", uuid); }
	public GKInvite() : base(_IosBaseClass._newHelper)
	{
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKInvite");
		if (uuid != null && uuid.Length > 0) _Init("GKInvite", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	static GKInvite() { GameKitXT._Init(); }
	#endregion

	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		return NSObject.UP_NSObject_instancesRespondToSelector("GKInvite", selectorName);
	}

	/// <summary>
	/// ClassExists is inferred from whether instances answer the "init" selector.
	/// </summary>
	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }
	#endregion
	#endregion
}

}
