/*
 * Bridges native match delegate callbacks to overridable C# methods. When _InitImplementedMethods
 * runs, it checks each virtual callback for an override and stores a delegate to each one it
 * finds. It registers that delegate with _CallbackCache together with a static trampoline, and the
 * returned key is handed to a native setter for this object's Uuid. The overridden selector names
 * are then sent as one serialized list. When native code fires, the trampoline turns the argument
 * dictionary's uuid strings into cached wrappers and invokes the stored delegate.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{
	/// <summary>
	/// Base for match delegates. Only the methods a subclass overrides get registered with native
	/// code, so a method left as the empty base version is never called.
	/// </summary>
	public class GKMatchDelegate : _IosBaseDelegate
	{
#region Constructors

		/// <summary>
		/// Passes "UP_GKMatchDelegate" as the class name to the base; the protected constructor
		/// lets a subclass pass a different one.
		/// </summary>
		public GKMatchDelegate() : base(_IosBaseClass._newHelper, "UP_GKMatchDelegate")
		{
		}

		/// <summary>
		/// For subclasses bound to a different native class name.
		/// </summary>
		protected GKMatchDelegate(_IosBaseClass._NewHelper helper, string className) : base(helper, className) {}

		/// <summary>
		/// Runs the one-time GameKit type registration before the first delegate is built.
		/// </summary>
		static GKMatchDelegate()
		{
			GameKitXT._Init();
		}
#endregion

#region Instance API
		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchDelegate_set__match_didFailWithError__handler")]
		protected static extern void UP_GKMatchDelegate_set__match_didFailWithError__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchDelegate_set__match_didReceiveData_fromPlayer__handler")]
		protected static extern void UP_GKMatchDelegate_set__match_didReceiveData_fromPlayer__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchDelegate_set__match_player_didChangeState__handler")]
		protected static extern void UP_GKMatchDelegate_set__match_player_didChangeState__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKMatchDelegate_set__match_shouldReinvitePlayer__handler")]
		protected static extern void UP_GKMatchDelegate_set__match_shouldReinvitePlayer__handler(string objUuid, string value);

		/// <summary>
		/// Registers a native handler, and names the optional selector, for each callback a
		/// subclass overrides.
		/// </summary>
		protected override void _InitImplementedMethods()
		{
			base._InitImplementedMethods();

			List<string> optional = new List<string>();
			Type type = typeof(GKMatchDelegate);
			// A delegate bound to a virtual method resolves to the most derived override, so
			// DeclaringType equals GKMatchDelegate only when no subclass overrides DidFail. For
			// example, a subclass that overrides only DidReceive registers that one handler and
			// sends a one-item selector list.
			if(new Action<GKMatch, NSError>(DidFail).Method.DeclaringType != type)
			{
				// The property below has no getter and stores nothing, so the _ref field is what
				// keeps a C# reference to the delegate; assigning the property then calls the
				// native setter.
				_match_didFailWithError__handler_ref = DidFail;
				_match_didFailWithError__handler = _match_didFailWithError__handler_ref;
				optional.Add("match:didFailWithError:");
			}
			if(new Action<GKMatch, NSData, string>(DidReceive).Method.DeclaringType != type)
			{
				_match_didReceiveData_fromPlayer__handler_ref = DidReceive;
				_match_didReceiveData_fromPlayer__handler = _match_didReceiveData_fromPlayer__handler_ref;
				optional.Add("match:didReceiveData:fromPlayer:");
			}
			if(new Action<GKMatch, string, GKPlayerConnectionState>(PlayerDidChangeState).Method.DeclaringType != type)
			{
				_match_player_didChangeState__handler_ref = PlayerDidChangeState;
				_match_player_didChangeState__handler = _match_player_didChangeState__handler_ref;
				optional.Add("match:player:didChangeState:");
			}
			if(new Func<GKMatch, string, bool>(ShouldReinvitePlayer).Method.DeclaringType != type)
			{
				_match_shouldReinvitePlayer__handler_ref = ShouldReinvitePlayer;
				_match_shouldReinvitePlayer__handler = _match_shouldReinvitePlayer__handler_ref;
				optional.Add("match:shouldReinvitePlayer:");
			}
			// With no overrides, no native call is made at all.
			if(optional.Count > 0)
			{
				UP_ProtocolBase_add_optionals(Uuid, _Serializer._Serialize(optional));
			}
		}

		private Action<GKMatch, NSError> _match_didFailWithError__handler_ref;
		private Action<GKMatch, NSError> _match_didFailWithError__handler
		{
			set
			{
				// A null value sends an empty string instead of registering anything. Otherwise
				// _CallbackCache._Add files the trampoline, the handler and this instance, and
				// returns the string that is sent.
				UP_GKMatchDelegate_set__match_didFailWithError__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__match_didFailWithError__handler_value_callback, value, this) : "");
			}
		}
		private static object _set__match_didFailWithError__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKMatch, NSError> callback = _callbackGeneric as Action<GKMatch, NSError>;
			// Arguments arrive as uuid strings keyed by parameter name; _ObjectCache._Create turns
			// each into a wrapper of the requested type.
			GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;

			callback(match, error);

			// Void callbacks return null, since there is no answer to send back.
			return null;
		}
		public virtual void DidFail(GKMatch match, NSError error)
		{
		}

		private Action<GKMatch, NSData, string> _match_didReceiveData_fromPlayer__handler_ref;
		private Action<GKMatch, NSData, string> _match_didReceiveData_fromPlayer__handler
		{
			set
			{
				UP_GKMatchDelegate_set__match_didReceiveData_fromPlayer__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__match_didReceiveData_fromPlayer__handler_value_callback, value, this) : "");
			}
		}
		private static object _set__match_didReceiveData_fromPlayer__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKMatch, NSData, string> callback = _callbackGeneric as Action<GKMatch, NSData, string>;
			GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;
			NSData data = _ObjectCache._Create(typeof(NSData), args["data"] as string) as NSData;
			// The player arrives as a plain ID string, not a wrapper.
			string playerID = args["playerID"] as string;

			callback(match, data, playerID);

			return null;
		}
		public virtual void DidReceive(GKMatch match, NSData data, string playerID)
		{
		}

		private Action<GKMatch, string, GKPlayerConnectionState> _match_player_didChangeState__handler_ref;
		private Action<GKMatch, string, GKPlayerConnectionState> _match_player_didChangeState__handler
		{
			set
			{
				UP_GKMatchDelegate_set__match_player_didChangeState__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__match_player_didChangeState__handler_value_callback, value, this) : "");
			}
		}
		private static object _set__match_player_didChangeState__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKMatch, string, GKPlayerConnectionState> callback = _callbackGeneric as Action<GKMatch, string, GKPlayerConnectionState>;
			GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;
			string playerID = args["playerID"] as string;
			// The boxed numeric state becomes the enum through Enum.ToObject; for example 1 maps
			// to Connected and 2 to Disconnected.
			GKPlayerConnectionState state = (GKPlayerConnectionState)Enum.ToObject(typeof(GKPlayerConnectionState), args["state"]);

			callback(match, playerID, state);

			return null;
		}
		public virtual void PlayerDidChangeState(GKMatch match, string playerID, GKPlayerConnectionState state)
		{
		}

		private Func<GKMatch, string, bool> _match_shouldReinvitePlayer__handler_ref;
		private Func<GKMatch, string, bool> _match_shouldReinvitePlayer__handler
		{
			set
			{
				UP_GKMatchDelegate_set__match_shouldReinvitePlayer__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__match_shouldReinvitePlayer__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// The answer goes back to native code serialized.
		/// </summary>
		private static object _set__match_shouldReinvitePlayer__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Func<GKMatch, string, bool> callback = _callbackGeneric as Func<GKMatch, string, bool>;
			GKMatch match = _ObjectCache._Create(typeof(GKMatch), args["match"] as string) as GKMatch;
			string playerID = args["playerID"] as string;

			return _Serializer._Serialize(callback(match, playerID));
		}
		public virtual bool ShouldReinvitePlayer(GKMatch match, string playerID)
		{
			// Native code never reaches this default: without an override no handler is
			// registered.
			return false;
		}
#endregion
	}
}
