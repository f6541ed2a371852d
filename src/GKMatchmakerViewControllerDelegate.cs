/*
 * Connects the native matchmaker screen's delegate callbacks to five overridable C# methods.
 * _InitImplementedMethods detects which ones a subclass overrides and keeps a delegate to each. It
 * registers each delegate through _CallbackCache with a static trampoline, and the returned key
 * goes to a native setter; the overridden selector names follow as one serialized list. Each
 * trampoline rebuilds wrappers from the uuid strings in its argument dictionary, calls the stored
 * delegate and returns null.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{
	/// <summary>
	/// Base for matchmaker screen delegates. Only the methods a subclass overrides get registered
	/// with native code, so a method left as the empty base version is never called.
	/// </summary>
	public class GKMatchmakerViewControllerDelegate : _IosBaseDelegate
	{
#region Constructors

		/// <summary>
		/// Uses "UP_GKMatchmakerViewControllerDelegate" as the native class name; subclasses can
		/// supply another through the protected constructor.
		/// </summary>
		public GKMatchmakerViewControllerDelegate() : base(_IosBaseClass._newHelper, "UP_GKMatchmakerViewControllerDelegate")
		{
		}

		protected GKMatchmakerViewControllerDelegate(_IosBaseClass._NewHelper helper, string className) : base(helper, className) {}

		/// <summary>
		/// Makes sure the type registry is filled before the first delegate's wrappers are created.
		/// </summary>
		static GKMatchmakerViewControllerDelegate()
		{
			GameKitXT._Init();
		}
#endregion

#region Instance API
		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFailWithError__handler")]
		protected static extern void UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFailWithError__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFindMatch__handler")]
		protected static extern void UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFindMatch__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFindPlayers__handler")]
		protected static extern void UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFindPlayers__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler")]
		protected static extern void UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewControllerWasCancelled__handler")]
		protected static extern void UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewControllerWasCancelled__handler(string objUuid, string value);

		/// <summary>
		/// Registers a native handler, and names the optional selector, for each callback a
		/// subclass overrides.
		/// </summary>
		protected override void _InitImplementedMethods()
		{
			// Lets the base class register first; the optional list built here covers only this
			// class's five callbacks.
			base._InitImplementedMethods();

			List<string> optional = new List<string>();
			// Each check compares against this exact type, so an override in any subclass, however
			// deep, counts as implemented.
			Type type = typeof(GKMatchmakerViewControllerDelegate);
			// Binding DidFail as a delegate picks the most derived override. For example, a
			// subclass overriding only DidFindMatch and WasCancelled leaves this check false and
			// sends a two-entry list.
			if(new Action<GKMatchmakerViewController, NSError>(DidFail).Method.DeclaringType != type)
			{
				// Storing the delegate in the field keeps it referenced from this object;
				// assigning the property then calls the native setter.
				_matchmakerViewController_didFailWithError__handler_ref = DidFail;
				_matchmakerViewController_didFailWithError__handler = _matchmakerViewController_didFailWithError__handler_ref;
				optional.Add("matchmakerViewController:didFailWithError:");
			}
			// Same test for DidFindMatch: it is wired only when the bound method's declaring type
			// is a subclass.
			if(new Action<GKMatchmakerViewController, GKMatch>(DidFindMatch).Method.DeclaringType != type)
			{
				_matchmakerViewController_didFindMatch__handler_ref = DidFindMatch;
				_matchmakerViewController_didFindMatch__handler = _matchmakerViewController_didFindMatch__handler_ref;
				optional.Add("matchmakerViewController:didFindMatch:");
			}
			// object[] matches the trampoline below, which hands over the deserialized player ID
			// array.
			if(new Action<GKMatchmakerViewController, object[]>(DidFindPlayers).Method.DeclaringType != type)
			{
				_matchmakerViewController_didFindPlayers__handler_ref = DidFindPlayers;
				_matchmakerViewController_didFindPlayers__handler = _matchmakerViewController_didFindPlayers__handler_ref;
				optional.Add("matchmakerViewController:didFindPlayers:");
			}
			// The hosted-player accept handler takes the player's ID string, matching its
			// trampoline.
			if(new Action<GKMatchmakerViewController, string>(DidReceiveAcceptFromHostedPlayer).Method.DeclaringType != type)
			{
				_matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler_ref = DidReceiveAcceptFromHostedPlayer;
				_matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler = _matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler_ref;
				optional.Add("matchmakerViewController:didReceiveAcceptFromHostedPlayer:");
			}
			// A single-parameter Action, because the cancel callback carries only the view
			// controller.
			if(new Action<GKMatchmakerViewController>(WasCancelled).Method.DeclaringType != type)
			{
				_matchmakerViewControllerWasCancelled__handler_ref = WasCancelled;
				_matchmakerViewControllerWasCancelled__handler = _matchmakerViewControllerWasCancelled__handler_ref;
				optional.Add("matchmakerViewControllerWasCancelled:");
			}
			// Skipped entirely when nothing is overridden, so no empty list is sent.
			if(optional.Count > 0)
			{
				// The list of selector names is serialized into one string for the native call.
				UP_ProtocolBase_add_optionals(Uuid, _Serializer._Serialize(optional));
			}
		}

		/// <summary>
		/// Backing reference for the write-only property below, which forwards to native code and
		/// stores nothing.
		/// </summary>
		private Action<GKMatchmakerViewController, NSError> _matchmakerViewController_didFailWithError__handler_ref;
		private Action<GKMatchmakerViewController, NSError> _matchmakerViewController_didFailWithError__handler
		{
			set
			{
				// Null sends an empty string. Otherwise the trampoline, handler and owner go into
				// _CallbackCache, and the returned string becomes the native handler key.
				UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFailWithError__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__matchmakerViewController_didFailWithError__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// Invoked via _CallbackCache with the stored handler as a general Delegate; the as-cast
		/// gives back its typed form.
		/// </summary>
		private static object _set__matchmakerViewController_didFailWithError__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKMatchmakerViewController, NSError> callback = _callbackGeneric as Action<GKMatchmakerViewController, NSError>;
			// Both arguments are uuid strings; _ObjectCache._Create maps each to a wrapper of the
			// requested type.
			GKMatchmakerViewController viewController = _ObjectCache._Create(typeof(GKMatchmakerViewController), args["viewController"] as string) as GKMatchmakerViewController;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;

			callback(viewController, error);

			// Returns null as there is no result to pass back.
			return null;
		}
		public virtual void DidFail(GKMatchmakerViewController viewController, NSError error)
		{
		}

		private Action<GKMatchmakerViewController, GKMatch> _matchmakerViewController_didFindMatch__handler_ref;
		private Action<GKMatchmakerViewController, GKMatch> _matchmakerViewController_didFindMatch__handler
		{
			set
			{
				UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFindMatch__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__matchmakerViewController_didFindMatch__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// Trampoline for a found match: builds both wrappers and passes them to the override.
		/// </summary>
		private static object _set__matchmakerViewController_didFindMatch__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKMatchmakerViewController, GKMatch> callback = _callbackGeneric as Action<GKMatchmakerViewController, GKMatch>;
			GKMatchmakerViewController viewController = _ObjectCache._Create(typeof(GKMatchmakerViewController), args["viewController"] as string) as GKMatchmakerViewController;
			// The match wrapper comes from the same object cache as the view controller.
			GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;

			callback(viewController, match);

			return null;
		}
		public virtual void DidFindMatch(GKMatchmakerViewController viewController, GKMatch match)
		{
		}

		private Action<GKMatchmakerViewController, object[]> _matchmakerViewController_didFindPlayers__handler_ref;
		private Action<GKMatchmakerViewController, object[]> _matchmakerViewController_didFindPlayers__handler
		{
			set
			{
				UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didFindPlayers__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__matchmakerViewController_didFindPlayers__handler_value_callback, value, this) : "");
			}
		}
		private static object _set__matchmakerViewController_didFindPlayers__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKMatchmakerViewController, object[]> callback = _callbackGeneric as Action<GKMatchmakerViewController, object[]>;
			GKMatchmakerViewController viewController = _ObjectCache._Create(typeof(GKMatchmakerViewController), args["viewController"] as string) as GKMatchmakerViewController;
			// Unlike the other arguments, player IDs come serialized; the result is cast to
			// object[], giving null if the deserialized value is some other type.
			object[] playerIDs = _Serializer._Deserialize(args["playerIDs"]) as object[];

			callback(viewController, playerIDs);

			return null;
		}
		/// <summary>
		/// Elements are left as object, so an override must cast each entry itself.
		/// </summary>
		public virtual void DidFindPlayers(GKMatchmakerViewController viewController, object[] playerIDs)
		{
		}

		private Action<GKMatchmakerViewController, string> _matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler_ref;
		private Action<GKMatchmakerViewController, string> _matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler
		{
			set
			{
				UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// Trampoline for an accepted hosted player: the ID string is passed on unchanged.
		/// </summary>
		private static object _set__matchmakerViewController_didReceiveAcceptFromHostedPlayer__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKMatchmakerViewController, string> callback = _callbackGeneric as Action<GKMatchmakerViewController, string>;
			GKMatchmakerViewController viewController = _ObjectCache._Create(typeof(GKMatchmakerViewController), args["viewController"] as string) as GKMatchmakerViewController;
			// The hosted player is identified only by an ID string.
			string playerID = args["playerID"] as string;

			callback(viewController, playerID);

			return null;
		}
		public virtual void DidReceiveAcceptFromHostedPlayer(GKMatchmakerViewController viewController, string playerID)
		{
		}

		private Action<GKMatchmakerViewController> _matchmakerViewControllerWasCancelled__handler_ref;
		private Action<GKMatchmakerViewController> _matchmakerViewControllerWasCancelled__handler
		{
			set
			{
				// Same registration as the others, with a one-argument trampoline.
				UP_GKMatchmakerViewControllerDelegate_set__matchmakerViewControllerWasCancelled__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__matchmakerViewControllerWasCancelled__handler_value_callback, value, this) : "");
			}
		}
		private static object _set__matchmakerViewControllerWasCancelled__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			// The cast yields the single-argument Action stored for WasCancelled.
			Action<GKMatchmakerViewController> callback = _callbackGeneric as Action<GKMatchmakerViewController>;
			GKMatchmakerViewController viewController = _ObjectCache._Create(typeof(GKMatchmakerViewController), args["viewController"] as string) as GKMatchmakerViewController;

			callback(viewController);

			return null;
		}
		public virtual void WasCancelled(GKMatchmakerViewController viewController)
		{
		}
#endregion
	}
}
