/*
 * Wraps a native GameKit session that is addressed by a string id (Uuid). Each property and method
 * forwards that id and its arguments to a DllImport entry point. Wrapper objects are passed by
 * their own ids, and nulls are sent as empty strings. Native delegate callbacks come back through
 * a GKSessionDelegate. The four C# events lazily create one private _GKSessionDelegate, install it
 * as the native delegate, and chain handlers onto it, so subscribing installs it in place of any
 * Delegate assigned directly.
 */
using System;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{
	public class GKSession : NSObject
	{
#region Constants
		public const string ErrorDomain = "com.apple.gamekit.GKSessionErrorDomain";
#endregion
		
#region Static API

#region Internal

#endregion

		/// <summary>
		/// Asks the native runtime whether GKSession instances answer the given Objective-C
		/// selector. The class name is fixed, so only the selector varies.
		/// </summary>
		public static bool InstancesRespondToSelector(string selectorName)
		{
			return UP_NSObject_instancesRespondToSelector("GKSession", selectorName);
		}

		/// <summary>
		/// Uses a response to "init", which every NSObject subclass has, as a test that the native
		/// class exists.
		/// </summary>
		public static bool ClassExists
		{
			get {
				return InstancesRespondToSelector("init");
			}
		}

#endregion

#region Events

		/// <summary>
		/// Single forwarding delegate shared by all four events. It is created on the first
		/// subscription to any of them and then reused, so later subscriptions only extend its
		/// handler lists.
		/// </summary>
		private _GKSessionDelegate _Delegate;

		/// <summary>
		/// Carries the peer id and error that the native connection-failure callback reports.
		/// </summary>
		public class ConnectionWithPeerFailedEventArgs : EventArgs
		{
			public readonly string peerID;
			public readonly Foundation.NSError error;

			public ConnectionWithPeerFailedEventArgs(string peerID, Foundation.NSError error)
			{
				this.peerID = peerID;
				this.error = error;
			}
		}

		public event EventHandler<ConnectionWithPeerFailedEventArgs> ConnectionWithPeerFailed
		{
			add
			{
				// Created lazily, so a session with no event subscribers keeps whatever native
				// delegate it already has.
				if(_Delegate == null)
				{
					_Delegate = new _GKSessionDelegate();
				}
				// Reads the current native delegate back and reinstalls the wrapper when something
				// else is set. This means a Delegate assigned after an earlier subscription is
				// replaced again on the next subscription.
				if(Delegate != _Delegate)
				{
					Delegate = _Delegate;
				}
				_Delegate._ConnectionWithPeerFailedHandlers += value;
			}
			remove
			{
				// Removing before any add does nothing. The wrapper stays installed as the native
				// delegate even after its last handler is removed.
				if(_Delegate != null)
				{
					_Delegate._ConnectionWithPeerFailedHandlers -= value;
				}
			}
		}

		public class DidFailEventArgs : EventArgs
		{
			public readonly Foundation.NSError error;

			public DidFailEventArgs(Foundation.NSError error)
			{
				this.error = error;
			}
		}

		/// <summary>
		/// Subscribes through the same shared wrapper and install steps as
		/// ConnectionWithPeerFailed.
		/// </summary>
		public event EventHandler<DidFailEventArgs> DidFail
		{
			add
			{
				if(_Delegate == null)
				{
					_Delegate = new _GKSessionDelegate();
				}
				if(Delegate != _Delegate)
				{
					Delegate = _Delegate;
				}
				_Delegate._DidFailHandlers += value;
			}
			remove
			{
				if(_Delegate != null)
				{
					_Delegate._DidFailHandlers -= value;
				}
			}
		}

		public class DidReceiveConnectionRequestFromPeerEventArgs : EventArgs
		{
			public readonly string peerID;

			public DidReceiveConnectionRequestFromPeerEventArgs(string peerID)
			{
				this.peerID = peerID;
			}
		}

		/// <summary>
		/// Same install-then-chain steps as the other events; the handler receives the requesting
		/// peer's id.
		/// </summary>
		public event EventHandler<DidReceiveConnectionRequestFromPeerEventArgs> DidReceiveConnectionRequestFromPeer
		{
			add
			{
				if(_Delegate == null)
				{
					_Delegate = new _GKSessionDelegate();
				}
				if(Delegate != _Delegate)
				{
					Delegate = _Delegate;
				}
				_Delegate._DidReceiveConnectionRequestFromPeerHandlers += value;
			}
			remove
			{
				if(_Delegate != null)
				{
					_Delegate._DidReceiveConnectionRequestFromPeerHandlers -= value;
				}
			}
		}

		public class PeerDidChangeStateEventArgs : EventArgs
		{
			public readonly string peerID;
			public readonly GKPeerConnectionState state;

			public PeerDidChangeStateEventArgs(string peerID, GKPeerConnectionState state)
			{
				this.peerID = peerID;
				this.state = state;
			}
		}

		/// <summary>
		/// Same install-then-chain steps; the args carry the peer id and its new connection state.
		/// </summary>
		public event EventHandler<PeerDidChangeStateEventArgs> PeerDidChangeState
		{
			add
			{
				if(_Delegate == null)
				{
					_Delegate = new _GKSessionDelegate();
				}
				if(Delegate != _Delegate)
				{
					Delegate = _Delegate;
				}
				_Delegate._PeerDidChangeStateHandlers += value;
			}
			remove
			{
				if(_Delegate != null)
				{
					_Delegate._PeerDidChangeStateHandlers -= value;
				}
			}
		}

		/// <summary>
		/// Overrides every GKSessionDelegate callback, so the base class's override detection
		/// registers all four with the native side. Each override wraps its arguments in an
		/// EventArgs object and raises the matching handler list with the session as sender.
		/// </summary>
		internal class _GKSessionDelegate : GKSessionDelegate
		{
			internal System.EventHandler<ConnectionWithPeerFailedEventArgs> _ConnectionWithPeerFailedHandlers;
			internal System.EventHandler<DidFailEventArgs> _DidFailHandlers;
			internal System.EventHandler<DidReceiveConnectionRequestFromPeerEventArgs> _DidReceiveConnectionRequestFromPeerHandlers;
			internal System.EventHandler<PeerDidChangeStateEventArgs> _PeerDidChangeStateHandlers;

			public _GKSessionDelegate() : base() {}

			public override void ConnectionWithPeerFailed(GKSession session, string peerID, Foundation.NSError error)
			{
				// A null list means nobody subscribed or every handler was removed, so the
				// callback is dropped.
				if(_ConnectionWithPeerFailedHandlers != null)
				{
					_ConnectionWithPeerFailedHandlers(session, new ConnectionWithPeerFailedEventArgs(peerID, error));
				}
			}

			public override void DidFail(GKSession session, Foundation.NSError error)
			{
				if(_DidFailHandlers != null)
				{
					_DidFailHandlers(session, new DidFailEventArgs(error));
				}
			}

			public override void DidReceiveConnectionRequestFromPeer(GKSession session, string peerID)
			{
				if(_DidReceiveConnectionRequestFromPeerHandlers != null)
				{
					_DidReceiveConnectionRequestFromPeerHandlers(session, new DidReceiveConnectionRequestFromPeerEventArgs(peerID));
				}
			}

			public override void PeerDidChangeState(GKSession session, string peerID, GKPeerConnectionState state)
			{
				if(_PeerDidChangeStateHandlers != null)
				{
					_PeerDidChangeStateHandlers(session, new PeerDidChangeStateEventArgs(peerID, state));
				}
			}
		}
#endregion

#region Constructors

		/// <summary>
		/// Leaves the wrapper unbound; no native object is created or attached here.
		/// </summary>
		public GKSession(_IosBaseClass._NewHelper helper) : base(helper) {}
		/// <summary>
		/// Binds this wrapper to an already existing native object identified by uuid instead of
		/// allocating a new one.
		/// </summary>
		public GKSession(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init ("GKSession", uuid); }

		public GKSession() : base(_IosBaseClass._newHelper)
		{
			// Allocates and initializes a native GKSession. A null or empty id is treated as
			// failure: the wrapper keeps a null _uuid and is not passed to _Init.
			string uuid = _IosBaseClass.UP_NSObject_alloc_init("GKSession");
			if(uuid != null && uuid.Length > 0)
			{
				_Init ("GKSession", uuid);
			}
			else
			{
				_uuid = null;
			}
		}

		/// <summary>
		/// Runs GameKitXT._Init once, before the first instance is created or any static member is
		/// used.
		/// </summary>
		static GKSession()
		{
			GameKitXT._Init();
		}
#endregion

#region Instance API
		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_get_available")]
		protected static extern bool UP_GKSession_get_available(string objUuid);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_set_available")]
		protected static extern void UP_GKSession_set_available(string objUuid, bool value);

		/// <summary>
		/// Each get and set is a round trip to the native object; nothing is cached on the managed
		/// side.
		/// </summary>
		public virtual bool available
		{
			get
			{
				return UP_GKSession_get_available(Uuid);
			}
			set
			{
				UP_GKSession_set_available(Uuid, value);
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_get_delegate")]
		protected static extern string UP_GKSession_get_delegate(string objUuid);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_set_delegate")]
		protected static extern void UP_GKSession_set_delegate(string objUuid, string value);

		public virtual GKSessionDelegate Delegate
		{
			get
			{
				// Wraps the id the native side reports through _ObjectCache. The as-cast yields
				// null if the cached object is not a GKSessionDelegate.
				return _ObjectCache._Create( typeof(GKSessionDelegate), UP_GKSession_get_delegate(Uuid) ) as GKSessionDelegate;
			}
			set
			{
				// Setting null clears the native delegate by sending an empty id.
				UP_GKSession_set_delegate(Uuid, (value != null) ? value.Uuid : "");
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_get_disconnectTimeout")]
		protected static extern double UP_GKSession_get_disconnectTimeout(string objUuid);

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_set_disconnectTimeout")]
		protected static extern void UP_GKSession_set_disconnectTimeout(string objUuid, double value);

		public virtual double disconnectTimeout
		{
			get
			{
				return UP_GKSession_get_disconnectTimeout(Uuid);
			}
			set
			{
				UP_GKSession_set_disconnectTimeout(Uuid, value);
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_get_displayName")]
		protected static extern string UP_GKSession_get_displayName(string objUuid);

		public virtual string displayName
		{
			get
			{
				return UP_GKSession_get_displayName(Uuid);
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_get_peerID")]
		protected static extern string UP_GKSession_get_peerID(string objUuid);

		public virtual string peerID
		{
			get
			{
				return UP_GKSession_get_peerID(Uuid);
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_get_sessionID")]
		protected static extern string UP_GKSession_get_sessionID(string objUuid);

		public virtual string sessionID
		{
			get
			{
				return UP_GKSession_get_sessionID(Uuid);
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_get_sessionMode")]
		protected static extern int UP_GKSession_get_sessionMode(string objUuid);

		public virtual GKSessionMode sessionMode
		{
			get
			{
				// The native side returns the mode as an int, which is cast straight to the enum
				// with no range check.
				return (GKSessionMode)UP_GKSession_get_sessionMode(Uuid);
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_acceptConnectionFromPeer_error_")]
		protected static extern bool UP_GKSession_acceptConnectionFromPeer_error_(string objUuid, string peerID, string error);

		public virtual bool AcceptConnectionFromPeer(string peerID, Foundation.NSError error)
		{
			// The error wrapper is passed by its id, or an empty string when null. The returned
			// boolean is the native call's result, passed through unchanged.
			return UP_GKSession_acceptConnectionFromPeer_error_(Uuid, peerID, (error != null) ? error.Uuid : "");
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_cancelConnectToPeer_")]
		protected static extern void UP_GKSession_cancelConnectToPeer_(string objUuid, string peerID);

		public virtual void CancelConnectToPeer(string peerID)
		{
			UP_GKSession_cancelConnectToPeer_(Uuid, peerID);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_connectToPeer_withTimeout_")]
		protected static extern void UP_GKSession_connectToPeer_withTimeout_(string objUuid, string peerID, double timeout);

		public virtual void ConnectToPeer(string peerID, double timeout)
		{
			UP_GKSession_connectToPeer_withTimeout_(Uuid, peerID, timeout);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_denyConnectionFromPeer_")]
		protected static extern void UP_GKSession_denyConnectionFromPeer_(string objUuid, string peerID);

		public virtual void DenyConnectionFromPeer(string peerID)
		{
			UP_GKSession_denyConnectionFromPeer_(Uuid, peerID);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_disconnectFromAllPeers")]
		protected static extern void UP_GKSession_disconnectFromAllPeers(string objUuid);

		public virtual void DisconnectFromAllPeers()
		{
			UP_GKSession_disconnectFromAllPeers(Uuid);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_disconnectPeerFromAllPeers_")]
		protected static extern void UP_GKSession_disconnectPeerFromAllPeers_(string objUuid, string peerID);

		public virtual void DisconnectPeerFromAllPeers(string peerID)
		{
			UP_GKSession_disconnectPeerFromAllPeers_(Uuid, peerID);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_displayNameForPeer_")]
		protected static extern string UP_GKSession_displayNameForPeer_(string objUuid, string peerID);

		public virtual string DisplayNameForPeer(string peerID)
		{
			return UP_GKSession_displayNameForPeer_(Uuid, peerID);
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_alloc_initWithSessionID_displayName_sessionMode_")]
		protected static extern string UP_GKSession_alloc_initWithSessionID_displayName_sessionMode_(string className, string sessionID, string name, int mode);

		/// <summary>
		/// Creates the native session with the given id, display name and mode, sending the enum as
		/// its int value. As in the parameterless constructor, a null or empty id leaves _uuid
		/// null.
		/// </summary>
		public GKSession(string sessionID, string name, GKSessionMode mode) : base(_IosBaseClass._newHelper)
		{
			string uuid = UP_GKSession_alloc_initWithSessionID_displayName_sessionMode_("GKSession", sessionID, name, (int)mode);
			if(uuid != null && uuid.Length > 0)
			{
				_Init ("GKSession", uuid);
			}
			else
			{
				_uuid = null;
			}
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_peersWithConnectionState_")]
		protected static extern string UP_GKSession_peersWithConnectionState_(string objUuid, int state);

		public virtual object[] Peers(GKPeerConnectionState state)
		{
			// The native call returns the peer list as one serialized string, which _Serializer
			// decodes. The as-cast yields null if the decoded value is not an object array.
			return _Serializer._Deserialize(UP_GKSession_peersWithConnectionState_(Uuid, (int)state)) as object[];
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_sendData_toPeers_withDataMode_error_")]
		protected static extern bool UP_GKSession_sendData_toPeers_withDataMode_error_(string objUuid, string data, string peers, int mode, string error);

		public virtual bool SendData(Foundation.NSData data, object[] peers, GKSendDataMode mode, Foundation.NSError error)
		{
			// peers is serialized into one string for the native call, while data and error go by
			// their ids, with empty strings for null.
			return UP_GKSession_sendData_toPeers_withDataMode_error_(Uuid, (data != null) ? data.Uuid : "", _Serializer._Serialize(peers), (int)mode, (error != null) ? error.Uuid : "");
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_sendDataToAllPeers_withDataMode_error_")]
		protected static extern bool UP_GKSession_sendDataToAllPeers_withDataMode_error_(string objUuid, string data, int mode, string error);

		public virtual bool SendDataToAllPeers(Foundation.NSData data, GKSendDataMode mode, Foundation.NSError error)
		{
			// Same argument handling as SendData, but with no peer list.
			return UP_GKSession_sendDataToAllPeers_withDataMode_error_(Uuid, (data != null) ? data.Uuid : "", (int)mode, (error != null) ? error.Uuid : "");
		}

		[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint="UP_GKSession_setDataReceiveHandler_withContext_")]
		protected static extern void UP_GKSession_setDataReceiveHandler_withContext_(string objUuid, string handler, string context);

		public virtual void SetDataReceiveHandler(GKSessionDataDelegate handler, string context)
		{
			// The handler goes by its id, or an empty string for null, and context is passed
			// through as a plain string.
			UP_GKSession_setDataReceiveHandler_withContext_(Uuid, (handler != null) ? handler.Uuid : "", context);
		}
#endregion
	}
}
