/*
 * Wraps a native player object addressed by its uuid and exposes its ID and alias as read-only
 * strings, fetched from native code on every access with no caching. The parameterless constructor
 * allocates a new native player and binds it only if a non-empty uuid comes back. The helper
 * constructors bind an existing uuid or none.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

/// <summary>
/// Wraps a Game Center player: its player ID and alias.
/// </summary>
public class GKPlayer : NSObject
{
	#region Constructors
	public GKPlayer(_IosBaseClass._NewHelper helper) : base(helper) { }
	public GKPlayer(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKPlayer", uuid); }
	public GKPlayer() : base(_IosBaseClass._newHelper)
	{
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKPlayer");
		if (uuid != null && uuid.Length > 0) _Init("GKPlayer", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	static GKPlayer() { GameKitXT._Init(); }
	#endregion

	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		return NSObject.UP_NSObject_instancesRespondToSelector("GKPlayer", selectorName);
	}

	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }
	#endregion

	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_GKPlayer_get_playerID")]
	protected extern static string UP_GKPlayer_get_playerID(string objUuid);
	/// <summary>
	/// No setters: both strings are owned by the native object and read from it each time.
	/// </summary>
	public virtual string playerID
	{
		get { return UP_GKPlayer_get_playerID(Uuid); }
	}

	[DllImport ("__Internal", EntryPoint="UP_GKPlayer_get_alias")]
	protected extern static string UP_GKPlayer_get_alias(string objUuid);
	public virtual string alias
	{
		get { return UP_GKPlayer_get_alias(Uuid); }
	}
	#endregion
	#endregion
}

}
