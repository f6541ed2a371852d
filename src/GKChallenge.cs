/*
 * Wraps a native challenge object addressed by a uuid string, and every property read passes Uuid
 * to an exported native getter. The parameterless constructor allocates a new native object, while
 * the helper constructors either bind an existing uuid or leave the wrapper unbound. The static
 * constructor runs the shared GameKit set-up before any instance or static member is used.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

/// <summary>
/// Wraps a challenge one player issued to another.
/// </summary>
public class GKChallenge : NSObject
{
	#region Constructors
	public GKChallenge(_IosBaseClass._NewHelper helper) : base(helper) { }
	public GKChallenge(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKChallenge", uuid); }
	public GKChallenge() : base(_IosBaseClass._newHelper)
	{
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKChallenge");
		// A null or empty uuid leaves _uuid null instead of calling _Init.
		if (uuid != null && uuid.Length > 0) _Init("GKChallenge", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	static GKChallenge() { GameKitXT._Init(); }
	#endregion

	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		return NSObject.UP_NSObject_instancesRespondToSelector("GKChallenge", selectorName);
	}

	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }
	#endregion

	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_GKChallenge_get_issuingPlayerID")]
	protected extern static string UP_GKChallenge_get_issuingPlayerID(string objUuid);
	public virtual string issuingPlayerID
	{
		get { return UP_GKChallenge_get_issuingPlayerID(Uuid); }
	}
	#endregion
	#endregion
}

}
