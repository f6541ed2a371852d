/*
 * Exposes the native GameKit matchmaker view controller, a UINavigationController subclass, by
 * passing object ids to P/Invoke functions for its initialisers, properties and hosted-player
 * calls. Native objects are sent as their Uuid strings, and null objects as empty strings. Its
 * five events share one lazily created _GKMatchmakerViewControllerDelegate. Adding a handler
 * creates that delegate if needed, installs it as matchmakerDelegate when the native property
 * reports a different one, and appends the handler to a multicast field. When native code calls
 * the delegate's overrides, each override raises its field with the controller and a matching
 * EventArgs object.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.UIKit;
using TELREVIK.iOS.Native.Foundation;

namespace TELREVIK.iOS.Native.GameKit
{
	/**
	 * Generated binding class for Unity3D IOS support
	 * Base class for GKMatchmakerViewController
	 */
	public class GKMatchmakerViewController : UINavigationController // https://developer.apple.com/library/iOS/documentation/Gameplay/Reference/GKMatchmakerViewController_Ref/GKMatchmakerViewController/GKMatchmakerViewController.html#//apple_ref/occ/cl/GKMatchmakerViewController
	{
		/*! @cond IGNORE */
		#region P/Invokes
		[DllImport("__Internal")] protected static extern string UP_GKMatchmakerViewController_get_defaultInvitationMessage(string objUuid);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmakerViewController_set_defaultInvitationMessage(string objUuid, string value);
		[DllImport("__Internal")] protected static extern bool UP_GKMatchmakerViewController_get_hosted(string objUuid);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmakerViewController_set_hosted(string objUuid, bool value);
		[DllImport("__Internal")] protected static extern string UP_GKMatchmakerViewController_get_matchmakerDelegate(string objUuid);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmakerViewController_set_matchmakerDelegate(string objUuid, string value);
		[DllImport("__Internal")] protected static extern string UP_GKMatchmakerViewController_get_matchRequest(string objUuid);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmakerViewController_addPlayersToMatch_(string objUuid, string match);
		[DllImport("__Internal")] protected static extern string UP_GKMatchmakerViewController_alloc_initWithInvite_(string className, string invite);
		[DllImport("__Internal")] protected static extern string UP_GKMatchmakerViewController_alloc_initWithMatchRequest_(string className, string request);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmakerViewController_setHostedPlayer_connected_(string objUuid, string playerID, bool connected);
		[DllImport("__Internal")] protected static extern void UP_GKMatchmakerViewController_setHostedPlayerReady_(string objUuid, string playerID);
		#endregion
		#region Constructors
		/// <summary>
		/// Passes the helper to the base constructor and binds no native object here.
		/// </summary>
		public GKMatchmakerViewController(_IosBaseClass._NewHelper helper) : base(helper) {}

		/// <summary>
		/// Wraps an existing native controller by handing the class name and uuid to _Init.
		/// </summary>
		public GKMatchmakerViewController(_IosBaseClass._NewHelper helper, string uuid) : base(helper)
		{
			_Init("GKMatchmakerViewController", uuid);
		}

		/// <summary>
		/// This is the plain alloc/init path. A null or empty id skips _Init and leaves _uuid null.
		/// </summary>
		public GKMatchmakerViewController() : base(_IosBaseClass._newHelper)
		{
			string uuid = UP_NSObject_alloc_init("GKMatchmakerViewController");
			if(uuid != null && uuid.Length > 0)
			{
				_Init("GKMatchmakerViewController", uuid);
			}
			else
			{
				_uuid = null;
			}
		}

		/// <summary>
		/// Creates the native controller from an invite, sending a null invite as an empty string.
		/// An empty or null id coming back leaves _uuid null.
		/// </summary>
		public GKMatchmakerViewController(GKInvite invite) : base(_IosBaseClass._newHelper)
		{
			string uuid = UP_GKMatchmakerViewController_alloc_initWithInvite_("GKMatchmakerViewController", invite == null ? "" : invite.Uuid);
			if(uuid != null && uuid.Length > 0)
			{
				_Init("GKMatchmakerViewController", uuid);
			}
			else
			{
				_uuid = null;
			}
		}

		/// <summary>
		/// Works like the invite constructor but starts from a match request. A null request is
		/// sent as an empty string.
		/// </summary>
		public GKMatchmakerViewController(GKMatchRequest request) : base(_IosBaseClass._newHelper)
		{
			string uuid = UP_GKMatchmakerViewController_alloc_initWithMatchRequest_("GKMatchmakerViewController", request == null ? "" : request.Uuid);
			if(uuid != null && uuid.Length > 0)
			{
				_Init("GKMatchmakerViewController", uuid);
			}
			else
			{
				_uuid = null;
			}
		}

		/// <summary>
		/// Runs once before the type is first used, so GameKitXT._Init precedes every native call
		/// made by this class.
		/// </summary>
		static GKMatchmakerViewController()
		{
			TELREVIK.iOS.GameKit.GameKitXT._Init();
		}
		#endregion
		#region Public Class Functions
		public static bool InstancesRespondToSelector(string selectorName)
		{
			return NSObject.UP_NSObject_instancesRespondToSelector("GKMatchmakerViewController", selectorName);
		}
		#endregion
		#region Public Class Properties
		/*! @brief Tests whether GKMatchmakerViewController is available on the current device. */
		public static bool ClassExists
		{
			// This only checks that instances answer init. It says nothing about the invite or
			// request initialisers.
			get { return InstancesRespondToSelector("init"); }
		}
		#endregion
		#region Properties

		/// <summary>
		/// Each get and set goes straight to the native object, and nothing is cached in C#. A null
		/// value is marshalled as a null string.
		/// </summary>
		public virtual string defaultInvitationMessage {
			get { return UP_GKMatchmakerViewController_get_defaultInvitationMessage(Uuid); }
			set { UP_GKMatchmakerViewController_set_defaultInvitationMessage(Uuid, value); }
		}

		public virtual bool hosted {
			get { return UP_GKMatchmakerViewController_get_hosted(Uuid); }
			set { UP_GKMatchmakerViewController_set_hosted(Uuid, value); }
		}

		/// <summary>
		/// The getter wraps whatever delegate id native code returns, and the setter sends
		/// value.Uuid, or an empty string for null. A delegate assigned here is replaced by the
		/// shared delegate the next time any event handler is added.
		/// </summary>
		public virtual GKMatchmakerViewControllerDelegate matchmakerDelegate {
			get { string objUuid = UP_GKMatchmakerViewController_get_matchmakerDelegate(Uuid); return _ObjectCache._Create(typeof(GKMatchmakerViewControllerDelegate), objUuid) as GKMatchmakerViewControllerDelegate; }
			set { UP_GKMatchmakerViewController_set_matchmakerDelegate(Uuid, value == null ? "" : value.Uuid); }
		}

		/// <summary>
		/// The property is read-only, and the request is wrapped again from its native id on every
		/// read.
		/// </summary>
		public virtual GKMatchRequest matchRequest {
			get { string objUuid = UP_GKMatchmakerViewController_get_matchRequest(Uuid); return _ObjectCache._Create(typeof(GKMatchRequest), objUuid) as GKMatchRequest; }
		}

		#region Property Events
		/// <summary>
		/// Every add accessor in this region follows the same steps. It creates the shared delegate
		/// once, installs it on the native controller, and then appends the handler to the matching
		/// field.
		/// </summary>
		public event EventHandler<DidFailEventArgs> DidFail
		{
			add
			{
				if(_matchmakerDelegate == null)
				{
					_matchmakerDelegate = new _GKMatchmakerViewControllerDelegate();
				}
				// The setter runs only when the delegate read back through the getter differs from
				// the shared one, which avoids a repeated native assignment.
				if(this.matchmakerDelegate != _matchmakerDelegate)
				{
					this.matchmakerDelegate = _matchmakerDelegate;
				}
				_matchmakerDelegate._DidFailHandlers += value;
			}
			// Removing a handler never uninstalls the shared delegate, so it stays set on the
			// native controller even when all five handler fields become null. A remove before any
			// add does nothing.
			remove
			{
				if(_matchmakerDelegate != null)
				{
					_matchmakerDelegate._DidFailHandlers -= value;
				}
			}
		}

		public event EventHandler<DidFindMatchEventArgs> DidFindMatch
		{
			add
			{
				if(_matchmakerDelegate == null)
				{
					_matchmakerDelegate = new _GKMatchmakerViewControllerDelegate();
				}
				if(this.matchmakerDelegate != _matchmakerDelegate)
				{
					this.matchmakerDelegate = _matchmakerDelegate;
				}
				_matchmakerDelegate._DidFindMatchHandlers += value;
			}
			remove
			{
				if(_matchmakerDelegate != null)
				{
					_matchmakerDelegate._DidFindMatchHandlers -= value;
				}
			}
		}

		public event EventHandler<DidFindPlayersEventArgs> DidFindPlayers
		{
			add
			{
				if(_matchmakerDelegate == null)
				{
					_matchmakerDelegate = new _GKMatchmakerViewControllerDelegate();
				}
				if(this.matchmakerDelegate != _matchmakerDelegate)
				{
					this.matchmakerDelegate = _matchmakerDelegate;
				}
				_matchmakerDelegate._DidFindPlayersHandlers += value;
			}
			remove
			{
				if(_matchmakerDelegate != null)
				{
					_matchmakerDelegate._DidFindPlayersHandlers -= value;
				}
			}
		}

		/// <summary>
		/// This event is raised through the shared delegate when native code reports an accept from
		/// a hosted player. The handler receives that player's id.
		/// </summary>
		public event EventHandler<DidReceiveAcceptFromHostedPlayerEventArgs> DidReceiveAcceptFromHostedPlayer
		{
			add
			{
				if(_matchmakerDelegate == null)
				{
					_matchmakerDelegate = new _GKMatchmakerViewControllerDelegate();
				}
				if(this.matchmakerDelegate != _matchmakerDelegate)
				{
					this.matchmakerDelegate = _matchmakerDelegate;
				}
				_matchmakerDelegate._DidReceiveAcceptFromHostedPlayerHandlers += value;
			}
			remove
			{
				if(_matchmakerDelegate != null)
				{
					_matchmakerDelegate._DidReceiveAcceptFromHostedPlayerHandlers -= value;
				}
			}
		}

		public event EventHandler<EventArgs> WasCancelled
		{
			add
			{
				if(_matchmakerDelegate == null)
				{
					_matchmakerDelegate = new _GKMatchmakerViewControllerDelegate();
				}
				if(this.matchmakerDelegate != _matchmakerDelegate)
				{
					this.matchmakerDelegate = _matchmakerDelegate;
				}
				_matchmakerDelegate._WasCancelledHandlers += value;
			}
			remove
			{
				if(_matchmakerDelegate != null)
				{
					_matchmakerDelegate._WasCancelledHandlers -= value;
				}
			}
		}
		#endregion
		#endregion
		#region Methods

		/// <summary>
		/// A null match is sent as an empty string.
		/// </summary>
		public virtual void AddPlayersToMatch(GKMatch match)
		{
			UP_GKMatchmakerViewController_addPlayersToMatch_(Uuid, match == null ? "" : match.Uuid);
		}

		/// <summary>
		/// playerID is marshalled unchanged, and connected is passed as a plain bool.
		/// </summary>
		public virtual void SetHostedPlayer(string playerID, bool connected)
		{
			UP_GKMatchmakerViewController_setHostedPlayer_connected_(Uuid, playerID, connected);
		}

		/// <summary>
		/// Like SetHostedPlayer, this passes playerID through without conversion.
		/// </summary>
		public virtual void SetHostedPlayerReady(string playerID)
		{
			UP_GKMatchmakerViewController_setHostedPlayerReady_(Uuid, playerID);
		}
		#endregion
		#region Delegates and Events
		/// <summary>
		/// Stays null until the first event subscription, then is reused by all five events for the
		/// life of this controller.
		/// </summary>
		private _GKMatchmakerViewControllerDelegate _matchmakerDelegate;

		/// <summary>
		/// Holds the NSError given to DidFail, unchanged.
		/// </summary>
		public class DidFailEventArgs : EventArgs {
			public readonly NSError error;

			public DidFailEventArgs(NSError error)
			{
				this.error = error;
			}
		}

		public class DidFindMatchEventArgs : EventArgs {
			public readonly GKMatch match;

			public DidFindMatchEventArgs(GKMatch match)
			{
				this.match = match;
			}
		}

		/// <summary>
		/// The constructor stores the reference it receives, so handlers see the same array that
		/// the delegate override was given.
		/// </summary>
		public class DidFindPlayersEventArgs : EventArgs {
			public readonly object[] playerIDs;

			public DidFindPlayersEventArgs(object[] playerIDs)
			{
				this.playerIDs = playerIDs;
			}
		}

		/// <summary>
		/// Carries the id of the hosted player whose accept was reported.
		/// </summary>
		public class DidReceiveAcceptFromHostedPlayerEventArgs : EventArgs {
			public readonly string playerID;

			public DidReceiveAcceptFromHostedPlayerEventArgs(string playerID)
			{
				this.playerID = playerID;
			}
		}

		/// <summary>
		/// Each override forwards its native callback to the matching handler field. It checks that
		/// field for null first, so a callback with no subscribers does nothing.
		/// </summary>
		internal class _GKMatchmakerViewControllerDelegate : GKMatchmakerViewControllerDelegate {
			internal EventHandler<DidFailEventArgs> _DidFailHandlers;
			internal EventHandler<DidFindMatchEventArgs> _DidFindMatchHandlers;
			internal EventHandler<DidFindPlayersEventArgs> _DidFindPlayersHandlers;
			internal EventHandler<DidReceiveAcceptFromHostedPlayerEventArgs> _DidReceiveAcceptFromHostedPlayerHandlers;
			internal EventHandler<EventArgs> _WasCancelledHandlers;

			public _GKMatchmakerViewControllerDelegate() : base() {}

			/// <summary>
			/// The controller that native code passes is used as the event sender, not the wrapper
			/// that owns this delegate.
			/// </summary>
			public override void DidFail(GKMatchmakerViewController viewController, NSError error) // optional : method definition in Unity-iOS
			{
				if(_DidFailHandlers != null)
				{
					_DidFailHandlers(viewController, new DidFailEventArgs(error));
				}
			}

			public override void DidFindMatch(GKMatchmakerViewController viewController, GKMatch match) // optional : method definition in Unity-iOS
			{
				if(_DidFindMatchHandlers != null)
				{
					_DidFindMatchHandlers(viewController, new DidFindMatchEventArgs(match));
				}
			}

			public override void DidFindPlayers(GKMatchmakerViewController viewController, object[] playerIDs) // optional : method definition in Unity-iOS
			{
				if(_DidFindPlayersHandlers != null)
				{
					_DidFindPlayersHandlers(viewController, new DidFindPlayersEventArgs(playerIDs));
				}
			}

			public override void DidReceiveAcceptFromHostedPlayer(GKMatchmakerViewController viewController, string playerID) // optional : method definition in Unity-iOS
			{
				if(_DidReceiveAcceptFromHostedPlayerHandlers != null)
				{
					_DidReceiveAcceptFromHostedPlayerHandlers(viewController, new DidReceiveAcceptFromHostedPlayerEventArgs(playerID));
				}
			}

			public override void WasCancelled(GKMatchmakerViewController viewController) // optional : method definition in Unity-iOS
			{
				if(_WasCancelledHandlers != null)
				{
					// No data comes with a cancellation, so the shared EventArgs.Empty instance is
					// passed instead of a new object.
					_WasCancelledHandlers(viewController, EventArgs.Empty);
				}
			}
		}
		#endregion
	}
}
