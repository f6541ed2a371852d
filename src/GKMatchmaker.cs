/*
 * Exposes the native GameKit matchmaker to C# by forwarding each call through P/Invoke to
 * functions linked into the app, with native objects identified by uuid strings. Object arguments
 * are sent as their Uuid, and null objects are sent as empty strings. Each C# delegate is stored
 * with _CallbackCache._Add together with this matchmaker, and the string that call returns is sent
 * in the delegate's place. When native code answers, a private static *_callback method receives
 * the stored delegate and a dictionary of arguments, rebuilds the C# values and invokes the
 * delegate. The static constructor runs GameKitXT._Init before any member of the class is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using TELREVIK.iOS.Native;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.UIKit;
using TELREVIK.iOS.Native.Foundation;

namespace TELREVIK.iOS.Native.GameKit
{
	/**
	 * Generated binding class for Unity3D IOS support
	 * Base class for GKMatchmaker
	 */
	public class GKMatchmaker : NSObject // https://developer.apple.com/library/iOS/documentation/Gameplay/Reference/GKMatchmaker_Ref/GKMatchmaker/GKMatchmaker.html#//apple_ref/occ/cl/GKMatchmaker
	{
		/*! @cond IGNORE */
		#region P/Invokes
		[DllImport("__Internal")] protected static extern string UP_GKMatchmaker_sharedMatchmaker();
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_set_inviteHandler(string objUuid, string value);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_addPlayersToMatch_matchRequest_completionHandler_(string objUuid, string match, string matchRequest, string completionHandler);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_cancel(string objUuid);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_cancelInviteToPlayer_(string objUuid, string playerID);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_findMatchForRequest_withCompletionHandler_(string objUuid, string request, string completionHandler);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_findPlayersForHostedMatchRequest_withCompletionHandler_(string objUuid, string request, string completionHandler);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_finishMatchmakingForMatch_(string objUuid, string match);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_matchForInvite_completionHandler_(string objUuid, string invite, string completionHandler);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_queryActivityWithCompletionHandler_(string objUuid, string completionHandler);
		/// <summary>
		/// playerGroup is the only argument in this block that is not a string; it is marshalled by
		/// value as an unsigned integer.
		/// </summary>
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_queryPlayerGroupActivity_withCompletionHandler_(string objUuid, uint playerGroup, string completionHandler);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_startBrowsingForNearbyPlayersWithReachableHandler_(string objUuid, string reachableHandler);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmaker_stopBrowsingForNearbyPlayers(string objUuid);
		#endregion
		#region Constructors
		/// <summary>
		/// Hands the helper straight to the base constructor and binds no native object here.
		/// </summary>
		public GKMatchmaker(_IosBaseClass._NewHelper helper) : base(helper) {}

		/// <summary>
		/// Wraps an existing native object whose id is uuid by passing the class name and that id
		/// to _Init.
		/// </summary>
		public GKMatchmaker(_IosBaseClass._NewHelper helper, string uuid) : base(helper)
		{
			_Init("GKMatchmaker", uuid);
		}

		/// <summary>
		/// The runtime runs a static constructor once, before the first instance is created or any
		/// static member is used, so GameKitXT._Init has always run before native matchmaker
		/// functions are reached.
		/// </summary>
		static GKMatchmaker()
		{
			TELREVIK.iOS.GameKit.GameKitXT._Init();
		}
			
		/// <summary>
		/// Allocates and initialises a new native instance. A null or empty id skips _Init and
		/// leaves _uuid null, so the wrapper has no native object behind it.
		/// </summary>
		public GKMatchmaker() : base(_IosBaseClass._newHelper)
		{
			string uuid = UP_NSObject_alloc_init("GKMatchmaker");
			if(uuid != null && uuid.Length > 0)
			{
				_Init("GKMatchmaker", uuid);
			}
			else
			{
				_uuid = null;
			}
		}
		#endregion
		#region Public Class Functions
		/// <summary>
		/// Asks the native runtime whether GKMatchmaker instances answer the named selector;
		/// ClassExists uses this with "init".
		/// </summary>
		public static bool InstancesRespondToSelector(string selectorName)
		{
			return NSObject.UP_NSObject_instancesRespondToSelector("GKMatchmaker", selectorName);
		}
		#endregion
		#region Public Class Properties
		/*! @brief Tests whether GKMatchmaker is available on the current device. */
		public static bool ClassExists
		{
			get { return InstancesRespondToSelector("init"); }
		}
		#endregion
		#region Public Class Functions
		/*! @brief Retrieves the singleton instance of GKMatchmaker.
			@location https://developer.apple.com/library/iOS/documentation/GameKit/Reference/GKMatchmaker_Ref/GKMatchmaker/GKMatchmaker.html#//apple_ref/occ/clm/GKMatchmaker/sharedMatchmaker
			@return The singleton match-making object. */
		public static GKMatchmaker SharedMatchmaker()
		{
			// Native code returns the shared instance's id, and the object cache turns it into a
			// wrapper. The as cast gives null if the cache returns any other type.
			string objUuid = UP_GKMatchmaker_sharedMatchmaker();
			return _ObjectCache._Create(typeof(GKMatchmaker), objUuid) as GKMatchmaker;
		}
		#endregion
		#region Properties

		/// <summary>
		/// The property is write-only. Assigning null sends an empty string; any other delegate is
		/// stored in the callback cache, and its key goes to native code, which later calls back
		/// through _set_inviteHandler_value_callback.
		/// </summary>
		public virtual System.Action<GKInvite, object[]> inviteHandler {
			set { UP_GKMatchmaker_set_inviteHandler(Uuid, value == null ? "" : _CallbackCache._Add(_set_inviteHandler_value_callback, value, this)); }
		}

		/// <summary>
		/// Runs when native code fires the invite handler. acceptedInvite arrives as an object id
		/// and is wrapped as a GKInvite, while playersToInvite is deserialised. Both keys are read
		/// with the dictionary indexer, so a missing key throws KeyNotFoundException.
		/// </summary>
		private static object _set_inviteHandler_value_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<GKInvite, object[]> callback = _callbackGeneric as System.Action<GKInvite, object[]>;
			GKInvite acceptedInvite = _ObjectCache._Create(typeof(GKInvite), args["acceptedInvite"] as string) as GKInvite;
			// The as cast yields null when the deserialised value is not an object array, so the
			// delegate can receive null here.
			object[] playersToInvite = _Serializer._Deserialize(args["playersToInvite"]) as object[];
			callback(acceptedInvite, playersToInvite);
			return null;
		}
		#endregion
		#region Methods

		/// <summary>
		/// A null match or request is sent as an empty string. A null handler also sends an empty
		/// string, so no callback is registered.
		/// </summary>
		public virtual void AddPlayersToMatch(GKMatch match, GKMatchRequest matchRequest, System.Action<NSError> completionHandler)
		{
			UP_GKMatchmaker_addPlayersToMatch_matchRequest_completionHandler_(Uuid, match == null ? "" : match.Uuid, matchRequest == null ? "" : matchRequest.Uuid, completionHandler == null ? "" : _CallbackCache._Add(_addPlayersToMatch_matchRequest_completionHandler__completionHandler_callback, completionHandler, this));
		}

		/// <summary>
		/// Only an error id comes back; it is wrapped as an NSError and handed to the caller's
		/// delegate.
		/// </summary>
		private static object _addPlayersToMatch_matchRequest_completionHandler__completionHandler_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<NSError> callback = _callbackGeneric as System.Action<NSError>;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(error);
			return null;
		}

		public virtual void Cancel()
		{
			UP_GKMatchmaker_cancel(Uuid);
		}

		/// <summary>
		/// playerID is passed unchanged, so a null id is marshalled as a null string rather than
		/// the empty string used for object arguments.
		/// </summary>
		public virtual void CancelInviteToPlayer(string playerID)
		{
			UP_GKMatchmaker_cancelInviteToPlayer_(Uuid, playerID);
		}

		/// <summary>
		/// The match is not returned from this call; it is delivered through
		/// _findMatchForRequest_withCompletionHandler__completionHandler_callback.
		/// </summary>
		public virtual void FindMatch(GKMatchRequest request, System.Action<GKMatch, NSError> completionHandler)
		{
			UP_GKMatchmaker_findMatchForRequest_withCompletionHandler_(Uuid, request == null ? "" : request.Uuid, completionHandler == null ? "" : _CallbackCache._Add(_findMatchForRequest_withCompletionHandler__completionHandler_callback, completionHandler, this));
		}

		/// <summary>
		/// Match and error each arrive as object ids and are wrapped separately. The delegate
		/// receives both values, whichever of them native code filled in.
		/// </summary>
		private static object _findMatchForRequest_withCompletionHandler__completionHandler_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<GKMatch, NSError> callback = _callbackGeneric as System.Action<GKMatch, NSError>;
			GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(match, error);
			return null;
		}

		/// <summary>
		/// Bound to the hosted-match request function, so the answer is a list of player ids rather
		/// than a GKMatch.
		/// </summary>
		public virtual void FindPlayers(GKMatchRequest request, System.Action<object[], NSError> completionHandler)
		{
			UP_GKMatchmaker_findPlayersForHostedMatchRequest_withCompletionHandler_(Uuid, request == null ? "" : request.Uuid, completionHandler == null ? "" : _CallbackCache._Add(_findPlayersForHostedMatchRequest_withCompletionHandler__completionHandler_callback, completionHandler, this));
		}

		/// <summary>
		/// playerIDs arrives as a serialised value and is rebuilt by _Serializer, while the error
		/// arrives as an object id and goes through the object cache.
		/// </summary>
		private static object _findPlayersForHostedMatchRequest_withCompletionHandler__completionHandler_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<object[], NSError> callback = _callbackGeneric as System.Action<object[], NSError>;
			object[] playerIDs = _Serializer._Deserialize(args["playerIDs"]) as object[];
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(playerIDs, error);
			return null;
		}

		/// <summary>
		/// A null match is sent as an empty string.
		/// </summary>
		public virtual void FinishMatchmaking(GKMatch match)
		{
			UP_GKMatchmaker_finishMatchmakingForMatch_(Uuid, match == null ? "" : match.Uuid);
		}

		/// <summary>
		/// Resolves an invite into a match. The invite and the handler follow the same
		/// null-to-empty-string rule as the other methods.
		/// </summary>
		public virtual void Match(GKInvite invite, System.Action<GKMatch, NSError> completionHandler)
		{
			UP_GKMatchmaker_matchForInvite_completionHandler_(Uuid, invite == null ? "" : invite.Uuid, completionHandler == null ? "" : _CallbackCache._Add(_matchForInvite_completionHandler__completionHandler_callback, completionHandler, this));
		}

		private static object _matchForInvite_completionHandler__completionHandler_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<GKMatch, NSError> callback = _callbackGeneric as System.Action<GKMatch, NSError>;
			GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(match, error);
			return null;
		}

		/// <summary>
		/// The result is an int activity value plus an error, delivered through the callback below.
		/// </summary>
		public virtual void QueryActivity(System.Action<int, NSError> completionHandler)
		{
			UP_GKMatchmaker_queryActivityWithCompletionHandler_(Uuid, completionHandler == null ? "" : _CallbackCache._Add(_queryActivityWithCompletionHandler__completionHandler_callback, completionHandler, this));
		}

		private static object _queryActivityWithCompletionHandler__completionHandler_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<int, NSError> callback = _callbackGeneric as System.Action<int, NSError>;
			// Convert.ChangeType accepts any convertible boxed value, so a boxed long 12 becomes
			// int 12. A value outside the int range throws OverflowException.
			int activity = (int) Convert.ChangeType(args["activity"], typeof(int));
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(activity, error);
			return null;
		}

		/// <summary>
		/// Works like QueryActivity, but the query is limited to playerGroup, whose value is passed
		/// as is.
		/// </summary>
		public virtual void QueryPlayerGroupActivity(uint playerGroup, System.Action<int, NSError> completionHandler)
		{
			UP_GKMatchmaker_queryPlayerGroupActivity_withCompletionHandler_(Uuid, playerGroup, completionHandler == null ? "" : _CallbackCache._Add(_queryPlayerGroupActivity_withCompletionHandler__completionHandler_callback, completionHandler, this));
		}

		private static object _queryPlayerGroupActivity_withCompletionHandler__completionHandler_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<int, NSError> callback = _callbackGeneric as System.Action<int, NSError>;
			int activity = (int) Convert.ChangeType(args["activity"], typeof(int));
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(activity, error);
			return null;
		}

		/// <summary>
		/// The handler is kept in the callback cache and reaches native code as its key.
		/// StopBrowsing takes no handler argument.
		/// </summary>
		public virtual void StartBrowsing(System.Action<string, bool> reachableHandler)
		{
			UP_GKMatchmaker_startBrowsingForNearbyPlayersWithReachableHandler_(Uuid, reachableHandler == null ? "" : _CallbackCache._Add(_startBrowsingForNearbyPlayersWithReachableHandler__reachableHandler_callback, reachableHandler, this));
		}

		private static object _startBrowsingForNearbyPlayersWithReachableHandler__reachableHandler_callback(System.Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			System.Action<string, bool> callback = _callbackGeneric as System.Action<string, bool>;
			// playerID is read as a plain string and is not wrapped through the object cache.
			string playerID = args["playerID"] as string;
			// Convert.ChangeType turns values such as integer 1 or the string "True" into true.
			bool reachable = (bool) Convert.ChangeType(args["reachable"], typeof(bool));
			callback(playerID, reachable);
			return null;
		}

		public virtual void StopBrowsing()
		{
			// Ends the browsing started by StartBrowsing on this same instance.
			UP_GKMatchmaker_stopBrowsingForNearbyPlayers(Uuid);
		}
		#endregion
	}
}
