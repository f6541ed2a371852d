/*
 * Exercises GKTurnBasedMatch by switching the signed-in account with Stub.SignIn, so one test can
 * act as each participant in turn against the same match. Every callback's result is read right
 * after the call returns, which relies on the callbacks running before the call completes. Tests
 * cover passing turns and ending a match, rematch and remove, accepting, quitting and declining,
 * and the error codes that refused moves report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;
using Xunit;

public class TurnBasedMatchTests
{
	/// <summary>
	/// Adds players minus one friends before signing in, so players 4 adds other1 to other3;
	/// minPlayers is always 2, and found stays null if the callback is never invoked.
	/// </summary>
	static GKTurnBasedMatch Open(string me, uint players)
	{
		for (int i = 1; i < players; i++) Stub.GKStub_addPlayer(me + ".other" + i, "Other " + i, 1);
		Stub.SignIn(me);
		GKMatchRequest request = new GKMatchRequest();
		request.minPlayers = 2;
		request.maxPlayers = players;
		GKTurnBasedMatch found = null;
		GKTurnBasedMatch.FindMatch(request, (match, error) => { Assert.Null(error); found = match; });
		return found;
	}

	/// <summary>
	/// participants is a collection of objects; Cast fails if any element is not a
	/// GKTurnBasedParticipant.
	/// </summary>
	static GKTurnBasedParticipant[] Participants(GKTurnBasedMatch match) { return match.participants.Cast<GKTurnBasedParticipant>().ToArray(); }

	static GKTurnBasedMatch Load(string matchID)
	{
		GKTurnBasedMatch loaded = null;
		GKTurnBasedMatch.LoadMatch(matchID, (match, error) => { Assert.Null(error); loaded = match; });
		return loaded;
	}

	[Fact]
	public void TwoAccountsTakeTurnsAndEndTheMatch()
	{
		GKTurnBasedMatch match = Open("tb.first", 2);
		Assert.True(GKTurnBasedMatch.ClassExists);
		Assert.Equal(GKTurnBasedMatchStatus.Open, match.status);
		// The creation date must fall between one minute ago and one second from now, in UTC.
		Assert.InRange(match.creationDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddSeconds(1));
		GKTurnBasedParticipant[] participants = Participants(match);
		Assert.Equal("tb.first", participants[0].playerID);
		Assert.Same(participants[0], match.currentParticipant);
		Assert.True(match.matchDataMaximumSize > 0);
		string second = participants[1].playerID;

		// Saving keeps the turn with the first player, while EndTurn hands it and "move 1" to the
		// second.
		match.SaveCurrentTurn(Stub.Data("move 0"), error => Assert.Null(error));
		match.message = "your move";
		Assert.Equal("your move", match.message);
		match.EndTurn(participants[1], Stub.Data("move 1"), error => Assert.Null(error));

		Stub.SignIn(second);
		object[] matches = null;
		GKTurnBasedMatch.LoadMatches((m, error) => { Assert.Null(error); matches = m; });
		// Contains compares by equality, so the match loaded under the second account must equal
		// the first account's object.
		Assert.Contains(match, matches);
		GKTurnBasedMatch loaded = Load(match.matchID);
		Assert.Equal("move 1", Stub.Text(loaded.matchData));
		NSData data = null;
		loaded.LoadMatchData((d, error) => { Assert.Null(error); data = d; });
		Assert.Equal("move 1", Stub.Text(data));
		Assert.Equal(second, loaded.currentParticipant.playerID);
		// This overload takes a list of next participants and a timeout, and it returns the turn
		// to the first player.
		loaded.EndTurn(new object[] { participants[0] }, GKTurnBasedMatch.GKTurnTimeoutDefault, Stub.Data("move 2"), error => Assert.Null(error));

		Stub.SignIn("tb.first");
		// The first account's original match object now shows the second account's move and turn
		// without being reloaded.
		Assert.Equal("tb.first", match.currentParticipant.playerID);
		Assert.Equal("move 2", Stub.Text(match.matchData));
		match.EndMatchInTurn(Stub.Data("game over"), error => Assert.Null(error));
		Assert.Equal(GKTurnBasedMatchStatus.Ended, match.status);

		GKTurnBasedMatch rematch = null;
		match.Rematch((m, error) => { Assert.Null(error); rematch = m; });
		Assert.Equal(GKTurnBasedMatchStatus.Open, rematch.status);
		// The rematch keeps the same participants in the same order.
		Assert.Equal(new[] { "tb.first", second }, Participants(rematch).Select(p => p.playerID));
		match.Remove(error => Assert.Null(error));
		GKTurnBasedMatch.LoadMatches((m, error) => Assert.DoesNotContain(match, m));
	}

	[Fact]
	public void ParticipantsAcceptDeclineAndQuit()
	{
		GKTurnBasedMatch match = Open("tb.quit", 4);
		GKTurnBasedParticipant[] p = Participants(match);
		match.AcceptInvite((m, error) => { Assert.Null(error); Assert.Same(match, m); });
		// The first player quits in turn, passing the turn to p[1], and then also quits out of
		// turn; neither call reports an error.
		match.ParticipantQuitInTurn(GKTurnBasedMatchOutcome.Quit, p[1], Stub.Data("left"), error => Assert.Null(error));
		Assert.Same(p[1], match.currentParticipant);
		match.ParticipantQuitOutOfTurn(GKTurnBasedMatchOutcome.Lost, error => Assert.Null(error));

		Stub.SignIn(p[1].playerID);
		match.ParticipantQuitInTurn(GKTurnBasedMatchOutcome.Second, new object[] { p[2] }, GKTurnBasedMatch.GKTurnTimeoutNone, Stub.Data("left too"), error => Assert.Null(error));
		Assert.Same(p[2], match.currentParticipant);

		// After the last participant declines, that account's match list no longer holds the
		// match.
		Stub.SignIn(p[3].playerID);
		match.DeclineInvite(error => Assert.Null(error));
		GKTurnBasedMatch.LoadMatches((m, error) => Assert.DoesNotContain(match, m));
	}

	[Fact]
	public void InvalidMovesAreRefused()
	{
		GKTurnBasedMatch other = Open("tb.elsewhere", 2);
		// Each Open signs in its own account, so tb.rules is signed in here, and the other match's
		// participant does not belong to this match.
		GKTurnBasedMatch match = Open("tb.rules", 2);
		GKTurnBasedParticipant[] p = Participants(match);
		List<int> codes = new List<int>();
		Action<NSError> code = error => codes.Add(error.code);

		match.EndTurn(Participants(other)[1], Stub.Data("x"), code);
		match.EndTurn(p[1], new NSData(new byte[match.matchDataMaximumSize + 1]), code);
		match.Rematch((m, error) => { Assert.Null(m); code(error); });
		match.Remove(code);
		GKTurnBasedMatch.LoadMatch("tb.no-such-match", (m, error) => { Assert.Null(m); code(error); });
		Stub.SignIn(p[1].playerID);
		match.EndTurn(p[0], Stub.Data("x"), code);
		match.SaveCurrentTurn(Stub.Data("x"), code);
		// The codes pair up in call order: the foreign participant, data one byte over the
		// maximum, a rematch and a remove of the open match, an unknown match ID, and two moves by
		// p[1] when it is not p[1]'s turn.
		Assert.Equal(new[] { 22, 20, 24, 24, 17, 23, 23 }, codes);
		// None of the refused calls moved the turn away from p[0].
		Assert.Equal(p[0], match.currentParticipant);
	}
}
