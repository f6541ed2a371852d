namespace TELREVIK.iOS.Native.GameKit {
	/// <summary>
	/// Game kit constants.
	/// </summary>
	public static class GameKitConstants {
		/// <summary>
		/// Compared with an error's domain string to tell GameKit errors apart from other domains;
		/// the value must match the native domain name exactly.
		/// </summary>
		public const string GKErrorDomain = "GKErrorDomain";
	}
	
	/// <summary>
	/// An enumeration of GK voice chat service error codes
	/// </summary>
	/// <remarks>
	/// Corresponds to GKVoiceChat.h
	/// </remarks>
	public enum GKVoiceChatServiceError {
		/// <summary>
		/// Values mirror the native codes and are contiguous from 32000, so casting a native code
		/// stays valid only while these numbers are unchanged.
		/// </summary>
		InternalError                       = 32000,
		NoRemotePacketsError                = 32001,
		UnableToConnectError                = 32002,
		RemoteParticipantHangupError        = 32003,
		InvalidCallIDError                  = 32004,
		AudioUnavailableError               = 32005,
		UninitializedClientError            = 32006,
		ClientMissingRequiredMethodsError   = 32007,
		RemoteParticipantBusyError          = 32008,
		RemoteParticipantCancelledError     = 32009,
		RemoteParticipantResponseInvalidError   = 32010,
		RemoteParticipantDeclinedInviteError    = 32011,
		MethodCurrentlyInvalidError         = 32012,
		NetworkConfigurationError           = 32013,
		UnsupportedRemoteVersionError       = 32014,
		OutOfMemoryError                    = 32015,
		InvalidParameterError               = 32016		
	}
	
}

namespace TELREVIK.iOS.Native.GameKit {
	/// <summary>
	/// A player's connection to a real-time match (GKMatch.h).
	/// </summary>
	public enum GKPlayerConnectionState {
		Unknown         = 0,
		Connected       = 1,
		Disconnected    = 2
	}

	/// <summary>
	/// How a real-time match sends data (GKMatch.h).
	/// </summary>
	public enum GKMatchSendDataMode {
		Reliable        = 0,
		Unreliable      = 1
	}

	/// <summary>
	/// A nearby peer's state in a session (GKPublicConstants.h).
	/// </summary>
	public enum GKPeerConnectionState {
		Available       = 0,
		Unavailable     = 1,
		Connected       = 2,
		Disconnected    = 3,
		Connecting      = 4
	}

	/// <summary>
	/// The part a session plays (GKPublicConstants.h).
	/// </summary>
	public enum GKSessionMode {
		Server          = 0,
		Client          = 1,
		Peer            = 2
	}

	/// <summary>
	/// How a session sends data (GKPublicConstants.h).
	/// </summary>
	public enum GKSendDataMode {
		Reliable        = 0,
		Unreliable      = 1
	}

	/// <summary>
	/// A turn-based match's status (GKTurnBasedMatch.h).
	/// </summary>
	public enum GKTurnBasedMatchStatus {
		Unknown         = 0,
		Open            = 1,
		Ended           = 2,
		Matching        = 3
	}

	/// <summary>
	/// A participant's outcome in a turn-based match (GKTurnBasedMatch.h).
	/// </summary>
	public enum GKTurnBasedMatchOutcome {
		None            = 0,
		Quit            = 1,
		Won             = 2,
		Lost            = 3,
		Tied            = 4,
		TimeExpired     = 5,
		First           = 6,
		Second          = 7,
		Third           = 8,
		Fourth          = 9,
		CustomRange     = 0x00FF0000
	}
}
