/*
 * Exercises GKSession through the Stub controls: two sessions with the same session ID see each
 * other once both are made available, connect by request and accept, exchange data through receive
 * handlers and then disconnect. Watch records each peer event on a session as a string, in the
 * order the events fire, so tests can assert both the events and their positions on each side.
 * Other tests cover a cancelled and then denied request, sessions with different IDs, and a
 * delegate that hides rather than overrides a method.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;
using Xunit;

public class SessionTests
{
	/// <summary>
	/// Each entry joins the sent text, the sending peer, the receiving session's display name and
	/// the context given to SetDataReceiveHandler, so a test can tell which session got the data
	/// and under which context.
	/// </summary>
	class Receiver : GKSessionDataDelegate
	{
		public readonly List<string> received = new List<string>();
		public override void Receive(NSData data, string peer, GKSession session, string context)
		{
			received.Add(Stub.Text(data) + " from " + peer + " in " + session.displayName + " " + context);
		}
	}

	/// <summary>
	/// Handlers append to the returned list as events fire, so an entry's index is its place in
	/// that session's event order; each handler also checks that the sender is the watched session.
	/// </summary>
	static List<string> Watch(GKSession session)
	{
		List<string> seen = new List<string>();
		session.PeerDidChangeState += (sender, e) => { Assert.Same(session, sender); seen.Add(e.peerID + " " + e.state); };
		session.DidReceiveConnectionRequestFromPeer += (sender, e) => { Assert.Same(session, sender); seen.Add(e.peerID + " asks"); };
		session.ConnectionWithPeerFailed += (sender, e) => { Assert.Same(session, sender); seen.Add(e.peerID + " failed " + e.error.code); };
		return seen;
	}

	[Fact]
	public void TwoSessionsConnectExchangeDataAndDisconnect()
	{
		// The two sessions use different modes, Peer and Server, yet still find and connect to
		// each other below.
		GKSession a = new GKSession("chess", "white", GKSessionMode.Peer);
		GKSession b = new GKSession("chess", "black", GKSessionMode.Server);
		Assert.True(GKSession.ClassExists);
		Assert.Equal("chess", a.sessionID);
		Assert.Equal("white", a.displayName);
		Assert.Equal(GKSessionMode.Server, b.sessionMode);
		Assert.NotEqual(a.peerID, b.peerID);
		a.disconnectTimeout = 5;
		Assert.Equal(5, a.disconnectTimeout);
		List<string> seenByA = Watch(a), seenByB = Watch(b);

		// Once both are available, each side records exactly one Available event, about the other
		// peer.
		a.available = true;
		b.available = true;
		Assert.True(b.available);
		Assert.Equal(new[] { b.peerID + " Available" }, seenByA);
		Assert.Equal(new[] { a.peerID + " Available" }, seenByB);
		Assert.Equal(new object[] { b.peerID }, a.Peers(GKPeerConnectionState.Available));
		Assert.Equal("black", a.DisplayNameForPeer(b.peerID));

		a.ConnectToPeer(b.peerID, 10);
		// Index 1, because index 0 already holds B's Available entry for A.
		Assert.Equal(a.peerID + " asks", seenByB[1]);
		Assert.True(b.AcceptConnectionFromPeer(a.peerID, null));
		// Accepting reports Connected on both sides: at index 1 on A, and at index 2 on B after
		// Available and the request.
		Assert.Equal(b.peerID + " Connected", seenByA[1]);
		Assert.Equal(a.peerID + " Connected", seenByB[2]);
		Assert.Equal(new object[] { a.peerID }, b.Peers(GKPeerConnectionState.Connected));

		Receiver toA = new Receiver(), toB = new Receiver();
		a.SetDataReceiveHandler(toA, "ctx-a");
		b.SetDataReceiveHandler(toB, "ctx-b");
		Assert.True(a.SendData(Stub.Data("e4"), new object[] { b.peerID }, GKSendDataMode.Reliable, null));
		Assert.True(b.SendDataToAllPeers(Stub.Data("e5"), GKSendDataMode.Unreliable, null));
		// The receiving session's name and context appear in each entry, so e4 reads "black ctx-b"
		// and e5 reads "white ctx-a".
		Assert.Equal(new[] { "e4 from " + a.peerID + " in black ctx-b" }, toB.received);
		Assert.Equal(new[] { "e5 from " + b.peerID + " in white ctx-a" }, toA.received);

		a.DisconnectFromAllPeers();
		Assert.Equal(b.peerID + " Disconnected", seenByA[2]);
		Assert.Equal(a.peerID + " Disconnected", seenByB[3]);
		Assert.Empty(a.Peers(GKPeerConnectionState.Connected));

		// The second round adds Connected at index 3 on A, and the request at 4 and Connected at 5
		// on B, so the disconnects land at 4 and 6.
		a.ConnectToPeer(b.peerID, 10);
		b.AcceptConnectionFromPeer(a.peerID, null);
		a.DisconnectPeerFromAllPeers(b.peerID);
		Assert.Equal(b.peerID + " Disconnected", seenByA[4]);
		Assert.Equal(a.peerID + " Disconnected", seenByB[6]);

		NSError failure = null;
		a.DidFail += (sender, e) => failure = e.error;
		// No call above raises DidFail, so the delegate callback is fired directly with the
		// session's Uuid and an error from GKStub_newError, and the test checks that domain and
		// code reach the event.
		Stub.GKStub_fire(a.Delegate.Uuid, "session:didFailWithError:", "{\"session\":\"" + a.Uuid + "\",\"error\":\"" + Stub.GKStub_newError(GKSession.ErrorDomain, 30500) + "\"}");
		Stub.AssertError(failure, GKSession.ErrorDomain, 30500);
	}

	[Fact]
	public void ADeniedRequestFailsTheAskersConnection()
	{
		GKSession a = new GKSession("deny", "asker", GKSessionMode.Peer);
		GKSession b = new GKSession("deny", "denier", GKSessionMode.Peer);
		List<string> seenByA = Watch(a), seenByB = Watch(b);
		a.ConnectToPeer(b.peerID, 10);
		a.CancelConnectToPeer(b.peerID);
		// Accept fails because the request was cancelled first; neither session was made
		// available, yet the requests still reach B.
		Assert.False(b.AcceptConnectionFromPeer(a.peerID, null));
		a.ConnectToPeer(b.peerID, 10);
		b.DenyConnectionFromPeer(a.peerID);
		Assert.Equal(new[] { b.peerID + " failed 30502" }, seenByA);
		Assert.Equal(new[] { a.peerID + " asks", a.peerID + " asks" }, seenByB);
		// After the denial the peers are not connected, so sending to B returns false.
		Assert.False(a.SendData(Stub.Data("x"), new object[] { b.peerID }, GKSendDataMode.Reliable, null));
	}

	[Fact]
	public void ASessionOfAnotherIDIsNotSeen()
	{
		GKSession a = new GKSession("checkers", "one", GKSessionMode.Peer);
		GKSession b = new GKSession("go", "two", GKSessionMode.Peer);
		List<string> seenByA = Watch(a);
		a.available = true;
		b.available = true;
		Assert.Empty(seenByA);
		// The sessions differ only in session ID, and A sees neither an event nor an available
		// peer.
		Assert.Empty(a.Peers(GKPeerConnectionState.Available));
	}

	/// <summary>
	/// PeerDidChangeState is overridden, but DidReceiveConnectionRequestFromPeer is hidden with
	/// new, so the session's delegate calls never reach it.
	/// </summary>
	class OnlyStates : GKSessionDelegate
	{
		public readonly List<string> calls = new List<string>();
		public override void PeerDidChangeState(GKSession session, string peerID, GKPeerConnectionState state) { calls.Add("state"); }
		public new void DidReceiveConnectionRequestFromPeer(GKSession session, string peerID) { calls.Add("request"); }
	}

	[Fact]
	public void ADelegateMethodThatIsNotOverriddenIsNeverCalled()
	{
		GKSession a = new GKSession("overrides", "one", GKSessionMode.Peer);
		GKSession b = new GKSession("overrides", "two", GKSessionMode.Peer);
		OnlyStates d = new OnlyStates();
		b.Delegate = d;
		a.available = true;
		b.available = true;
		a.ConnectToPeer(b.peerID, 10);
		// The single "state" entry is A becoming available; the connection request is not recorded
		// because its method is only hidden.
		Assert.Equal(new[] { "state" }, d.calls);
	}
}
