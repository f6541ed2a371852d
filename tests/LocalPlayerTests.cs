/*
 * Exercises the local player: authentication through the handler and through Authenticate, friend
 * and player loading, and the change notification on one instance and on all instances. It also
 * covers a per-player leaderboard category and the error codes for unauthenticated calls and
 * unknown players. As in the other suites, handlers must have run when each call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;
using TELREVIK.iOS.Native.UIKit;
using Xunit;

public class LocalPlayerTests
{
	[Fact]
	public void AuthenticatesThenLoadsFriendsAndPlayers()
	{
		Stub.GKStub_signIn("lp.me", "Ada");
		Stub.GKStub_addPlayer("lp.friend", "Grace", 1);
		Stub.GKStub_addPlayer("lp.stranger", "Linus", 0);
		GKLocalPlayer player = GKLocalPlayer.LocalPlayer();
		Assert.Same(player, GKLocalPlayer.LocalPlayer());
		Assert.True(GKLocalPlayer.ClassExists);
		Assert.False(player.authenticated);
		// friends stays null until LoadFriends has run.
		Assert.Null(player.friends);

		int calls = 0;
		// Assigning the handler runs it at once. With an account present, it gets no sign-in
		// screen and no error.
		player.authenticateHandler = (viewController, error) => { calls++; Assert.Null(viewController); Assert.Null(error); };
		Assert.Equal(1, calls);
		Assert.True(player.authenticated);
		Assert.Equal("lp.me", player.playerID);
		Assert.Equal("Ada", player.alias);

		object[] friends = null;
		player.LoadFriends((f, error) => { Assert.Null(error); friends = f; });
		Assert.Contains("lp.friend", friends);
		Assert.DoesNotContain("lp.stranger", friends);
		Assert.DoesNotContain("lp.me", friends);
		// LoadFriends also fills the friends property with the same IDs.
		Assert.Equal(friends, player.friends);

		object[] players = null;
		GKLocalPlayer.LoadPlayers(new object[] { "lp.friend", "lp.stranger" }, (p, error) => { Assert.Null(error); players = p; });
		Assert.Equal(new[] { "Grace", "Linus" }, players.Cast<GKPlayer>().Select(p => p.alias));
		Assert.Equal("lp.stranger", ((GKPlayer)players[1]).playerID);
		// Loading an ID that was already loaded yields the very same wrapper, through the object
		// cache.
		GKLocalPlayer.LoadPlayers(new object[] { "lp.friend" }, (p, error) => Assert.Same(players[0], p[0]));
	}

	[Fact]
	public void AuthenticationChangesReachTheInstanceAndAllInstances()
	{
		Stub.GKStub_signIn("lp.events", "Events");
		GKLocalPlayer player = GKLocalPlayer.LocalPlayer();
		List<string> seen = new List<string>();
		EventHandler<NSNotificationEventArgs> mine = (sender, e) => { Assert.Same(player, sender); seen.Add("instance " + e.name); };
		EventHandler<NSNotificationEventArgs> any = (sender, e) => { Assert.Same(player, sender); seen.Add("all " + e.name); };
		player.PlayerAuthenticationDidChange += mine;
		GKLocalPlayer.AllInstances.PlayerAuthenticationDidChange += any;

		player.Authenticate(error => Assert.Null(error));
		// The instance handler fires before the all-instances one, and each gets the
		// notification's name.
		Assert.Equal(new[] { "instance " + GKLocalPlayer.GKPlayerAuthenticationDidChangeNotificationName, "all " + GKLocalPlayer.GKPlayerAuthenticationDidChangeNotificationName }, seen);
		player.Authenticate(error => Assert.Null(error));
		// Authenticating a player who is already authenticated posts nothing more.
		Assert.Equal(2, seen.Count);

		player.PlayerAuthenticationDidChange -= mine;
		GKLocalPlayer.AllInstances.PlayerAuthenticationDidChange -= any;
		Stub.GKStub_signIn("lp.events2", "Other");
		// With both handlers removed, a new sign-in adds nothing to seen.
		Assert.Equal(2, seen.Count);
	}

	[Fact]
	public void TheDefaultLeaderboardCategoryIsKeptPerPlayer()
	{
		GKLocalPlayer player = Stub.SignIn("lp.board1");
		player.SetDefaultLeaderboardCategoryID("board.one", error => Assert.Null(error));
		Stub.SignIn("lp.board2").SetDefaultLeaderboardCategoryID("board.two", error => Assert.Null(error));
		string category = null;
		// Signing back in as the first player loads its own category, not the one the second
		// player set last.
		Stub.SignIn("lp.board1").LoadDefaultLeaderboardCategoryID((c, error) => { Assert.Null(error); category = c; });
		Assert.Equal("board.one", category);
	}

	[Fact]
	public void CallsNeedAnAuthenticatedPlayerAndKnownPlayers()
	{
		Stub.GKStub_signIn("lp.unauthenticated", "Nobody");
		GKLocalPlayer player = GKLocalPlayer.LocalPlayer();
		int calls = 0;
		// Before authentication, each of the three calls fails with code 6, and LoadFriends passes
		// null friends.
		player.LoadFriends((friends, error) => { calls++; Assert.Null(friends); Stub.AssertError(error, GameKitConstants.GKErrorDomain, 6); });
		player.LoadDefaultLeaderboardCategoryID((category, error) => { calls++; Stub.AssertError(error, GameKitConstants.GKErrorDomain, 6); });
		GKLocalPlayer.LoadPlayers(new object[] { "lp.unauthenticated" }, (players, error) => { calls++; Stub.AssertError(error, GameKitConstants.GKErrorDomain, 6); });

		Stub.SignIn("lp.unauthenticated");
		// Once the player is authenticated, an ID with no matching player fails with code 8 and
		// null players.
		GKLocalPlayer.LoadPlayers(new object[] { "lp.nobody" }, (players, error) => { calls++; Assert.Null(players); Stub.AssertError(error, GameKitConstants.GKErrorDomain, 8); });
		Assert.Equal(4, calls);
	}

	[Fact]
	public void WithNoAccountTheHandlerGetsTheSignInScreen()
	{
		Stub.GKStub_signIn(null, null);
		GKLocalPlayer player = GKLocalPlayer.LocalPlayer();
		UIViewController screen = null;
		// With no account, the handler gets a sign-in screen and no error, while Authenticate
		// still fails with code 6.
		player.authenticateHandler = (viewController, error) => { Assert.Null(error); screen = viewController; };
		Assert.NotNull(screen);
		player.Authenticate(error => Stub.AssertError(error, GameKitConstants.GKErrorDomain, 6));
		Assert.False(player.authenticated);
	}

	[Fact]
	public void AnExceptionInAHandlerIsWrittenToStandardError()
	{
		GKLocalPlayer player = Stub.SignIn("lp.throws");
		// The exception never reaches the test: _CallbackCache._Call catches it and writes it to
		// standard error, where the captured text holds its message.
		string written = Stub.StandardError(() => player.LoadFriends((friends, error) => { throw new InvalidOperationException("handler failed"); }));
		Assert.Contains("handler failed", written);
		Assert.True(player.authenticated);
	}
}
