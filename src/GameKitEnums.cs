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
