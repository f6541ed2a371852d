/*
 * Wraps a native GameKit voice chat service object that is identified by a Uuid string. Each
 * instance property and method forwards to a native entry point and passes this.Uuid first, while
 * the static members query the native class directly. Objects coming in are turned into wrappers
 * by _ObjectCache._Create; objects going out are sent as their Uuid, or as an empty string when
 * null. A GKVoiceChatClient assigned to client receives the service's callbacks. In GameKit's
 * design, data that client is asked to send reaches the other device's service through
 * ReceivedData or ReceivedRealTimeData.
 */
#region NativeBuildPostProcessor

using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit {
	
	#region GKVoiceChatService Class
	
	public class GKVoiceChatService : NSObject	{
		public const string ErrorDomain = "GKVoiceChatServiceErrorDomain";
	
		#region Constructors

		/// <summary>
		/// Takes only a helper and does not call _Init, so no native object is attached here.
		/// </summary>
		public GKVoiceChatService (_NewHelper helper) : base(helper) { }
		/// <summary>
		/// Attaches this wrapper to the existing native object whose uuid is given.
		/// </summary>
		public GKVoiceChatService (_NewHelper helper, string uuid) : base(helper) { _Init ("GKVoiceChatService", uuid); }
		
		/// <summary>
		/// Allocates and initializes a new native object. If the returned uuid is null or empty,
		/// _Init is skipped and _uuid is set to null, which leaves the wrapper without a native
		/// object.
		/// </summary>
		public GKVoiceChatService () : base (_newHelper) {
			string uuid = UP_NSObject_alloc_init ("GKVoiceChatService");
			if (uuid != null && uuid.Length > 0) {
				_Init ("GKVoiceChatService", uuid);
			}
			else {
				_uuid = null;
			}
		}

		#endregion
		
		/// <summary>
		/// Runs GameKitXT._Init once, before the first instance is created or any static member of
		/// this class is used.
		/// </summary>
		static GKVoiceChatService() { GameKitXT._Init(); }

		#region Native
		
		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.String UP_GKVoiceChatService_defaultVoiceChatService();

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Boolean UP_GKVoiceChatService_isVoIPAllowed();

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.String UP_GKVoiceChatService_get_client(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_set_client(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Boolean UP_GKVoiceChatService_get_inputMeteringEnabled(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_set_inputMeteringEnabled(string objUuid, System.Boolean value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Single UP_GKVoiceChatService_get_inputMeterLevel(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Boolean UP_GKVoiceChatService_get_microphoneMuted(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_set_microphoneMuted(string objUuid, System.Boolean value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Boolean UP_GKVoiceChatService_get_outputMeteringEnabled(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_set_outputMeteringEnabled(string objUuid, System.Boolean value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Single UP_GKVoiceChatService_get_outputMeterLevel(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Single UP_GKVoiceChatService_get_remoteParticipantVolume(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_set_remoteParticipantVolume(string objUuid, System.Single value);

		/// <summary>
		/// The native error parameters take an NSError Uuid string, and the boolean results are
		/// returned unchanged.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Boolean UP_GKVoiceChatService_acceptCallID_error_(string objUuid, System.Int32 callID, string error);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_denyCallID_(string objUuid, System.Int32 callID);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_receivedData_fromParticipantID_(string objUuid, string arbitraryData, string participantID);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_receivedRealTimeData_fromParticipantID_(string objUuid, string audio, string participantID);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern System.Boolean UP_GKVoiceChatService_startVoiceChatWithParticipantID_error_(string objUuid, string participantID, string error);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		protected static extern void UP_GKVoiceChatService_stopVoiceChatWithParticipantID_(string objUuid, string participantID);

		#endregion

		#region Properties
	
		/// <summary>
		/// Asks the native runtime whether GKVoiceChatService instances respond to the named
		/// selector.
		/// </summary>
		public static System.Boolean InstancesRespondToSelector(string selectorName) {
			return NSObject.UP_NSObject_instancesRespondToSelector("GKVoiceChatService", selectorName);
		}
		
		/// <summary>
		/// True when instances respond to init, which serves as a check that the native class
		/// exists at run time.
		/// </summary>
		public static System.Boolean ClassExists {
			get { return GKVoiceChatService.InstancesRespondToSelector("init"); }
		}
		
		#endregion

		#region Static Methods

		/// <summary>
		/// Native code returns the shared service's uuid, which _ObjectCache._Create turns into a
		/// wrapper; the as cast yields null if the created object is not a GKVoiceChatService.
		/// </summary>
		public static GKVoiceChatService DefaultVoiceChatService() {
			string uuid = UP_GKVoiceChatService_defaultVoiceChatService();
			return _ObjectCache._Create(typeof(GKVoiceChatService), uuid) as GKVoiceChatService;
		}

		public static System.Boolean IsVoIPAllowed() {
			return UP_GKVoiceChatService_isVoIPAllowed();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The getter resolves the returned uuid through _ObjectCache as a GKVoiceChatClient. The
		/// setter sends the client's Uuid, or an empty string when the value is null.
		/// </summary>
		public virtual GKVoiceChatClient client {
			get {
				string uuid = UP_GKVoiceChatService_get_client(this.Uuid);
				return _ObjectCache._Create(typeof(GKVoiceChatClient), uuid) as GKVoiceChatClient;
			}
			set { UP_GKVoiceChatService_set_client(this.Uuid, value != null ? value.Uuid : ""); }
		}

		public virtual System.Boolean inputMeteringEnabled {
			get {
				return UP_GKVoiceChatService_get_inputMeteringEnabled(this.Uuid);
			}
			set { UP_GKVoiceChatService_set_inputMeteringEnabled(this.Uuid, value); }
		}

		/// <summary>
		/// Read-only: there is no native setter for either meter level.
		/// </summary>
		public virtual System.Single inputMeterLevel {
			get {
				return UP_GKVoiceChatService_get_inputMeterLevel(this.Uuid);
			}
		}

		public virtual System.Boolean microphoneMuted {
			get {
				return UP_GKVoiceChatService_get_microphoneMuted(this.Uuid);
			}
			set { UP_GKVoiceChatService_set_microphoneMuted(this.Uuid, value); }
		}

		public virtual System.Boolean outputMeteringEnabled {
			get {
				return UP_GKVoiceChatService_get_outputMeteringEnabled(this.Uuid);
			}
			set { UP_GKVoiceChatService_set_outputMeteringEnabled(this.Uuid, value); }
		}

		public virtual System.Single outputMeterLevel {
			get {
				return UP_GKVoiceChatService_get_outputMeterLevel(this.Uuid);
			}
		}

		public virtual System.Single remoteParticipantVolume {
			get {
				return UP_GKVoiceChatService_get_remoteParticipantVolume(this.Uuid);
			}
			set { UP_GKVoiceChatService_set_remoteParticipantVolume(this.Uuid, value); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sends the NSError's Uuid, or an empty string when it is null, and returns the native
		/// boolean result. Nothing is written back to the caller's error argument.
		/// </summary>
		public virtual System.Boolean AcceptCallID(System.Int32 callID, NSError error) {
			return UP_GKVoiceChatService_acceptCallID_error_(this.Uuid, callID, error != null ? error.Uuid : "");
		}

		/// <summary>
		/// Passes callID through unchanged and returns nothing, so there is no success result to
		/// check.
		/// </summary>
		public virtual void DenyCallID(System.Int32 callID) {
			UP_GKVoiceChatService_denyCallID_(this.Uuid, callID);
		}

		/// <summary>
		/// arbitraryData travels as its Uuid, or as an empty string when null, while participantID
		/// is passed as given.
		/// </summary>
		public virtual void ReceivedData(NSData arbitraryData, System.String participantID) {
			UP_GKVoiceChatService_receivedData_fromParticipantID_(this.Uuid, arbitraryData != null ? arbitraryData.Uuid : "", participantID);
		}

		/// <summary>
		/// Same forwarding as ReceivedData, but through the real-time native entry point.
		/// </summary>
		public virtual void ReceivedRealTimeData(NSData audio, System.String participantID) {
			UP_GKVoiceChatService_receivedRealTimeData_fromParticipantID_(this.Uuid, audio != null ? audio.Uuid : "", participantID);
		}

		/// <summary>
		/// Like AcceptCallID, it passes the error as a Uuid, or an empty string when null, and
		/// returns the native boolean result.
		/// </summary>
		public virtual System.Boolean StartVoiceChat(System.String participantID, NSError error) {
			return UP_GKVoiceChatService_startVoiceChatWithParticipantID_error_(this.Uuid, participantID, error != null ? error.Uuid : "");
		}

		/// <summary>
		/// Forwards participantID unchanged and returns no result.
		/// </summary>
		public virtual void StopVoiceChat(System.String participantID) {
			UP_GKVoiceChatService_stopVoiceChatWithParticipantID_(this.Uuid, participantID);
		}


		#endregion
	}
	
	#endregion

}
#endregion
