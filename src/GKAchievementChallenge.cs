/*
 * Wraps a native achievement challenge, a GKChallenge subclass, using the same uuid binding and
 * constructor failure handling as GKAchievement. LoadReceivedChallenges registers a relay that
 * turns the "challenges" and "error" entries into an array and an NSError before invoking the
 * caller's delegate. The achievement property converts the uuid returned by native code into a
 * GKAchievement through _ObjectCache.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.GameKit;

namespace TELREVIK.iOS.Native.GameKit
{
	public class GKAchievementChallenge : GKChallenge
	{
		[DllImport ("__Internal")]
		protected static extern string UP_GKAchievementChallenge_get_achievement(string objUuid);

		[DllImport ("__Internal")]
		protected static extern void UP_GKAchievementChallenge_loadReceivedChallengesWithCompletionHandler_(string completionHandler);

		public GKAchievementChallenge(_IosBaseClass._NewHelper helper) : base(helper)
		{

		}

		public GKAchievementChallenge(_IosBaseClass._NewHelper helper, string uuid) : base(helper)
		{
			_Init(@"GKAchievementChallenge", uuid);
		}

		public GKAchievementChallenge() : base(_IosBaseClass._newHelper)
		{
			// A null or empty uuid from allocation leaves _uuid null.
			string ret = _IosBaseClass.UP_NSObject_alloc_init(@"GKAchievementChallenge");
			if(ret != null && ret.Length > 0)
				_Init("GKAchievementChallenge", ret);
			else
				_uuid = null;
		}

		static GKAchievementChallenge()
		{
			GameKitXT._Init();
		}

		public static bool InstancesRespondToSelector(string selectorName)
		{
			return NSObject.UP_NSObject_instancesRespondToSelector(@"GKAchievementChallenge", selectorName);
		}

		public static bool ClassExists
		{
			get
			{
				return InstancesRespondToSelector(@"init");
			}
		}

		public static void LoadReceivedChallenges(Action<object[], NSError> completionHandler)
		{
			// A null handler sends an empty key, so no relay is registered.
			UP_GKAchievementChallenge_loadReceivedChallengesWithCompletionHandler_(completionHandler != null ? _CallbackCache._Add(_loadReceivedChallengesWithCompletionHandler__completionHandler_callback, completionHandler) : "");
		}

		private static object _loadReceivedChallengesWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
		{
			var _callback = _callbackGeneric as Action<object[], NSError>;
			object[] challenges = _Serializer._Deserialize(args["challenges"]) as object[];
			NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			_callback(challenges, error);
			return null;
		}

		public virtual GKAchievement achievement 
		{
			get
			{
				var ret = UP_GKAchievementChallenge_get_achievement(Uuid);
				// _ObjectCache turns the returned uuid into a GKAchievement, and the as cast
				// yields null if the object it gives back is not one.
				return _ObjectCache._Create(typeof(GKAchievement), ret) as GKAchievement;
			}
		}
	}
}
