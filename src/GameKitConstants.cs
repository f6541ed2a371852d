/*
 * Declares a constant holding the GameKit error domain string and an enum that names the numeric
 * voice chat service error codes.
 */
namespace TELREVIK.iOS.Native.GameKit {
	/// <summary>
	/// Game kit constants.
	/// </summary>
	public static class GameKitConstants {
		/// <summary>
		/// The value is the same text as its name, so an error's domain can be compared against it
		/// with plain string equality.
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
		/// Codes run consecutively from 32000 to 32016, so an integer code in that range casts to a
		/// named member, while other values cast without a named member.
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
		/// <summary>
		/// A new code would take 32017, set explicitly like the others so existing values never
		/// shift.
		/// </summary>
		InvalidParameterError               = 32016		
	}
	
}
