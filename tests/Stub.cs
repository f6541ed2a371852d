using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;
using Xunit;

// The stand-in keeps one state per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The stand-in's controls: the person at the device and the other players.
/// </summary>
static class Stub
{
	[DllImport("__Internal")] public static extern void GKStub_signIn(string playerID, string alias);
	[DllImport("__Internal")] public static extern void GKStub_addPlayer(string playerID, string alias, int isFriend);
	[DllImport("__Internal")] public static extern void GKStub_invite(string fromPlayerID);
	[DllImport("__Internal")] public static extern string GKStub_newError(string domain, int code);
	[DllImport("__Internal")] public static extern string GKStub_fire(string uuid, string selector, string args);

	/// <summary>
	/// Signs the account in on the device and authenticates the local player.
	/// </summary>
	public static GKLocalPlayer SignIn(string playerID)
	{
		GKStub_signIn(playerID, "alias of " + playerID);
		GKLocalPlayer player = GKLocalPlayer.LocalPlayer();
		player.Authenticate(error => Assert.Null(error));
		return player;
	}

	public static NSData Data(string text) { return new NSData(Encoding.UTF8.GetBytes(text)); }
	public static string Text(NSData data) { return Encoding.UTF8.GetString(data.GetBytes()); }

	public static void AssertError(NSError error, string domain, int code)
	{
		Assert.NotNull(error);
		Assert.Equal(domain, error.domain);
		Assert.Equal(code, error.code);
	}

	/// <summary>
	/// What the action writes to standard error.
	/// </summary>
	public static string StandardError(Action action)
	{
		TextWriter old = Console.Error;
		StringWriter writer = new StringWriter();
		Console.SetError(writer);
		try { action(); }
		finally { Console.SetError(old); }
		return writer.ToString();
	}
}
