/*
 * Exercises the shared GKVoiceChatService through GKVoiceChatClient subclasses that record each
 * callback they get. DefaultVoiceChatService returns the same instance every time, so each test
 * first sets its own client on the shared service. Starting a chat sends the client's participant
 * ID to the other side; data received from a participant raises an invitation whose call ID can
 * then be accepted or denied.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.GameKit;
using Xunit;

public class VoiceChatTests
{
	/// <summary>
	/// callID keeps the last invitation's ID so that the test can accept or deny that call.
	/// </summary>
	class Client : GKVoiceChatClient
	{
		public readonly List<string> seen = new List<string>();
		public int callID;
		public override string ParticipantID() { return "P1"; }
		public override void Send(GKVoiceChatService service, NSData data, string participantID) { seen.Add("send " + Stub.Text(data) + " to " + participantID); }
		public override void DidStart(GKVoiceChatService service, string participantID) { seen.Add("start " + participantID); }
		public override void DidStop(GKVoiceChatService service, string participantID, NSError error) { seen.Add("stop " + participantID); }
		public override void DidReceiveInvitation(GKVoiceChatService service, string participantID, int callID) { this.callID = callID; seen.Add("invited by " + participantID); }
		public override void DidNotStart(GKVoiceChatService service, string participantID, NSError error)
		{
			// The only start failure the tests cause is an empty participant ID, which must report
			// InvalidParameterError in the service's error domain.
			Stub.AssertError(error, GKVoiceChatService.ErrorDomain, (int)GKVoiceChatServiceError.InvalidParameterError);
			seen.Add("not started");
		}
	}

	[Fact]
	public void AClientCallsOutAndAnswersAnInvitation()
	{
		GKVoiceChatService service = GKVoiceChatService.DefaultVoiceChatService();
		Assert.Same(service, GKVoiceChatService.DefaultVoiceChatService());
		Assert.True(GKVoiceChatService.ClassExists);
		Assert.True(GKVoiceChatService.IsVoIPAllowed());
		Client client = new Client();
		service.client = client;
		Assert.Same(client, service.client);

		// Traced order: starting P2 sends "P1" to P2, then reports start P2; data from P3 brings
		// an invitation; accepting it starts P3; real-time audio records nothing; both stops
		// report; the empty ID reports not started.
		Assert.True(service.StartVoiceChat("P2", null));
		service.ReceivedData(Stub.Data("P3"), "P3");
		Assert.True(service.AcceptCallID(client.callID, null));
		service.ReceivedRealTimeData(Stub.Data("audio"), "P3");
		service.StopVoiceChat("P2");
		service.StopVoiceChat("P3");
		Assert.False(service.StartVoiceChat("", null));
		Assert.Equal(new[] { "send P1 to P2", "start P2", "invited by P3", "start P3", "stop P2", "stop P3", "not started" }, client.seen);

		// Each setter reads back the value it was given, while both meter levels stay at zero.
		service.microphoneMuted = true;
		service.remoteParticipantVolume = 0.5f;
		service.inputMeteringEnabled = true;
		service.outputMeteringEnabled = true;
		Assert.True(service.microphoneMuted && service.inputMeteringEnabled && service.outputMeteringEnabled);
		Assert.Equal(0.5f, service.remoteParticipantVolume);
		Assert.Equal(0f, service.inputMeterLevel);
		Assert.Equal(0f, service.outputMeterLevel);
	}

	[Fact]
	public void StartVoiceChatIsFalseWithNoClient()
	{
		GKVoiceChatService service = GKVoiceChatService.DefaultVoiceChatService();
		// With no client set, StartVoiceChat returns false.
		service.client = null;
		Assert.Null(service.client);
		Assert.False(service.StartVoiceChat("P2", null));
	}

	[Fact]
	public void UnknownAndDeniedCallsCannotBeAccepted()
	{
		GKVoiceChatService service = GKVoiceChatService.DefaultVoiceChatService();
		Client client = new Client();
		service.client = client;
		// A call ID that came from no invitation cannot be accepted, and neither can one that was
		// denied.
		Assert.False(service.AcceptCallID(424242, null));
		service.ReceivedData(Stub.Data("P4"), "P4");
		service.DenyCallID(client.callID);
		Assert.False(service.AcceptCallID(client.callID, null));
	}

	/// <summary>
	/// DidStart is hidden with new, not overridden, so starting a chat records only the send.
	/// </summary>
	class Minimal : GKVoiceChatClient
	{
		public readonly List<string> seen = new List<string>();
		public override string ParticipantID() { return "M1"; }
		public override void Send(GKVoiceChatService service, NSData data, string participantID) { seen.Add("send"); }
		public new void DidStart(GKVoiceChatService service, string participantID) { seen.Add("start"); }
	}

	[Fact]
	public void AnOptionalMethodThatIsNotOverriddenIsNeverCalled()
	{
		GKVoiceChatService service = GKVoiceChatService.DefaultVoiceChatService();
		Minimal client = new Minimal();
		service.client = client;
		Assert.True(service.StartVoiceChat("M2", null));
		service.StopVoiceChat("M2");
		Assert.Equal(new[] { "send" }, client.seen);
	}
}
