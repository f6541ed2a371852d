/*
 * Base class for native session delegates whose four callbacks are empty virtual methods. On
 * initialization it detects which callbacks a subclass overrides, and registers only those through
 * _CallbackCache with their native setters. It also reports their Objective-C selector names to
 * the native object as implemented optionals. Native calls arrive at static callbacks, which
 * rebuild the arguments from a dictionary of ids and invoke the stored delegate.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{
	public class GKSessionDelegate : _IosBaseDelegate
	{
#region Static API

#region Internal

#endregion
#endregion

#region Constructors

		public GKSessionDelegate() : base(_IosBaseClass._newHelper, "UP_GKSessionDelegate")
		{
		}

		protected GKSessionDelegate(_IosBaseClass._NewHelper helper, string className) : base(helper, className) {}

		static GKSessionDelegate()
		{
			GameKitXT._Init();
		}
#endregion

#region Instance API
		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSessionDelegate_set__session_connectionWithPeerFailed_withError__handler")]
		protected static extern void UP_GKSessionDelegate_set__session_connectionWithPeerFailed_withError__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSessionDelegate_set__session_didFailWithError__handler")]
		protected static extern void UP_GKSessionDelegate_set__session_didFailWithError__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSessionDelegate_set__session_didReceiveConnectionRequestFromPeer__handler")]
		protected static extern void UP_GKSessionDelegate_set__session_didReceiveConnectionRequestFromPeer__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSessionDelegate_set__session_peer_didChangeState__handler")]
		protected static extern void UP_GKSessionDelegate_set__session_peer_didChangeState__handler(string objUuid, string value);

		protected override void _InitImplementedMethods()
		{
			base._InitImplementedMethods();

			List<string> optional = new List<string>();
			Type type = typeof(GKSessionDelegate);
			// Binding the virtual method to a delegate resolves the most-derived override, so its
			// DeclaringType differs from GKSessionDelegate only when a subclass overrides it. For
			// example, a subclass that overrides only DidFail passes the check for DidFail alone,
			// so optional holds just "session:didFailWithError:". The nested _GKSessionDelegate
			// overrides all four, so all four are registered.
			if(new Action<GKSession, string, Foundation.NSError>(ConnectionWithPeerFailed).Method.DeclaringType != type)
			{
				_session_connectionWithPeerFailed_withError__handler_ref = ConnectionWithPeerFailed;
				_session_connectionWithPeerFailed_withError__handler = _session_connectionWithPeerFailed_withError__handler_ref;
				optional.Add("session:connectionWithPeerFailed:withError:");
			}
			if(new Action<GKSession, Foundation.NSError>(DidFail).Method.DeclaringType != type)
			{
				_session_didFailWithError__handler_ref = DidFail;
				_session_didFailWithError__handler = _session_didFailWithError__handler_ref;
				optional.Add("session:didFailWithError:");
			}
			if(new Action<GKSession, string>(DidReceiveConnectionRequestFromPeer).Method.DeclaringType != type)
			{
				_session_didReceiveConnectionRequestFromPeer__handler_ref = DidReceiveConnectionRequestFromPeer;
				_session_didReceiveConnectionRequestFromPeer__handler = _session_didReceiveConnectionRequestFromPeer__handler_ref;
				optional.Add("session:didReceiveConnectionRequestFromPeer:");
			}
			if(new Action<GKSession, string, GKPeerConnectionState>(PeerDidChangeState).Method.DeclaringType != type)
			{
				_session_peer_didChangeState__handler_ref = PeerDidChangeState;
				_session_peer_didChangeState__handler = _session_peer_didChangeState__handler_ref;
				optional.Add("session:peer:didChangeState:");
			}
			// With no overrides, the native add call is skipped entirely.
			if(optional.Count > 0)
			{
				UP_ProtocolBase_add_optionals(Uuid, _Serializer._Serialize(optional));
			}
		}

		/// <summary>
		/// Holds the bound delegate in this object, alongside the copy handed to _CallbackCache.
		/// </summary>
		private Action<GKSession, string, Foundation.NSError> _session_connectionWithPeerFailed_withError__handler_ref;
		/// <summary>
		/// Write-only setter that registers value with _CallbackCache and sends the returned key to
		/// the native setter, or an empty string for null.
		/// </summary>
		private Action<GKSession, string, Foundation.NSError> _session_connectionWithPeerFailed_withError__handler
		{
			set
			{
				UP_GKSessionDelegate_set__session_connectionWithPeerFailed_withError__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__session_connectionWithPeerFailed_withError__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// Called with the cached delegate and the native arguments. "session" and "error" hold ids
		/// that become wrappers, and "peerID" is used as a string. A missing key throws
		/// KeyNotFoundException from the dictionary indexer.
		/// </summary>
		private static object _set__session_connectionWithPeerFailed_withError__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKSession, string, Foundation.NSError> callback = _callbackGeneric as Action<GKSession, string, Foundation.NSError>;
			GKSession session = _ObjectCache._Create(typeof(GKSession), args["session"] as string) as GKSession;
			string peerID = args["peerID"] as string;
			Foundation.NSError error = _ObjectCache._Create(typeof(Foundation.NSError), args["error"] as string) as Foundation.NSError;

			callback(session, peerID, error);

			return null;
		}
		/// <summary>
		/// Empty by default. Override it to receive the callback, since only overridden callbacks
		/// are registered with the native side.
		/// </summary>
		public virtual void ConnectionWithPeerFailed(GKSession session, string peerID, Foundation.NSError error)
		{
		}

		private Action<GKSession, Foundation.NSError> _session_didFailWithError__handler_ref;
		private Action<GKSession, Foundation.NSError> _session_didFailWithError__handler
		{
			set
			{
				UP_GKSessionDelegate_set__session_didFailWithError__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__session_didFailWithError__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// Same unpacking as the connection-failure callback, but with no peer id.
		/// </summary>
		private static object _set__session_didFailWithError__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKSession, Foundation.NSError> callback = _callbackGeneric as Action<GKSession, Foundation.NSError>;
			GKSession session = _ObjectCache._Create(typeof(GKSession), args["session"] as string) as GKSession;
			Foundation.NSError error = _ObjectCache._Create(typeof(Foundation.NSError), args["error"] as string) as Foundation.NSError;

			callback(session, error);

			return null;
		}
		public virtual void DidFail(GKSession session, Foundation.NSError error)
		{
		}

		private Action<GKSession, string> _session_didReceiveConnectionRequestFromPeer__handler_ref;
		private Action<GKSession, string> _session_didReceiveConnectionRequestFromPeer__handler
		{
			set
			{
				UP_GKSessionDelegate_set__session_didReceiveConnectionRequestFromPeer__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__session_didReceiveConnectionRequestFromPeer__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// Unpacks only the session id, turned into a wrapper, and the requesting peer's id as a
		/// string.
		/// </summary>
		private static object _set__session_didReceiveConnectionRequestFromPeer__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKSession, string> callback = _callbackGeneric as Action<GKSession, string>;
			GKSession session = _ObjectCache._Create(typeof(GKSession), args["session"] as string) as GKSession;
			string peerID = args["peerID"] as string;

			callback(session, peerID);

			return null;
		}
		public virtual void DidReceiveConnectionRequestFromPeer(GKSession session, string peerID)
		{
		}

		private Action<GKSession, string, GKPeerConnectionState> _session_peer_didChangeState__handler_ref;
		private Action<GKSession, string, GKPeerConnectionState> _session_peer_didChangeState__handler
		{
			set
			{
				UP_GKSessionDelegate_set__session_peer_didChangeState__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__session_peer_didChangeState__handler_value_callback, value, this) : "");
			}
		}
		private static object _set__session_peer_didChangeState__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<GKSession, string, GKPeerConnectionState> callback = _callbackGeneric as Action<GKSession, string, GKPeerConnectionState>;
			GKSession session = _ObjectCache._Create(typeof(GKSession), args["session"] as string) as GKSession;
			string peerID = args["peerID"] as string;
			// state arrives boxed. Enum.ToObject accepts any boxed integral type, so the exact
			// numeric type the native side used does not matter.
			GKPeerConnectionState state = (GKPeerConnectionState)Enum.ToObject(typeof(GKPeerConnectionState), args["state"]);

			callback(session, peerID, state);

			return null;
		}
		/// <summary>
		/// Does nothing by default and is not registered unless a subclass overrides it.
		/// </summary>
		public virtual void PeerDidChangeState(GKSession session, string peerID, GKPeerConnectionState state)
		{
		}
#endregion
	}
}
