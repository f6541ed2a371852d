/*
 * Checks achievement reporting, loading, resetting and challenges against the stub, with handlers
 * that must have run by the time each call returns. Every test signs in its own player IDs, so
 * achievements stored by one test don't show up in another's loads.
 */
using System;
using System.Linq;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;
using Xunit;

public class AchievementTests
{
	static GKAchievement Achievement(string identifier, double percent)
	{
		GKAchievement achievement = new GKAchievement(identifier);
		achievement.percentComplete = percent;
		return achievement;
	}

	static GKAchievement[] Load()
	{
		GKAchievement[] loaded = null;
		// loaded is filled only if the handler runs before LoadAchievements returns; otherwise
		// this returns null.
		GKAchievement.LoadAchievements((achievements, error) => { Assert.Null(error); loaded = achievements.Cast<GKAchievement>().ToArray(); });
		return loaded;
	}

	[Fact]
	public void ReportedAchievementsLoadBack()
	{
		Stub.SignIn("ach.reporter");
		Assert.True(GKAchievement.ClassExists);
		GKAchievement first = Achievement("ach.first", 50);
		first.showsCompletionBanner = true;
		Assert.True(first.showsCompletionBanner);
		first.ReportAchievement(error => Assert.Null(error));
		// Raising the value to 100 after the first report means the batch report, not the first
		// one, decides what Load returns.
		first.percentComplete = 100;
		GKAchievement.ReportAchievements(new object[] { first, Achievement("ach.second", 30) }, error => Assert.Null(error));

		GKAchievement[] loaded = Load().OrderBy(a => a.identifier).ToArray();
		Assert.Equal(new[] { "ach.first", "ach.second" }, loaded.Select(a => a.identifier));
		Assert.Equal(100, loaded[0].percentComplete);
		Assert.True(loaded[0].completed);
		Assert.Equal(30, loaded[1].percentComplete);
		Assert.False(loaded[1].completed);
		// Each report time must fall within the last minute and be at most one second ahead, and
		// it must be in UTC.
		foreach (GKAchievement a in loaded) Assert.InRange(a.lastReportedDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddSeconds(1));
		Assert.Equal(DateTimeKind.Utc, loaded[0].lastReportedDate.Kind);
	}

	[Fact]
	public void ALowerPercentageDoesNotLowerAReportedOne()
	{
		Stub.SignIn("ach.lower");
		Achievement("ach.kept", 80).ReportAchievement(error => Assert.Null(error));
		Achievement("ach.kept", 40).ReportAchievement(error => Assert.Null(error));
		// Single also checks that the second report of the same identifier didn't add a second
		// entry.
		Assert.Equal(80, Load().Single().percentComplete);
	}

	[Fact]
	public void ResetLeavesNothingToLoad()
	{
		Stub.SignIn("ach.reset");
		Achievement("ach.gone", 100).ReportAchievement(error => Assert.Null(error));
		GKAchievement.ResetAchievements(error => Assert.Null(error));
		Assert.Empty(Load());
	}

	[Fact]
	public void CallsNeedAnAuthenticatedPlayer()
	{
		// GKStub_signIn only sets the account. Unlike Stub.SignIn, it leaves the player
		// unauthenticated, so every call below fails with code 6.
		Stub.GKStub_signIn("ach.unauthenticated", "Nobody");
		int calls = 0;
		Action<NSError> notAuthenticated = error => { calls++; Stub.AssertError(error, GameKitConstants.GKErrorDomain, 6); };
		Achievement("ach.any", 10).ReportAchievement(notAuthenticated);
		GKAchievement.ReportAchievements(new object[] { Achievement("ach.any", 10) }, notAuthenticated);
		GKAchievement.ResetAchievements(notAuthenticated);
		GKAchievement.LoadAchievements((achievements, error) => notAuthenticated(error));
		GKAchievementChallenge.LoadReceivedChallenges((challenges, error) => notAuthenticated(error));
		// There are five handlers, so a count of 5 shows that each one ran and failed once.
		Assert.Equal(5, calls);
	}

	[Fact]
	public void AChallengeReachesTheChallengedPlayer()
	{
		Stub.GKStub_addPlayer("ach.challenged", "Challenged", 1);
		Stub.SignIn("ach.challenger");
		Achievement("ach.dare", 25).IssueChallengeToPlayers(new object[] { "ach.challenged" }, "beat this");

		// Switching the signed-in player lets the same test read the challenge as its recipient.
		Stub.SignIn("ach.challenged");
		object[] received = null;
		GKAchievementChallenge.LoadReceivedChallenges((challenges, error) => { Assert.Null(error); received = challenges; });
		GKAchievementChallenge challenge = Assert.IsType<GKAchievementChallenge>(Assert.Single(received));
		Assert.Equal("ach.dare", challenge.achievement.identifier);
		Assert.Equal("ach.challenger", challenge.issuingPlayerID);
	}

	[Fact]
	public void ChallengeablePlayersAreFriendsWhoHaveNotCompletedIt()
	{
		// The last argument marks friendship: 1 for a friend, 0 for a stranger.
		Stub.GKStub_addPlayer("ach.done", "Done", 1);
		Stub.GKStub_addPlayer("ach.notyet", "Not yet", 1);
		Stub.GKStub_addPlayer("ach.stranger", "Stranger", 0);
		Stub.SignIn("ach.done");
		Achievement("ach.climb", 100).ReportAchievement(error => Assert.Null(error));

		Stub.SignIn("ach.selector");
		object[] selected = null;
		Achievement("ach.climb", 0).SelectChallengeablePlayerIDs(new object[] { "ach.done", "ach.notyet", "ach.stranger" }, (ids, error) => { Assert.Null(error); selected = ids; });
		// Only the friend who hasn't reached 100 percent is left; the friend who completed it and
		// the stranger are filtered out.
		Assert.Equal(new object[] { "ach.notyet" }, selected);
	}
}
