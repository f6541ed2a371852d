/*
 * Drives matchmaking through the stub: finding and extending matches, sending data, host choice,
 * rematch, voice chat, invites, the matchmaker screen's delegate events and refused requests.
 * SignInWithOthers adds one friend and two strangers, then authenticates the local player. Several
 * tests fire native delegate selectors directly with hand-built JSON whose values are uuids. They
 * expect the matching C# events to be raised on the wrappers bound to those uuids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;
using Xunit;

public class MatchmakingTests
{
	static GKMatchRequest Request(uint min, uint max)
	{
		GKMatchRequest request = new GKMatchRequest();
		request.minPlayers = min;
		request.maxPlayers = max;
		return request;
	}

	/// <summary>
	/// found is set only if the handler runs before FindMatch returns.
	/// </summary>
	static GKMatch FindMatch(uint min, uint max)
	{
		GKMatch found = null;
		GKMatchmaker.SharedMatchmaker().FindMatch(Request(min, max), (match, error) => { Assert.Null(error); found = match; });
		return found;
	}

	static void SignInWithOthers(string prefix)
	{
		Stub.GKStub_addPlayer(prefix + ".one", "One", 1);
		Stub.GKStub_addPlayer(prefix + ".two", "Two", 0);
		Stub.GKStub_addPlayer(prefix + ".three", "Three", 0);
		Stub.SignIn(prefix + ".me");
	}

	[Fact]
	public void AMatchSendsDataAndDisconnects()
	{
		SignInWithOthers("mm.play");
		// The minimum and maximum count the local player too. A 3-player match holds the two
		// others, so playerIDs has 2 entries and no more players are expected.
		GKMatch match = FindMatch(3, 3);
		string[] others = match.playerIDs.Cast<string>().ToArray();
		Assert.Equal(2, others.Length);
		Assert.DoesNotContain("mm.play.me", others);
		Assert.Equal(0u, match.expectedPlayerCount);

		List<string> received = new List<string>();
		List<string> states = new List<string>();
		match.DidReceive += (sender, e) => { Assert.Same(match, sender); received.Add(e.playerID + ":" + Stub.Text(e.data)); };
		match.PlayerDidChangeState += (sender, e) => states.Add(e.playerID + ":" + e.state);

		Assert.True(match.SendData(Stub.Data("hello"), new object[] { others[0] }, GKMatchSendDataMode.Reliable, null));
		Assert.True(match.SendDataToAllPlayers(Stub.Data("all"), GKMatchSendDataMode.Unreliable, null));
		// There is one entry per delivered message: hello to the first player, then the broadcast
		// to both in playerIDs order.
		Assert.Equal(new[] { others[0] + ":hello", others[0] + ":all", others[1] + ":all" }, received);

		match.Disconnect();
		// Disconnect reports each other player as Disconnected, in playerIDs order, and then
		// empties playerIDs.
		Assert.Equal(others.Select(p => p + ":Disconnected"), states);
		Assert.Empty(match.playerIDs);
	}

	[Fact]
	public void TheMatchmakerAddsAndFindsPlayers()
	{
		SignInWithOthers("mm.add");
		GKMatchmaker matchmaker = GKMatchmaker.SharedMatchmaker();
		Assert.Same(matchmaker, GKMatchmaker.SharedMatchmaker());
		int before = 0, after = 0, group = 0, otherGroup = -1;
		// Activity is read first so later values can be checked relative to it.
		matchmaker.QueryActivity((activity, error) => before = activity);

		GKMatch match = FindMatch(2, 2);
		List<string> states = new List<string>();
		match.PlayerDidChangeState += (sender, e) => states.Add(e.playerID + ":" + e.state);
		matchmaker.AddPlayersToMatch(match, Request(2, 3), error => Assert.Null(error));
		// The request's maximum of 3 lets one more player join the 2-player match, and only that
		// new player raises a Connected state change.
		Assert.Equal(2, match.playerIDs.Length);
		Assert.Equal(new[] { match.playerIDs[1] + ":Connected" }, states);
		matchmaker.FinishMatchmaking(match);

		object[] hosted = null;
		matchmaker.FindPlayers(Request(2, 4), (playerIDs, error) => { Assert.Null(error); hosted = playerIDs; });
		// Three IDs come back: all the other players. With the local player that makes 4, the
		// request's maximum.
		Assert.Equal(3, hosted.Length);
		matchmaker.Cancel();
		matchmaker.CancelInviteToPlayer((string)hosted[0]);

		matchmaker.QueryActivity((activity, error) => after = activity);
		matchmaker.QueryPlayerGroupActivity(0, (activity, error) => group = activity);
		matchmaker.QueryPlayerGroupActivity(1, (activity, error) => otherGroup = activity);
		// The matchmaking above must raise overall activity by exactly 2, all of it in player
		// group 0.
		Assert.Equal(before + 2, after);
		Assert.Equal(after, group);
		Assert.Equal(0, otherGroup);

		List<string> reachable = new List<string>();
		matchmaker.StartBrowsing((playerID, isReachable) => { Assert.True(isReachable); reachable.Add(playerID); });
		// Browsing reports .one, the friend, but not .two, a stranger.
		Assert.Contains("mm.add.one", reachable);
		Assert.DoesNotContain("mm.add.two", reachable);
		matchmaker.StopBrowsing();
	}

	[Fact]
	public void AMatchChoosesAHostRematchesAndOpensVoiceChats()
	{
		SignInWithOthers("mm.host");
		GKMatch match = FindMatch(2, 4);
		string host = null;
		match.ChooseBestHostPlayer(playerID => host = playerID);
		// The host is the ordinal-smallest ID among the match's players and the local player. Here
		// mm.host.me wins whoever else joined, since 'm' sorts before 'o' and 't'.
		Assert.Equal(match.playerIDs.Cast<string>().Concat(new[] { "mm.host.me" }).Min(StringComparer.Ordinal), host);

		GKMatch rematch = null;
		match.Rematch((m, error) => { Assert.Null(error); rematch = m; });
		Assert.NotSame(match, rematch);
		// Rematch yields a new match wrapper with the same players.
		Assert.Equal(match.playerIDs, rematch.playerIDs);

		GKVoiceChat chat = match.VoiceChat("team");
		// Voice chats are cached per name: the same name gives the same instance, and a new name
		// gives a new one.
		Assert.Same(chat, match.VoiceChat("team"));
		Assert.NotSame(chat, match.VoiceChat("all"));
		chat.Start();
		Assert.True(chat.active);
		chat.Stop();
		Assert.False(chat.active);
	}

	[Fact]
	public void FailuresAndReinviteQuestionsReachTheGame()
	{
		SignInWithOthers("mm.fail");
		GKMatch match = FindMatch(2, 2);
		NSError failure = null;
		match.DidFail += (sender, e) => failure = e.error;
		string error = Stub.GKStub_newError(GameKitConstants.GKErrorDomain, 3);
		// Fires the delegate selector with JSON holding uuids. The match and error arrive as
		// wrappers, so DidFail sees code 3.
		Stub.GKStub_fire(match.Delegate.Uuid, "match:didFailWithError:", "{\"match\":\"" + match.Uuid + "\",\"error\":\"" + error + "\"}");
		Stub.AssertError(failure, GameKitConstants.GKErrorDomain, 3);

		string args = "{\"match\":\"" + match.Uuid + "\",\"playerID\":\"mm.fail.one\"}";
		// The selector's answer comes back as text: false while no handler is set, then the
		// handler's true.
		Assert.Equal("false", Stub.GKStub_fire(match.Delegate.Uuid, "match:shouldReinvitePlayer:", args));
		match.shouldReinvitePlayerHandler = (m, playerID) => m == match && playerID == "mm.fail.one";
		Assert.Equal("true", Stub.GKStub_fire(match.Delegate.Uuid, "match:shouldReinvitePlayer:", args));
	}

	[Fact]
	public void InvitesReachTheInviteHandler()
	{
		Stub.GKStub_addPlayer("mm.inviter", "Inviter", 1);
		Stub.SignIn("mm.invited");
		GKMatchmaker matchmaker = GKMatchmaker.SharedMatchmaker();
		matchmaker.inviteHandler = null;
		Stub.GKStub_invite("mm.inviter");
		List<GKInvite> invites = new List<GKInvite>();
		matchmaker.inviteHandler = (invite, playersToInvite) => invites.Add(invite);
		Stub.GKStub_invite("mm.inviter");
		// Two invites are seen although the first arrived while no handler was set. It was held
		// and passed on once the handler was assigned.
		Assert.Equal(2, invites.Count);

		GKMatch match = null;
		matchmaker.Match(invites[0], (m, error) => { Assert.Null(error); match = m; });
		// Accepting the invite gives a match that contains just the inviter.
		Assert.Equal(new object[] { "mm.inviter" }, match.playerIDs);
		Assert.NotNull(new GKMatchmakerViewController(invites[1]).Uuid);
	}

	[Fact]
	public void TheMatchmakerScreenReportsThroughItsEvents()
	{
		SignInWithOthers("mm.screen");
		GKMatchRequest request = Request(2, 3);
		GKMatchmakerViewController screen = new GKMatchmakerViewController(request);
		Assert.True(GKMatchmakerViewController.ClassExists);
		screen.hosted = true;
		screen.defaultInvitationMessage = "join me";
		Assert.True(screen.hosted);
		Assert.Equal("join me", screen.defaultInvitationMessage);
		// matchRequest gives back the same request instance.
		Assert.Same(request, screen.matchRequest);

		List<string> seen = new List<string>();
		GKMatch match = FindMatch(2, 2);
		screen.DidFail += (sender, e) => { Assert.Same(screen, sender); seen.Add("fail " + e.error.code); };
		screen.DidFindMatch += (sender, e) => { Assert.Same(screen, sender); seen.Add("match " + (e.match == match)); };
		screen.DidFindPlayers += (sender, e) => { Assert.Same(screen, sender); seen.Add("players " + string.Join(",", e.playerIDs)); };
		screen.DidReceiveAcceptFromHostedPlayer += (sender, e) => { Assert.Same(screen, sender); seen.Add("accept " + e.playerID); };
		screen.WasCancelled += (sender, e) => { Assert.Same(screen, sender); seen.Add("cancelled"); };

		string vc = "\"viewController\":\"" + screen.Uuid + "\"";
		string d = screen.matchmakerDelegate.Uuid;
		Stub.GKStub_fire(d, "matchmakerViewController:didFailWithError:", "{" + vc + ",\"error\":\"" + Stub.GKStub_newError(GameKitConstants.GKErrorDomain, 2) + "\"}");
		Stub.GKStub_fire(d, "matchmakerViewController:didFindMatch:", "{" + vc + ",\"match\":\"" + match.Uuid + "\"}");
		Stub.GKStub_fire(d, "matchmakerViewController:didFindPlayers:", "{" + vc + ",\"playerIDs\":[\"a\",\"b\"]}");
		Stub.GKStub_fire(d, "matchmakerViewController:didReceiveAcceptFromHostedPlayer:", "{" + vc + ",\"playerID\":\"a\"}");
		Stub.GKStub_fire(d, "matchmakerViewControllerWasCancelled:", "{" + vc + "}");
		// Each fired selector raises its own event once, in firing order. The error code, the
		// match identity and the player IDs pass through intact.
		Assert.Equal(new[] { "fail 2", "match True", "players a,b", "accept a", "cancelled" }, seen);

		screen.SetHostedPlayer("mm.screen.one", true);
		screen.SetHostedPlayerReady("mm.screen.one");
		screen.AddPlayersToMatch(match);
		// Adding players through the screen grows the match from one other player to two.
		Assert.Equal(2, match.playerIDs.Length);
	}

	[Fact]
	public void BadRequestsAndMissingAuthenticationAreRefused()
	{
		SignInWithOthers("mm.bad");
		GKMatchmaker matchmaker = GKMatchmaker.SharedMatchmaker();
		List<int> codes = new List<int>();
		matchmaker.FindMatch(Request(1, 2), (match, error) => { Assert.Null(match); codes.Add(error.code); });
		matchmaker.FindPlayers(Request(3, 2), (playerIDs, error) => { Assert.Null(playerIDs); codes.Add(error.code); });
		Stub.GKStub_signIn("mm.bad.me", "Me");
		matchmaker.FindMatch(Request(2, 2), (match, error) => { Assert.Null(match); codes.Add(error.code); });
		// Both refused requests, 1 to 2 and 3 to 2 players, give code 13. Once GKStub_signIn
		// leaves the player unauthenticated, a valid request gives 6.
		Assert.Equal(new[] { 13, 13, 6 }, codes);
	}

	[Fact]
	public void SendDataIsFalseForAPlayerNotInTheMatch()
	{
		SignInWithOthers("mm.send");
		GKMatch match = FindMatch(2, 2);
		int received = 0;
		match.DidReceive += (sender, e) => received++;
		// One unknown recipient makes the whole send return false and deliver to nobody, not even
		// the known player.
		Assert.False(match.SendData(Stub.Data("x"), new object[] { match.playerIDs[0], "mm.send.nobody" }, GKMatchSendDataMode.Reliable, null));
		Assert.Equal(0, received);
	}

	/// <summary>
	/// A delegate subclass that overrides nothing.
	/// </summary>
	class Replacement : GKMatchDelegate { }

	[Fact]
	public void AnEventAddedAfterTheDelegateWasReplacedStillFires()
	{
		SignInWithOthers("mm.replace");
		GKMatch match = FindMatch(2, 2);
		int received = 0;
		match.DidReceive += (sender, e) => received++;
		match.Delegate = new Replacement();
		match.PlayerDidChangeState += (sender, e) => { };
		match.SendDataToAllPlayers(Stub.Data("x"), GKMatchSendDataMode.Reliable, null);
		// DidReceive, subscribed before the delegate was replaced, still fires exactly once after
		// another event was subscribed on the replacement.
		Assert.Equal(1, received);
	}
}
