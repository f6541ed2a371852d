/*
 * Drives the GameKit wrappers from a console entry point. It seeds a signed-in player and one
 * friend through two native calls. It then fetches the local player wrapper, sets its
 * authentication handler, loads friends, reports one achievement and loads the achievement list,
 * printing each result from its callback.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;

// Plays a game's part: the stand-in (stubs/) stands in for the device, Game Center and its players.
static class Program
{
	[DllImport("__Internal")] static extern void GKStub_signIn(string playerID, string alias);
	[DllImport("__Internal")] static extern void GKStub_addPlayer(string playerID, string alias, int isFriend);

	static void Main()
	{
		GKStub_signIn("G:1001", "Ada");
		// The friend flag crosses to native code as an int rather than a bool; 1 marks this player
		// as a friend.
		GKStub_addPlayer("G:2002", "Grace", 1);

		GKLocalPlayer player = GKLocalPlayer.LocalPlayer();
		player.authenticateHandler = (viewController, error) =>
			Console.WriteLine("authenticated: {0}, playerID: {1}", player.authenticated, player.playerID);
		player.LoadFriends((friends, error) => Console.WriteLine("friends: {0}", string.Join(", ", friends)));

		GKAchievement achievement = new GKAchievement("first.win");
		achievement.percentComplete = 100;
		achievement.ReportAchievement(error => Console.WriteLine("reported first.win: {0}", error == null ? "ok" : "error " + error.code));
		GKAchievement.LoadAchievements((achievements, error) =>
		{
			foreach (GKAchievement a in achievements)
				Console.WriteLine("achievement {0}: {1}% completed={2} reported {3:u}", a.identifier, a.percentComplete, a.completed, a.lastReportedDate);
		});
	}
}
