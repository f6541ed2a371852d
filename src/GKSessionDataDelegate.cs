/*
 * Base class for receivers of session data. A subclass implements Receive, and
 * _InitImplementedMethods registers it with the native delegate object through _CallbackCache.
 * When the native side delivers data, it calls the static callback with a dictionary of string
 * ids. The callback turns those ids into NSData and GKSession wrappers and invokes Receive.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{
	public abstract class GKSessionDataDelegate : _IosBaseDelegate
	{
#region Static API

#region Internal

#endregion
#endregion

#region Constructors

		public GKSessionDataDelegate() : base(_IosBaseClass._newHelper, "UP_GKSessionDataDelegate")
		{
		}

		protected GKSessionDataDelegate(_IosBaseClass._NewHelper helper, string className) : base(helper, className) {}

		static GKSessionDataDelegate()
		{
			GameKitXT._Init();
		}
#endregion

#region Instance API
		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSessionDataDelegate_set__receiveData_fromPeer_inSession_context__handler")]
		protected static extern void UP_GKSessionDataDelegate_set__receiveData_fromPeer_inSession_context__handler(string objUuid, string value);

		protected override void _InitImplementedMethods()
		{
			base._InitImplementedMethods();

			// Receive is abstract, so it is registered with no override check, unlike the
			// callbacks in GKSessionDelegate. The _ref field keeps the bound delegate referenced
			// from this object as well.
			_receiveData_fromPeer_inSession_context__handler_ref = Receive;
			_receiveData_fromPeer_inSession_context__handler = _receiveData_fromPeer_inSession_context__handler_ref;
		}

		private Action<NSData, string, GKSession, string> _receiveData_fromPeer_inSession_context__handler_ref;
		private Action<NSData, string, GKSession, string> _receiveData_fromPeer_inSession_context__handler
		{
			set
			{
				// Write-only setter that registers value with _CallbackCache and passes the
				// returned key to the native setter, or an empty string for null.
				UP_GKSessionDataDelegate_set__receiveData_fromPeer_inSession_context__handler(Uuid, (value != null) ? _CallbackCache._Add(_set__receiveData_fromPeer_inSession_context__handler_value_callback, value, this) : "");
			}
		}
		/// <summary>
		/// Unpacks the "data", "peer", "session" and "context" entries. Object ids become wrappers
		/// through _ObjectCache, and plain strings pass through as they are. Returns null because
		/// the callback has no result.
		/// </summary>
		private static object _set__receiveData_fromPeer_inSession_context__handler_value_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			Action<NSData, string, GKSession, string> callback = _callbackGeneric as Action<NSData, string, GKSession, string>;
			NSData data = _ObjectCache._Create(typeof(NSData), args["data"] as string) as NSData;
			string peer = args["peer"] as string;
			GKSession session = _ObjectCache._Create(typeof(GKSession), args["session"] as string) as GKSession;
			string context = args["context"] as string;

			callback(data, peer, session, context);

			return null;
		}

		public abstract void Receive(NSData data, string peer, GKSession session, string context);
#endregion
	}
}
