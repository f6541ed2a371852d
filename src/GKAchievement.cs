/*
 * Wraps a native achievement object in a C# class. Each instance is identified by a uuid string
 * that it passes to every native call. Constructors ask the native side for an object and keep the
 * returned uuid, or leave it null when nothing usable comes back. Each asynchronous operation
 * registers the caller's delegate with _CallbackCache alongside a static relay method and hands
 * the resulting key to native code. When the relay later runs, it rebuilds arrays with _Serializer
 * and errors with _ObjectCache from an argument dictionary, then invokes the delegate. Properties
 * forward directly to native getters and setters through Uuid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{
	public class GKAchievement : NSObject
	{
		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_loadAchievementsWithCompletionHandler_(string completionHandler);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_reportAchievements_withCompletionHandler_(string achievements, string completionHandler);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_resetAchievementsWithCompletionHandler_(string completionHandler);

		[DllImport ("__Internal")]
		protected static extern bool UP_GKAchievement_get_completed(string objUuid);

		[DllImport ("__Internal")]
		protected static extern bool UP_GKAchievement_get_hidden(string objUuid);

		[DllImport ("__Internal")]
		protected static extern string UP_GKAchievement_get_identifier(string objUuid);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_set_identifier(string objUuid, string value);

		[DllImport ("__Internal")]
		protected static extern double UP_GKAchievement_get_lastReportedDate(string objUuid);

		[DllImport ("__Internal")]
		protected static extern double UP_GKAchievement_get_percentComplete(string objUuid);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_set_percentComplete(string objUuid, double value);

		[DllImport ("__Internal")]
		protected static extern bool UP_GKAchievement_get_showsCompletionBanner(string objUuid);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_set_showsCompletionBanner(string objUuid, bool value);

		[DllImport ("__Internal")]
		protected static extern string UP_GKAchievement_alloc_initWithIdentifier_(string className, string identifier);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_issueChallengeToPlayers_message_(string objUuid, string playerIDs, string message);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_reportAchievementWithCompletionHandler_(string objUuid, string completionHandler);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievement_selectChallengeablePlayerIDs_withCompletionHandler_(string objUuid, string playerIDs, string completionHandler);

		/// <summary>
		/// Only the base constructor runs here, so no native object is allocated and _Init is not
		/// called.
		/// </summary>
		public GKAchievement(_IosBaseClass._NewHelper helper) : base(helper)
		{

		}

		/// <summary>
		/// Binds to an existing native object named by uuid instead of allocating a new one.
		/// </summary>
		public GKAchievement(_IosBaseClass._NewHelper helper, string uuid) : base(helper)
		{
			_Init(@"GKAchievement", uuid);
		}

		public GKAchievement() : base(_IosBaseClass._newHelper)
		{
			// A null or empty result means native allocation failed, so _uuid stays null and the
			// instance is unbound.
			string ret = _IosBaseClass.UP_NSObject_alloc_init(@"GKAchievement");
			if(ret != null && ret.Length > 0)
				_Init("GKAchievement", ret);
			else
				_uuid = null;
		}

		public GKAchievement(string identifier) : base(_IosBaseClass._newHelper)
		{
			// The identifier goes straight to the native initializer, and an empty or null result
			// is handled like a failed allocation above.
			string ret = UP_GKAchievement_alloc_initWithIdentifier_(@"GKAchievement", identifier);
			if(ret != null && ret.Length > 0)
				_Init("GKAchievement", ret);
			else
				_uuid = null;
		}

		/// <summary>
		/// C# runs this before the first instance is created or any static member is used, so
		/// GameKitXT._Init precedes every native call made through this class.
		/// </summary>
		static GKAchievement()
		{
			GameKitXT._Init();
		}

		public static bool InstancesRespondToSelector(string selectorName)
		{
			return NSObject.UP_NSObject_instancesRespondToSelector(@"GKAchievement", selectorName);
		}

		public static bool ClassExists
		{
			get
			{
				// Reports whether native instances respond to init, used as the test for the class
				// being available.
				return InstancesRespondToSelector(@"init");
			}
		}

		public static void LoadAchievements(Action<object[], NSError> completionHandler)
		{
			// A null handler sends an empty string as the key, so nothing is registered. Otherwise
			// the relay and the delegate are stored together, and the returned key is what native
			// code uses to call back.
			UP_GKAchievement_loadAchievementsWithCompletionHandler_(completionHandler != null ? _CallbackCache._Add(_loadAchievementsWithCompletionHandler__completionHandler_callback, completionHandler) : "");
		}

		/// <summary>
		/// Reads the "achievements" and "error" entries, and the Dictionary indexer throws
		/// KeyNotFoundException if either is absent. A non-string error entry becomes null through
		/// the as cast. The relay returns null because the delegate returns nothing.
		/// </summary>
		private static object _loadAchievementsWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			var _callback = _callbackGeneric as Action<object[], NSError>;
			object[] achievements = _Serializer._Deserialize(args["achievements"]) as object[];
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(achievements, error);
			return null;
		}

		public static void ReportAchievements(object[] achievements, Action<NSError> completionHandler)
		{
			// The whole array is flattened into one string by _Serializer before crossing to
			// native code.
			UP_GKAchievement_reportAchievements_withCompletionHandler_(_Serializer._Serialize(achievements), completionHandler != null ? _CallbackCache._Add(_reportAchievements_withCompletionHandler__completionHandler_callback, completionHandler) : "");
		}

		private static object _reportAchievements_withCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			var _callback = _callbackGeneric as Action<NSError>;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(error);
			return null;
		}

		public static void ResetAchievements(Action<NSError> completionHandler)
		{
			UP_GKAchievement_resetAchievementsWithCompletionHandler_(completionHandler != null ? _CallbackCache._Add(_resetAchievementsWithCompletionHandler__completionHandler_callback, completionHandler) : "");
		}

		private static object _resetAchievementsWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			var _callback = _callbackGeneric as Action<NSError>;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(error);
			return null;
		}

		public virtual bool completed 
		{
			get
			{
				return UP_GKAchievement_get_completed(Uuid);
			}
		}

		public virtual bool hidden 
		{
			get
			{
				return UP_GKAchievement_get_hidden(Uuid);
			}
		}

		public virtual string identifier 
		{
			get
			{
				return UP_GKAchievement_get_identifier(Uuid);
			}
			set
			{
				UP_GKAchievement_set_identifier(Uuid, value);
			}
		}

		public virtual DateTime lastReportedDate 
		{
			get
			{
				// The native value is a count of seconds, multiplied by TicksPerSecond
				// (10,000,000) and truncated to ticks in UTC. For example, 1.5 becomes 15,000,000
				// ticks, which is 1.5 seconds after DateTime.MinValue. The DateTime constructor
				// throws ArgumentOutOfRangeException for negative ticks or ticks beyond MaxValue.
				return new DateTime((long)(UP_GKAchievement_get_lastReportedDate(Uuid) * TimeSpan.TicksPerSecond), DateTimeKind.Utc);
			}
		}

		public virtual double percentComplete 
		{
			get
			{
				return UP_GKAchievement_get_percentComplete(Uuid);
			}
			set
			{
				UP_GKAchievement_set_percentComplete(Uuid, value);
			}
		}

		public virtual bool showsCompletionBanner 
		{
			get
			{
				return UP_GKAchievement_get_showsCompletionBanner(Uuid);
			}
			set
			{
				UP_GKAchievement_set_showsCompletionBanner(Uuid, value);
			}
		}

		public virtual void IssueChallengeToPlayers(object[] playerIDs, string message)
		{
			// The player IDs are serialized into a single string, and the message is passed
			// through unchanged.
			UP_GKAchievement_issueChallengeToPlayers_message_(Uuid, _Serializer._Serialize(playerIDs), message);
		}

		public virtual void ReportAchievement(Action<NSError> completionHandler)
		{
			// Unlike the static operations, this passes this to _CallbackCache._Add along with the
			// relay and delegate.
			UP_GKAchievement_reportAchievementWithCompletionHandler_(Uuid, completionHandler != null ? _CallbackCache._Add(_reportAchievementWithCompletionHandler__completionHandler_callback, completionHandler, this) : "");
		}

		/// <summary>
		/// Reads only the "error" entry, and the relay stays static even though the call it serves
		/// is made on an instance.
		/// </summary>
		private static object _reportAchievementWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			var _callback = _callbackGeneric as Action<NSError>;
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(error);
			return null;
		}

		public virtual void SelectChallengeablePlayerIDs(object[] playerIDs, Action<object[], NSError> completionHandler)
		{
			// Uses the same registration as ReportAchievement and also serializes the candidate
			// player IDs into one string.
			UP_GKAchievement_selectChallengeablePlayerIDs_withCompletionHandler_(Uuid, _Serializer._Serialize(playerIDs), completionHandler != null ? _CallbackCache._Add(_selectChallengeablePlayerIDs_withCompletionHandler__completionHandler_callback, completionHandler, this) : "");
		}

		private static object _selectChallengeablePlayerIDs_withCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			var _callback = _callbackGeneric as Action<object[], NSError>;
			// The filtered IDs arrive under the "challengeablePlayerIDs" key and become null if
			// they do not deserialize to an object array.
			object[] challengeablePlayerIDs = _Serializer._Deserialize(args["challengeablePlayerIDs"]) as object[];
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(challengeablePlayerIDs, error);
			return null;
		}
	}
}
