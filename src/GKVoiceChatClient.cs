/*
 * Bridges the native GameKit voice chat client protocol to C#. A subclass must supply
 * ParticipantID and Send and may override the other callbacks. When _InitImplementedMethods runs,
 * it binds each required method, and each virtual one the subclass actually overrides, to a
 * delegate. That delegate is kept in a _ref field and handed to a write-only property. Each
 * property setter stores the delegate in _CallbackCache together with a static unpacking callback,
 * then passes the returned key to the native setter for this object's Uuid. When native code later
 * fires, the unpacking callback rebuilds the typed arguments from a string-keyed dictionary and
 * invokes the stored delegate.
 */
#region NativeBuildPostProcessor

using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit {
	
	#region Delegate GKVoiceChatClient
	
	/// <summary>
	/// Abstract because ParticipantID and Send have no default body, while the other five callbacks
	/// are empty virtual methods that are only registered when a subclass overrides them.
	/// </summary>
	public abstract class GKVoiceChatClient : _IosBaseDelegate	{
		/// <summary>
		/// Runs GameKitXT._Init once, before the first instance is created or any static member of
		/// this class is used.
		/// </summary>
		static GKVoiceChatClient() { GameKitXT._Init(); }

		#region Native

		/// <summary>
		/// Each native setter takes this object's Uuid and a callback key string, and the seven
		/// entry points match the seven handler properties below one to one.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatClient_set__participantID_handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatClient_set__voiceChatService_didNotStartWithParticipantID_error__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatClient_set__voiceChatService_didReceiveInvitationFromParticipantID_callID__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatClient_set__voiceChatService_didStartWithParticipantID__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatClient_set__voiceChatService_didStopWithParticipantID_error__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatClient_set__voiceChatService_sendData_toParticipantID__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatClient_set__voiceChatService_sendRealTimeData_toParticipantID__handler(string objUuid, string value);

		#endregion
		
		/// <summary>
		/// The _ref fields hold the bound delegates that were given to the setters, so this
		/// instance keeps a reference to each registered handler. An optional one stays null when
		/// the subclass does not override its method.
		/// </summary>
		System.Func<System.String> _participantID_handler_ref;

		System.Action<GKVoiceChatService, System.String, NSError> _voiceChatService_didNotStartWithParticipantID_error__handler_ref;

		System.Action<GKVoiceChatService, System.String, System.Int32> _voiceChatService_didReceiveInvitationFromParticipantID_callID__handler_ref;

		System.Action<GKVoiceChatService, System.String> _voiceChatService_didStartWithParticipantID__handler_ref;

		System.Action<GKVoiceChatService, System.String, NSError> _voiceChatService_didStopWithParticipantID_error__handler_ref;

		System.Action<GKVoiceChatService, NSData, System.String> _voiceChatService_sendData_toParticipantID__handler_ref;

		System.Action<GKVoiceChatService, NSData, System.String> _voiceChatService_sendRealTimeData_toParticipantID__handler_ref;

		/// <summary>
		/// Registers under the native class name UP_GKVoiceChatClient, while the protected overload
		/// lets a derived wrapper pass its own helper and class name.
		/// </summary>
		public GKVoiceChatClient () : base(_newHelper, "UP_GKVoiceChatClient") { }
		protected GKVoiceChatClient(_NewHelper helper, string className) : base(helper, className) { }
		
		/// <summary>
		/// Calls the base first and then binds the handlers. The selector names gathered in
		/// optional are sent to native code in a single call, and only after every check has run.
		/// </summary>
		protected override void _InitImplementedMethods() {
			base._InitImplementedMethods ();
			System.Type self = typeof(GKVoiceChatClient);
			System.Collections.Generic.List<string> optional = new System.Collections.Generic.List<string> ();

			// ParticipantID is abstract and must always be answered, so it is wired with no
			// override check and is never listed as optional.
			this._participantID_handler_ref = this.ParticipantID;
			this._participantID_handler = this._participantID_handler_ref;
			// Creating a delegate from a virtual method binds the most derived override, so its
			// DeclaringType equals GKVoiceChatClient only when the subclass kept the empty
			// default. For example, a subclass that overrides DidNotStart yields the subclass type
			// here, so the handler is wired and its selector is added to optional.
			if (new System.Action<GKVoiceChatService, System.String, NSError>(this.DidNotStart).Method.DeclaringType != self) {
				this._voiceChatService_didNotStartWithParticipantID_error__handler_ref = this.DidNotStart;
				this._voiceChatService_didNotStartWithParticipantID_error__handler = this._voiceChatService_didNotStartWithParticipantID_error__handler_ref;
				optional.Add("voiceChatService:didNotStartWithParticipantID:error:");
			}
			if (new System.Action<GKVoiceChatService, System.String, System.Int32>(this.DidReceiveInvitation).Method.DeclaringType != self) {
				this._voiceChatService_didReceiveInvitationFromParticipantID_callID__handler_ref = this.DidReceiveInvitation;
				this._voiceChatService_didReceiveInvitationFromParticipantID_callID__handler = this._voiceChatService_didReceiveInvitationFromParticipantID_callID__handler_ref;
				optional.Add("voiceChatService:didReceiveInvitationFromParticipantID:callID:");
			}
			if (new System.Action<GKVoiceChatService, System.String>(this.DidStart).Method.DeclaringType != self) {
				this._voiceChatService_didStartWithParticipantID__handler_ref = this.DidStart;
				this._voiceChatService_didStartWithParticipantID__handler = this._voiceChatService_didStartWithParticipantID__handler_ref;
				optional.Add("voiceChatService:didStartWithParticipantID:");
			}
			if (new System.Action<GKVoiceChatService, System.String, NSError>(this.DidStop).Method.DeclaringType != self) {
				this._voiceChatService_didStopWithParticipantID_error__handler_ref = this.DidStop;
				this._voiceChatService_didStopWithParticipantID_error__handler = this._voiceChatService_didStopWithParticipantID_error__handler_ref;
				optional.Add("voiceChatService:didStopWithParticipantID:error:");
			}
			
			{
				// Send is abstract, so like ParticipantID it is wired without an override check
				// and is never added to optional.
				this._voiceChatService_sendData_toParticipantID__handler_ref = this.Send;
				this._voiceChatService_sendData_toParticipantID__handler = this._voiceChatService_sendData_toParticipantID__handler_ref;
			}
			
			// SendRealTime is virtual, so it gets the same override check as the other optional
			// callbacks.
			if (new System.Action<GKVoiceChatService, NSData, System.String>(this.SendRealTime).Method.DeclaringType != self) {
				this._voiceChatService_sendRealTimeData_toParticipantID__handler_ref = this.SendRealTime;
				this._voiceChatService_sendRealTimeData_toParticipantID__handler = this._voiceChatService_sendRealTimeData_toParticipantID__handler_ref;
				optional.Add("voiceChatService:sendRealTimeData:toParticipantID:");
			}
			
			// Skipped when nothing optional is overridden; for example, a subclass implementing
			// only ParticipantID and Send makes no call here. Otherwise the list is serialized and
			// registered against this object's Uuid.
			if (optional.Count > 0) {
				_IosBaseDelegate.UP_ProtocolBase_add_optionals(this.Uuid, _Serializer._Serialize(optional));
			}
		}

		#region Properties

		/// <summary>
		/// Write-only. A non-null delegate is stored in _CallbackCache along with its unpacking
		/// callback, and the returned key goes to native code; a null delegate sends an empty
		/// string in place of a key.
		/// </summary>
		System.Func<System.String> _participantID_handler {
			set {
				UP_GKVoiceChatClient_set__participantID_handler (this.Uuid, value != null ? _CallbackCache._Add(_set__participantID_handler_value_callback, value, this) : "");
			}
		}		
		/// <summary>
		/// The only unpacking callback that returns a value: it invokes the subclass's
		/// ParticipantID and serializes the resulting string for native code. The args dictionary
		/// is not read.
		/// </summary>
		private static object _set__participantID_handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) {
			var _callback = _callbackGeneric as System.Func<System.String>;
			return _Serializer._Serialize(_callback());
		}

		System.Action<GKVoiceChatService, System.String, NSError> _voiceChatService_didNotStartWithParticipantID_error__handler {
			set {
				UP_GKVoiceChatClient_set__voiceChatService_didNotStartWithParticipantID_error__handler (this.Uuid, value != null ? _CallbackCache._Add(_set__voiceChatService_didNotStartWithParticipantID_error__handler_value_callback, value, this) : "");
			}
		}		
		/// <summary>
		/// Rebuilds the arguments from the keys voiceChatService, participantID and error, then
		/// returns null because the callback has no result.
		/// </summary>
		private static object _set__voiceChatService_didNotStartWithParticipantID_error__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) {
			var _callback = _callbackGeneric as System.Action<GKVoiceChatService, System.String, NSError>;
			// Object arguments arrive as Uuid strings and are resolved through
			// _ObjectCache._Create, while participantID is taken as a plain string. Each key must
			// be present, because the Dictionary indexer throws KeyNotFoundException otherwise.
			GKVoiceChatService voiceChatService = _ObjectCache._Create(typeof(GKVoiceChatService), args["voiceChatService"] as string) as GKVoiceChatService;
			System.String participantID = args["participantID"] as string;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(voiceChatService, participantID, error);

			return null;
		}

		System.Action<GKVoiceChatService, System.String, System.Int32> _voiceChatService_didReceiveInvitationFromParticipantID_callID__handler {
			set {
				UP_GKVoiceChatClient_set__voiceChatService_didReceiveInvitationFromParticipantID_callID__handler (this.Uuid, value != null ? _CallbackCache._Add(_set__voiceChatService_didReceiveInvitationFromParticipantID_callID__handler_value_callback, value, this) : "");
			}
		}		
		/// <summary>
		/// Same unpacking pattern as above, except that the third argument is a numeric call
		/// identifier rather than an object Uuid.
		/// </summary>
		private static object _set__voiceChatService_didReceiveInvitationFromParticipantID_callID__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) {
			var _callback = _callbackGeneric as System.Action<GKVoiceChatService, System.String, System.Int32>;
			GKVoiceChatService voiceChatService = _ObjectCache._Create(typeof(GKVoiceChatService), args["voiceChatService"] as string) as GKVoiceChatService;
			System.String participantID = args["participantID"] as string;
			// callID may arrive boxed as another numeric type or as text. Convert.ChangeType
			// turns, for example, a boxed long 42 or the string "42" into Int32 42, and it throws
			// OverflowException for values outside the Int32 range and FormatException for
			// non-numeric text.
			System.Int32 callID = (System.Int32)System.Convert.ChangeType(args["callID"], typeof(System.Int32));
			_callback(voiceChatService, participantID, callID);

			return null;
		}

		System.Action<GKVoiceChatService, System.String> _voiceChatService_didStartWithParticipantID__handler {
			set {
				UP_GKVoiceChatClient_set__voiceChatService_didStartWithParticipantID__handler (this.Uuid, value != null ? _CallbackCache._Add(_set__voiceChatService_didStartWithParticipantID__handler_value_callback, value, this) : "");
			}
		}		
		/// <summary>
		/// Takes only two arguments, voiceChatService and participantID, and returns null.
		/// </summary>
		private static object _set__voiceChatService_didStartWithParticipantID__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) {
			var _callback = _callbackGeneric as System.Action<GKVoiceChatService, System.String>;
			GKVoiceChatService voiceChatService = _ObjectCache._Create(typeof(GKVoiceChatService), args["voiceChatService"] as string) as GKVoiceChatService;
			System.String participantID = args["participantID"] as string;
			_callback(voiceChatService, participantID);

			return null;
		}

		System.Action<GKVoiceChatService, System.String, NSError> _voiceChatService_didStopWithParticipantID_error__handler {
			set {
				UP_GKVoiceChatClient_set__voiceChatService_didStopWithParticipantID_error__handler (this.Uuid, value != null ? _CallbackCache._Add(_set__voiceChatService_didStopWithParticipantID_error__handler_value_callback, value, this) : "");
			}
		}		
		/// <summary>
		/// Unpacked exactly like the didNotStart callback, using the same three keys, but it is
		/// routed to DidStop.
		/// </summary>
		private static object _set__voiceChatService_didStopWithParticipantID_error__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) {
			var _callback = _callbackGeneric as System.Action<GKVoiceChatService, System.String, NSError>;
			GKVoiceChatService voiceChatService = _ObjectCache._Create(typeof(GKVoiceChatService), args["voiceChatService"] as string) as GKVoiceChatService;
			System.String participantID = args["participantID"] as string;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(voiceChatService, participantID, error);

			return null;
		}

		System.Action<GKVoiceChatService, NSData, System.String> _voiceChatService_sendData_toParticipantID__handler {
			set {
				UP_GKVoiceChatClient_set__voiceChatService_sendData_toParticipantID__handler (this.Uuid, value != null ? _CallbackCache._Add(_set__voiceChatService_sendData_toParticipantID__handler_value_callback, value, this) : "");
			}
		}		
		/// <summary>
		/// data arrives as an NSData Uuid and is passed before participantID, matching the
		/// parameter order of Send.
		/// </summary>
		private static object _set__voiceChatService_sendData_toParticipantID__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) {
			var _callback = _callbackGeneric as System.Action<GKVoiceChatService, NSData, System.String>;
			GKVoiceChatService voiceChatService = _ObjectCache._Create(typeof(GKVoiceChatService), args["voiceChatService"] as string) as GKVoiceChatService;
			NSData data = _ObjectCache._Create(typeof(NSData), args["data"] as string) as NSData;
			System.String participantID = args["participantID"] as string;
			_callback(voiceChatService, data, participantID);

			return null;
		}

		System.Action<GKVoiceChatService, NSData, System.String> _voiceChatService_sendRealTimeData_toParticipantID__handler {
			set {
				UP_GKVoiceChatClient_set__voiceChatService_sendRealTimeData_toParticipantID__handler (this.Uuid, value != null ? _CallbackCache._Add(_set__voiceChatService_sendRealTimeData_toParticipantID__handler_value_callback, value, this) : "");
			}
		}		
		/// <summary>
		/// Same unpacking as the sendData callback, but it invokes SendRealTime; it is only
		/// reachable if that method was overridden.
		/// </summary>
		private static object _set__voiceChatService_sendRealTimeData_toParticipantID__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) {
			var _callback = _callbackGeneric as System.Action<GKVoiceChatService, NSData, System.String>;
			GKVoiceChatService voiceChatService = _ObjectCache._Create(typeof(GKVoiceChatService), args["voiceChatService"] as string) as GKVoiceChatService;
			NSData data = _ObjectCache._Create(typeof(NSData), args["data"] as string) as NSData;
			System.String participantID = args["participantID"] as string;
			_callback(voiceChatService, data, participantID);

			return null;
		}

		#endregion
		#region DelegateMethods
	
		/// <summary>
		/// Called by native code through the participantID handler, and the string it returns is
		/// serialized and sent back.
		/// </summary>
		public abstract System.String ParticipantID();

		/// <summary>
		/// Leaving any of these empty defaults unoverridden keeps its handler unregistered, so
		/// native code is not told about it.
		/// </summary>
		public virtual void DidNotStart(GKVoiceChatService voiceChatService, System.String participantID, NSError error) {}

		public virtual void DidReceiveInvitation(GKVoiceChatService voiceChatService, System.String participantID, System.Int32 callID) {}

		public virtual void DidStart(GKVoiceChatService voiceChatService, System.String participantID) {}

		public virtual void DidStop(GKVoiceChatService voiceChatService, System.String participantID, NSError error) {}

		/// <summary>
		/// Abstract and always wired: it receives data the service asks to have delivered to
		/// participantID.
		/// </summary>
		public abstract void Send(GKVoiceChatService voiceChatService, NSData data, System.String participantID);

		public virtual void SendRealTime(GKVoiceChatService voiceChatService, NSData data, System.String participantID) {}


		#endregion
	}
	
	#endregion

}
#endregion
