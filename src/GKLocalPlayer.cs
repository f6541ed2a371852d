/*
 * Wraps the native local Game Center player, which is identified by a uuid string, and forwards
 * each property read and method call to an "__Internal" native entry point together with that
 * uuid. Each completion handler is registered in _CallbackCache with a static unpacking method.
 * The key string this returns is what goes to native, and a null handler is sent as an empty
 * string. When native answers, the unpacking method reads named entries from an args dictionary.
 * It turns uuid strings into wrappers through _ObjectCache and arrays through _Serializer, then
 * calls the user delegate. The events subscribe through the default NSNotificationCenter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.UIKit;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{

public class GKLocalPlayer : GKPlayer
{
	#region Static Constants
	/// <summary>
	/// The value equals the constant's own name. Both the per-instance and the AllInstances
	/// authentication events use it as the notification name.
	/// </summary>
	public const string GKPlayerAuthenticationDidChangeNotificationName = "GKPlayerAuthenticationDidChangeNotificationName";
	#endregion

	#region Constructors
	public GKLocalPlayer(_IosBaseClass._NewHelper helper) : base(helper) { }   // Do not change or add any code here
	/// <summary>
	/// Wraps a native object that already exists, given its uuid.
	/// </summary>
	public GKLocalPlayer(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("GKLocalPlayer", uuid); }
	public GKLocalPlayer() : base(_IosBaseClass._newHelper)
	{
		// Creates a fresh native object. If native returns null or an empty uuid, _uuid is set to
		// null and the wrapper has no native object behind it.
		string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKLocalPlayer");
		if (uuid != null && uuid.Length > 0) _Init("GKLocalPlayer", uuid);
		else _uuid = null;
	}
	#endregion

	#region Static Constructor/Destructor
	/// <summary>
	/// Runs GameKitXT._Init once, before the type is first used, so that shared GameKit setup
	/// happens before any native call from this class.
	/// </summary>
	static GKLocalPlayer() { GameKitXT._Init(); }
	#endregion

	#region Events
	public event EventHandler<NSNotificationEventArgs> PlayerAuthenticationDidChange
	{
		// Passes this instance as the observer's object argument. The AllInstances version passes
		// null there instead.
		add { NSNotificationCenter.DefaultCenter().AddObserver(GKPlayerAuthenticationDidChangeNotificationName, this, value); }
		remove { NSNotificationCenter.DefaultCenter().RemoveObserver(GKPlayerAuthenticationDidChangeNotificationName, this, value); }
	}
	public event EventHandler<NSNotificationEventArgs> AllNotifications
	{
		// Passes null as the notification name in place of the authentication notification name,
		// with this instance as the object.
		add { NSNotificationCenter.DefaultCenter().AddObserver(null, this, value);  }
		remove { NSNotificationCenter.DefaultCenter().RemoveObserver(null, this, value);  }
	}

	#endregion

	#region Public (_uuid)
	/// <summary>
	/// These static events pass null as the object, so they are not bound to one player instance.
	/// </summary>
	public static class AllInstances
	{
		#region AllInstances Events
		public static event EventHandler<NSNotificationEventArgs> PlayerAuthenticationDidChange
		{
			add { NSNotificationCenter.DefaultCenter().AddObserver(GKPlayerAuthenticationDidChangeNotificationName, null, value); }
			remove { NSNotificationCenter.DefaultCenter().RemoveObserver(GKPlayerAuthenticationDidChangeNotificationName, null, value); }
		}
		#endregion
	}
	#endregion

	#region Internal
	#region Static Methods
	public static bool InstancesRespondToSelector(string selectorName)
	{
		// Asks the native runtime whether instances of the named class respond to the given
		// selector name.
		return NSObject.UP_NSObject_instancesRespondToSelector("GKLocalPlayer", selectorName);
	}

	/// <summary>
	/// Treats a response to "init" as proof that the class is present at runtime.
	/// </summary>
	public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }

	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_localPlayer")]
	protected extern static string UP_GKLocalPlayer_localPlayer();
	public static GKLocalPlayer LocalPlayer()
	{
		string retVal = UP_GKLocalPlayer_localPlayer();
		// The native call returns the shared player's uuid, and _ObjectCache turns it into a
		// GKLocalPlayer wrapper.
		return _ObjectCache._Create(typeof(GKLocalPlayer), retVal) as GKLocalPlayer;
	}

	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_loadPlayersForIdentifiers_withCompletionHandler_")]
	protected extern static void UP_GKLocalPlayer_loadPlayersForIdentifiers_withCompletionHandler_(string identifiers, string completionHandler);
	public static void LoadPlayers(object[] identifiers, System.Action<object[],NSError> completionHandler)
	{
		// The identifiers array is serialized into one string. The handler is registered with a
		// null owner because this is a static call, unlike the instance methods, which pass this.
		UP_GKLocalPlayer_loadPlayersForIdentifiers_withCompletionHandler_(_Serializer._Serialize(identifiers), completionHandler==null?"":_CallbackCache._Add(_loadPlayersForIdentifiers_withCompletionHandler__completionHandler_callback, completionHandler, null));
	}
	private static object _loadPlayersForIdentifiers_withCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<object[],NSError> callback = _callbackGeneric as System.Action<object[],NSError>;
		// Both "players" and "error" must be present in args, because the Dictionary indexer
		// throws KeyNotFoundException for a missing key. The "as" casts give null when the value
		// has another type.
		object[] players = _Serializer._Deserialize(args["players"]) as object[];
		NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
		callback(players,error);
		// Returns null because there is no value to pass back to native.
		return null;
	}
	
	#endregion
	
	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_get_authenticated")]
	protected extern static bool UP_GKLocalPlayer_get_authenticated(string objUuid);
	public virtual bool authenticated
	{
		// Read from native on every access and never cached.
		get { return UP_GKLocalPlayer_get_authenticated(Uuid); }
	}
	
	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_set_authenticateHandler")]
	protected extern static void UP_GKLocalPlayer_set_authenticateHandler(string objUuid, string value);
	public virtual System.Action<UIViewController,NSError> authenticateHandler
	{
		// The property is write-only. A null value sends an empty string instead of a callback
		// key, and the handler is registered with this instance as its owner.
		set { UP_GKLocalPlayer_set_authenticateHandler(Uuid, value==null?"":_CallbackCache._Add(_set_authenticateHandler_value_callback, value, this)); }
	}
	private static object _set_authenticateHandler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<UIViewController,NSError> callback = _callbackGeneric as System.Action<UIViewController,NSError>;
		// Both the view controller and the error arrive as uuid strings and are resolved through
		// _ObjectCache.
		UIViewController viewController = _ObjectCache._Create(typeof(UIViewController), args["viewController"] as string) as UIViewController;
		NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
		callback(viewController,error);
		return null;
	}
	
	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_get_friends")]
	protected extern static string UP_GKLocalPlayer_get_friends(string objUuid);
	public virtual object[] friends
	{
		// Deserialized afresh on each read. The result is null if the payload does not deserialize
		// to an object array.
		get { return _Serializer._Deserialize(UP_GKLocalPlayer_get_friends(Uuid)) as object[]; }
	}
	
	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_get_underage")]
	protected extern static bool UP_GKLocalPlayer_get_underage(string objUuid);
	public virtual bool underage
	{
		get { return UP_GKLocalPlayer_get_underage(Uuid); }
	}

	#endregion
	
	#region Methods
	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_authenticateWithCompletionHandler_")]
	protected extern static void UP_GKLocalPlayer_authenticateWithCompletionHandler_(string objUuid, string completionHandler);
	public virtual void Authenticate(System.Action<NSError> completionHandler)
	{
		// Only an error comes back, so the callback receives a single NSError argument.
		UP_GKLocalPlayer_authenticateWithCompletionHandler_(Uuid, completionHandler==null?"":_CallbackCache._Add(_authenticateWithCompletionHandler__completionHandler_callback, completionHandler, this));
	}
	private static object _authenticateWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<NSError> callback = _callbackGeneric as System.Action<NSError>;
		NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
		callback(error);
		return null;
	}

	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_loadDefaultLeaderboardCategoryIDWithCompletionHandler_")]
	protected extern static void UP_GKLocalPlayer_loadDefaultLeaderboardCategoryIDWithCompletionHandler_(string objUuid, string completionHandler);
	public virtual void LoadDefaultLeaderboardCategoryID(System.Action<string,NSError> completionHandler)
	{
		UP_GKLocalPlayer_loadDefaultLeaderboardCategoryIDWithCompletionHandler_(Uuid, completionHandler==null?"":_CallbackCache._Add(_loadDefaultLeaderboardCategoryIDWithCompletionHandler__completionHandler_callback, completionHandler, this));
	}
	private static object _loadDefaultLeaderboardCategoryIDWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<string,NSError> callback = _callbackGeneric as System.Action<string,NSError>;
		// The category ID comes back as a plain string, not a uuid. A value of any other type
		// becomes null.
		string categoryID = args["categoryID"] as string;
		NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
		callback(categoryID,error);
		return null;
	}

	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_loadFriendsWithCompletionHandler_")]
	protected extern static void UP_GKLocalPlayer_loadFriendsWithCompletionHandler_(string objUuid, string completionHandler);
	public virtual void LoadFriends(System.Action<object[],NSError> completionHandler)
	{
		UP_GKLocalPlayer_loadFriendsWithCompletionHandler_(Uuid, completionHandler==null?"":_CallbackCache._Add(_loadFriendsWithCompletionHandler__completionHandler_callback, completionHandler, this));
	}
	private static object _loadFriendsWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<object[],NSError> callback = _callbackGeneric as System.Action<object[],NSError>;
		// Same unpacking as LoadPlayers, but reads the "friends" key.
		object[] friends = _Serializer._Deserialize(args["friends"]) as object[];
		NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
		callback(friends,error);
		return null;
	}

	[DllImport ("__Internal", EntryPoint="UP_GKLocalPlayer_setDefaultLeaderboardCategoryID_completionHandler_")]
	protected extern static void UP_GKLocalPlayer_setDefaultLeaderboardCategoryID_completionHandler_(string objUuid, string categoryID, string completionHandler);
	public virtual void SetDefaultLeaderboardCategoryID(string categoryID, System.Action<NSError> completionHandler)
	{
		// The category ID is passed through unchanged. Only the error is reported back.
		UP_GKLocalPlayer_setDefaultLeaderboardCategoryID_completionHandler_(Uuid, categoryID, completionHandler==null?"":_CallbackCache._Add(_setDefaultLeaderboardCategoryID_completionHandler__completionHandler_callback, completionHandler, this));
	}
	private static object _setDefaultLeaderboardCategoryID_completionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		System.Action<NSError> callback = _callbackGeneric as System.Action<NSError>;
		NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
		callback(error);
		return null;
	}
	#endregion
	#endregion
}

}
