using System;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.UIKit;
using TELREVIK.iOS.Native.GameKit;

namespace TELREVIK.iOS.GameKit
{

/// <summary>
/// One-time set-up of the GameKit wrappers: registers each wrapper type under its native class
/// name, so objects that native code hands back in JSON become the right wrappers.
/// </summary>
public static class GameKitXT
{
	static bool _initialized;

	public static void _Init()
	{
		if (_initialized) return;
		_initialized = true;
		Type[] types = { typeof(NSObject), typeof(NSData), typeof(NSError), typeof(UIViewController), typeof(UINavigationController),
			typeof(GKPlayer), typeof(GKLocalPlayer), typeof(GKAchievement), typeof(GKChallenge), typeof(GKAchievementChallenge),
			typeof(GKInvite), typeof(GKMatchRequest), typeof(GKMatch), typeof(GKMatchmaker), typeof(GKMatchmakerViewController),
			typeof(GKVoiceChat), typeof(GKTurnBasedMatch), typeof(GKTurnBasedParticipant), typeof(GKSession), typeof(GKVoiceChatService) };
		foreach (Type type in types) _ObjectCache._Register(type.Name, type);
	}
}

}
