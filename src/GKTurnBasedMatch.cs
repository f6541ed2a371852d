/*
 * Wraps a native GameKit turn-based match for managed code, addressing it by a string identifier
 * and forwarding every property read and action to an exported native function. Object arguments
 * are passed as their Uuid strings, with an empty string standing in for null, and arrays are
 * passed through _Serializer. Each asynchronous call registers the caller's delegate with
 * _CallbackCache together with a static adapter method, then passes the key string it gets back to
 * the native function. The adapter is later called with that delegate and a dictionary of string
 * results. It turns identifiers into wrapper objects through _ObjectCache and then invokes the
 * delegate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;


namespace TELREVIK.iOS.Native.GameKit {
    /// <summary>
    /// An instance keeps only the identifier inherited from NSObject. Every getter below makes a
    /// fresh native call, so no property value is cached, and two reads can differ if the native
    /// match changed in between.
    /// </summary>
    public class GKTurnBasedMatch : NSObject {
        /// <summary>
        /// The "__Internal" library name binds these functions to symbols linked into the app
        /// executable itself. Class-level entry points like this one take no object identifier, and
        /// completion handlers always arrive as the string key produced by _CallbackCache, or an
        /// empty string.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_findMatchForRequest_withCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_findMatchForRequest_withCompletionHandler_(string request, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_loadMatchesWithCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_loadMatchesWithCompletionHandler_(string completionHandler);

        /// <summary>
        /// The matchID string is passed through unchanged, with no check for null or empty.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_loadMatchWithID_withCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_loadMatchWithID_withCompletionHandler_(string matchID, string completionHandler);

        /// <summary>
        /// Returns seconds as a double, which the creationDate getter converts to ticks.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_creationDate")]
        protected extern static double UP_GKTurnBasedMatch_get_creationDate(string objUuid);

        /// <summary>
        /// Returns an identifier string that currentParticipant turns into a wrapper; the other
        /// string-returning getters for data and participants work the same way.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_currentParticipant")]
        protected extern static string UP_GKTurnBasedMatch_get_currentParticipant(string objUuid);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_matchData")]
        protected extern static string UP_GKTurnBasedMatch_get_matchData(string objUuid);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_matchDataMaximumSize")]
        protected extern static uint UP_GKTurnBasedMatch_get_matchDataMaximumSize(string objUuid);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_matchID")]
        protected extern static string UP_GKTurnBasedMatch_get_matchID(string objUuid);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_message")]
        protected extern static string UP_GKTurnBasedMatch_get_message(string objUuid);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_set_message")]
        protected extern static void UP_GKTurnBasedMatch_set_message(string objUuid, string value);

        /// <summary>
        /// Returns a serialized list rather than an identifier, so participants decodes it with
        /// _Serializer instead of _ObjectCache.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_participants")]
        protected extern static string UP_GKTurnBasedMatch_get_participants(string objUuid);

        /// <summary>
        /// Returns the raw integer behind GKTurnBasedMatchStatus.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_get_status")]
        protected extern static int UP_GKTurnBasedMatch_get_status(string objUuid);

        /// <summary>
        /// Instance entry points all take the target's identifier as the first argument, followed
        /// by the call's own arguments and the callback key last.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_acceptInviteWithCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_acceptInviteWithCompletionHandler_(string objUuid, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_declineInviteWithCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_declineInviteWithCompletionHandler_(string objUuid, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_endMatchInTurnWithMatchData_completionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_endMatchInTurnWithMatchData_completionHandler_(string objUuid, string matchData, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_endTurnWithNextParticipant_matchData_completionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_endTurnWithNextParticipant_matchData_completionHandler_(string objUuid, string nextParticipant, string matchData, string completionHandler);

        /// <summary>
        /// The participant list travels as one serialized string and the turn timeout as seconds in
        /// a double.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_endTurnWithNextParticipants_turnTimeout_matchData_completionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_endTurnWithNextParticipants_turnTimeout_matchData_completionHandler_(string objUuid, string nextParticipants, double timeout, string matchData, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_loadMatchDataWithCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_loadMatchDataWithCompletionHandler_(string objUuid, string completionHandler);

        /// <summary>
        /// The outcome is passed as the integer value of GKTurnBasedMatchOutcome.
        /// </summary>
        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipant_matchData_completionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipant_matchData_completionHandler_(string objUuid, int matchOutcome, string nextParticipant, string matchData, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipants_turnTimeout_matchData_completionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipants_turnTimeout_matchData_completionHandler_(string objUuid, int matchOutcome, string nextParticipants, double timeout, string matchData, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_participantQuitOutOfTurnWithOutcome_withCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_participantQuitOutOfTurnWithOutcome_withCompletionHandler_(string objUuid, int matchOutcome, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_rematchWithCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_rematchWithCompletionHandler_(string objUuid, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_removeWithCompletionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_removeWithCompletionHandler_(string objUuid, string completionHandler);

        [DllImport ("__Internal", EntryPoint = "UP_GKTurnBasedMatch_saveCurrentTurnWithMatchData_completionHandler_")]
        protected extern static void UP_GKTurnBasedMatch_saveCurrentTurnWithMatchData_completionHandler_(string objUuid, string matchData, string completionHandler);

        /// <summary>
        ///  constructor for use from parent class factory method only
        /// </summary>
        public GKTurnBasedMatch(_NewHelper helper)
            : base(helper) { }

        /// <summary>
        /// Wraps an existing native object whose identifier is already known, passing the class
        /// name and identifier to _Init.
        /// </summary>
        public GKTurnBasedMatch(_NewHelper helper, string uuid)
            : base(helper) {
            _Init("GKTurnBasedMatch", uuid);
        }

        /// <summary>
        /// Creates a new native instance through the shared alloc/init export.
        /// </summary>
        public GKTurnBasedMatch()
            : base(_newHelper) {
            string uuid = UP_NSObject_alloc_init("GKTurnBasedMatch");
            // A null or empty identifier means native creation produced nothing, so _Init is
            // skipped and _uuid is left null, which leaves the wrapper with no native object
            // behind it.
            if (uuid != null && uuid.Length > 0) {
                _Init("GKTurnBasedMatch", uuid);
            }
            else {
                _uuid = null;
            }
        }

        /// <summary>
        /// Runs once, before the first constructor or static method of this class, so
        /// GameKitXT._Init has completed before any native GameKit call made from here.
        /// </summary>
        static GKTurnBasedMatch() {
            TELREVIK.iOS.GameKit.GameKitXT._Init();
        }

        public static bool InstancesRespondToSelector(string selectorName) {
            // Asks native code whether instances of the class with this name respond to the given
            // selector name.
            return UP_NSObject_instancesRespondToSelector("GKTurnBasedMatch", selectorName);
        }

        /// <summary>
        ///  class exists
        /// </summary>
        public static bool ClassExists {
            // Probes with "init". A false result means the class cannot be instantiated through
            // this wrapper on the running system.
            get { return InstancesRespondToSelector("init"); }
        }

        /// <summary>
        ///  class methods
        /// </summary>

        public static void FindMatch(GKMatchRequest request, Action<GKTurnBasedMatch, NSError> completionHandler) {
            // A null request becomes an empty identifier. With no handler, an empty key is sent
            // and nothing is registered, so no result reaches managed code. Class methods pass
            // null as the third _Add argument, where the instance methods below pass this.
            UP_GKTurnBasedMatch_findMatchForRequest_withCompletionHandler_((request != null) ? request.Uuid : "", (completionHandler != null ? _CallbackCache._Add(_findMatchForRequest_withCompletionHandler__completionHandler_callback, completionHandler, null) : ""));
        }

        /// <summary>
        /// Adapter paired only with FindMatch, so the delegate it receives is the
        /// Action&lt;GKTurnBasedMatch, NSError&gt; that FindMatch registered. If any other delegate
        /// type were stored under this adapter, the as cast would yield null and the call would
        /// throw.
        /// </summary>
        static object _findMatchForRequest_withCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<GKTurnBasedMatch, NSError> callback = _callbackGeneric as Action<GKTurnBasedMatch, NSError>;
            // args must contain both "match" and "error", or the dictionary indexer throws
            // KeyNotFoundException. A value that is not a string turns into null through as, and
            // that null is what _ObjectCache._Create receives.
            GKTurnBasedMatch match = _ObjectCache._Create(typeof(GKTurnBasedMatch), args["match"] as string) as GKTurnBasedMatch;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            // Match and error are handed over together with no branching on success, so the
            // handler must inspect error itself.
            callback(match, error);
            // The handler produces no value, so the adapter always returns null.
            return null;
        }

        public static void LoadMatches(Action<object[], NSError> completionHandler) {
            // The handler receives a plain object array. Its elements are left exactly as
            // _Serializer produces them and are not converted to GKTurnBasedMatch here.
            UP_GKTurnBasedMatch_loadMatchesWithCompletionHandler_((completionHandler != null ? _CallbackCache._Add(_loadMatchesWithCompletionHandler__completionHandler_callback, completionHandler, null) : ""));
        }

        static object _loadMatchesWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<object[], NSError> callback = _callbackGeneric as Action<object[], NSError>;
            // If deserializing "matches" yields anything other than object[], as gives null, so
            // the handler can receive a null array alongside the error.
            object[] matches = _Serializer._Deserialize(args["matches"]) as object[];
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(matches, error);
            return null;
        }

        public static void LoadMatch(string matchID, Action<GKTurnBasedMatch, NSError> completionHandler) {
            // Same registration pattern as FindMatch. The handler's match comes from the "match"
            // key of the callback, read by the adapter below.
            UP_GKTurnBasedMatch_loadMatchWithID_withCompletionHandler_(matchID, (completionHandler != null ? _CallbackCache._Add(_loadMatchWithID_withCompletionHandler__completionHandler_callback, completionHandler, null) : ""));
        }

        static object _loadMatchWithID_withCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<GKTurnBasedMatch, NSError> callback = _callbackGeneric as Action<GKTurnBasedMatch, NSError>;
            GKTurnBasedMatch match = _ObjectCache._Create(typeof(GKTurnBasedMatch), args["match"] as string) as GKTurnBasedMatch;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(match, error);
            return null;
        }

        /// <summary>
        ///  instance properties
        /// </summary>

        public virtual DateTime creationDate {
            get {
                // The native value is taken as seconds and multiplied by the ticks in a second, as
                // one DateTime tick is 100 ns. For example, 1.5 s becomes 15,000,000 ticks. Ticks
                // count from 0001-01-01 UTC, so the native value must be seconds measured from that
                // point or the date will be wrong. The cast to long truncates any fraction of a tick.
                return new DateTime((long)(UP_GKTurnBasedMatch_get_creationDate(Uuid) * TimeSpan.TicksPerSecond), DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Each read calls native code again and maps the returned identifier to a wrapper through
        /// _ObjectCache.
        /// </summary>
        public virtual GKTurnBasedParticipant currentParticipant {
            get {
                string ret = UP_GKTurnBasedMatch_get_currentParticipant(Uuid);
                return _ObjectCache._Create(typeof(GKTurnBasedParticipant), ret) as GKTurnBasedParticipant;
            }
        }

        /// <summary>
        /// Reads whatever data the native object holds at the moment of the call. LoadMatchData is
        /// the asynchronous path, which delivers its result through a callback.
        /// </summary>
        public virtual NSData matchData {
            get {
                string ret = UP_GKTurnBasedMatch_get_matchData(Uuid);
                return _ObjectCache._Create(typeof(NSData), ret) as NSData;
            }
        }

        /// <summary>
        /// The limit reported by native code for the NSData passed to EndTurn, EndMatchInTurn,
        /// SaveCurrentTurn and the quit-in-turn methods.
        /// </summary>
        public virtual uint matchDataMaximumSize {
            get {
                return UP_GKTurnBasedMatch_get_matchDataMaximumSize(Uuid);
            }
        }
        
        /// <summary>
        /// 604,800 seconds is 7 × 86,400, one week. It is meant for the timeout argument of the
        /// EndTurn and ParticipantQuitInTurn overloads that take a participant array.
        /// </summary>
        public const double GKTurnTimeoutDefault = 604800d;

        /// <summary>
        /// Fifty-two weeks in seconds: 52 × 604,800 = 31,449,600. It is the value passed as the
        /// timeout when the turn should have no time limit.
        /// </summary>
        public const double GKTurnTimeoutNone = 31449600d;

        public virtual string matchID {
            get {
                // Returned as given by native code; the wrapper adds no null check.
                return UP_GKTurnBasedMatch_get_matchID(Uuid);
            }
        }

        public virtual string message {
            get {
                return UP_GKTurnBasedMatch_get_message(Uuid);
            }
            set {
                // The value, including null, is passed straight to native code.
                UP_GKTurnBasedMatch_set_message(Uuid, value);
            }
        }

        public virtual object[] participants {
            get {
                // The participant list is decoded from a serialized string, and the getter yields
                // null if the result is not an object array.
                string ret = UP_GKTurnBasedMatch_get_participants(Uuid);
                return _Serializer._Deserialize(ret) as object[];
            }
        }

        public virtual GKTurnBasedMatchStatus status {
            get {
                // The integer is cast straight to the enum. A value with no named member still
                // casts without error, so code that switches over status needs a default branch.
                return (GKTurnBasedMatchStatus)UP_GKTurnBasedMatch_get_status(Uuid);
            }
        }

        /// <summary>
        ///  instance methods
        /// </summary>

        public virtual void AcceptInvite(Action<GKTurnBasedMatch, NSError> completionHandler) {
            // Instance methods target this object's Uuid and pass this as the third _Add argument.
            // The match given to the handler is built from the callback's "match" identifier
            // through _ObjectCache, and this code never compares it with this instance.
            UP_GKTurnBasedMatch_acceptInviteWithCompletionHandler_(Uuid, (completionHandler != null ? _CallbackCache._Add(_acceptInviteWithCompletionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _acceptInviteWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<GKTurnBasedMatch, NSError> callback = _callbackGeneric as Action<GKTurnBasedMatch, NSError>;
            GKTurnBasedMatch match = _ObjectCache._Create(typeof(GKTurnBasedMatch), args["match"] as string) as GKTurnBasedMatch;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(match, error);
            return null;
        }

        public virtual void DeclineInvite(Action<NSError> completionHandler) {
            // The handler gets only an error, which the adapter below reads from the "error" key.
            UP_GKTurnBasedMatch_declineInviteWithCompletionHandler_(Uuid, (completionHandler != null ? _CallbackCache._Add(_declineInviteWithCompletionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        /// <summary>
        /// Every Action&lt;NSError&gt; adapter in this class follows this pattern: it reads
        /// "error", wraps it, invokes the handler and returns null.
        /// </summary>
        static object _declineInviteWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void EndMatchInTurn(NSData matchData, Action<NSError> completionHandler) {
            // A null matchData becomes an empty identifier before the call, as in every method
            // here that takes NSData.
            UP_GKTurnBasedMatch_endMatchInTurnWithMatchData_completionHandler_(Uuid, (matchData != null) ? matchData.Uuid : "", (completionHandler != null ? _CallbackCache._Add(_endMatchInTurnWithMatchData_completionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _endMatchInTurnWithMatchData_completionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void EndTurn(GKTurnBasedParticipant nextParticipant, NSData matchData, Action<NSError> completionHandler) {
            // Single-participant overload. A null participant or null data is sent as an empty
            // identifier, and no timeout argument is passed.
            UP_GKTurnBasedMatch_endTurnWithNextParticipant_matchData_completionHandler_(Uuid, (nextParticipant != null) ? nextParticipant.Uuid : "", (matchData != null) ? matchData.Uuid : "", (completionHandler != null ? _CallbackCache._Add(_endTurnWithNextParticipant_matchData_completionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _endTurnWithNextParticipant_matchData_completionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void EndTurn(object[] nextParticipants, double timeout, NSData matchData, Action<NSError> completionHandler) {
            // Array overload. The participants are serialized into one string by _Serializer, and
            // timeout is in seconds, with GKTurnTimeoutDefault and GKTurnTimeoutNone as the
            // prepared values.
            UP_GKTurnBasedMatch_endTurnWithNextParticipants_turnTimeout_matchData_completionHandler_(Uuid, _Serializer._Serialize(nextParticipants), timeout, (matchData != null) ? matchData.Uuid : "", (completionHandler != null ? _CallbackCache._Add(_endTurnWithNextParticipants_turnTimeout_matchData_completionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _endTurnWithNextParticipants_turnTimeout_matchData_completionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void LoadMatchData(Action<NSData, NSError> completionHandler) {
            // Asks native code to load the match data and return it through the adapter below.
            UP_GKTurnBasedMatch_loadMatchDataWithCompletionHandler_(Uuid, (completionHandler != null ? _CallbackCache._Add(_loadMatchDataWithCompletionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _loadMatchDataWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSData, NSError> callback = _callbackGeneric as Action<NSData, NSError>;
            // The data arrives as an identifier under the "matchData" key and is wrapped through
            // _ObjectCache, in the same way as the error.
            NSData matchData = _ObjectCache._Create(typeof(NSData), args["matchData"] as string) as NSData;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(matchData, error);
            return null;
        }

        public virtual void ParticipantQuitInTurn(GKTurnBasedMatchOutcome matchOutcome, GKTurnBasedParticipant nextParticipant, NSData matchData, Action<NSError> completionHandler) {
            // The outcome enum is cast to int for the native call, then the next participant and
            // data are converted to identifiers exactly as in the single-participant EndTurn.
            UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipant_matchData_completionHandler_(Uuid, (int)matchOutcome, (nextParticipant != null) ? nextParticipant.Uuid : "", (matchData != null) ? matchData.Uuid : "", (completionHandler != null ? _CallbackCache._Add(_participantQuitInTurnWithOutcome_nextParticipant_matchData_completionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _participantQuitInTurnWithOutcome_nextParticipant_matchData_completionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void ParticipantQuitInTurn(GKTurnBasedMatchOutcome matchOutcome, object[] nextParticipants, double timeout, NSData matchData, Action<NSError> completionHandler) {
            // Combines the outcome with the array-and-timeout form of EndTurn, so the participants
            // are serialized and the timeout is given in seconds.
            UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipants_turnTimeout_matchData_completionHandler_(Uuid, (int)matchOutcome, _Serializer._Serialize(nextParticipants), timeout, (matchData != null) ? matchData.Uuid : "", (completionHandler != null ? _CallbackCache._Add(_participantQuitInTurnWithOutcome_nextParticipants_turnTimeout_matchData_completionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _participantQuitInTurnWithOutcome_nextParticipants_turnTimeout_matchData_completionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void ParticipantQuitOutOfTurn(GKTurnBasedMatchOutcome matchOutcome, Action<NSError> completionHandler) {
            // Out-of-turn quitting takes only an outcome, because no next participant or match
            // data is passed when it is not the local player's turn.
            UP_GKTurnBasedMatch_participantQuitOutOfTurnWithOutcome_withCompletionHandler_(Uuid, (int)matchOutcome, (completionHandler != null ? _CallbackCache._Add(_participantQuitOutOfTurnWithOutcome_withCompletionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _participantQuitOutOfTurnWithOutcome_withCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void Rematch(Action<GKTurnBasedMatch, NSError> completionHandler) {
            // The handler receives the match built from the callback's "match" key, and this code
            // never compares it with the current instance.
            UP_GKTurnBasedMatch_rematchWithCompletionHandler_(Uuid, (completionHandler != null ? _CallbackCache._Add(_rematchWithCompletionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _rematchWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<GKTurnBasedMatch, NSError> callback = _callbackGeneric as Action<GKTurnBasedMatch, NSError>;
            GKTurnBasedMatch match = _ObjectCache._Create(typeof(GKTurnBasedMatch), args["match"] as string) as GKTurnBasedMatch;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(match, error);
            return null;
        }

        public virtual void Remove(Action<NSError> completionHandler) {
            // Only an error comes back, which the adapter below reads from the "error" key.
            UP_GKTurnBasedMatch_removeWithCompletionHandler_(Uuid, (completionHandler != null ? _CallbackCache._Add(_removeWithCompletionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        static object _removeWithCompletionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }

        public virtual void SaveCurrentTurn(NSData matchData, Action<NSError> completionHandler) {
            // Sends match data without passing the turn, unlike EndTurn. A null matchData becomes
            // an empty identifier, and a null handler sends an empty key with nothing registered.
            UP_GKTurnBasedMatch_saveCurrentTurnWithMatchData_completionHandler_(Uuid, (matchData != null) ? matchData.Uuid : "", (completionHandler != null ? _CallbackCache._Add(_saveCurrentTurnWithMatchData_completionHandler__completionHandler_callback, completionHandler, this) : ""));
        }

        /// <summary>
        /// The last Action&lt;NSError&gt; adapter, with the same shape as the others: it reads
        /// "error", which must be present, wraps it through _ObjectCache, invokes the handler and
        /// returns null.
        /// </summary>
        static object _saveCurrentTurnWithMatchData_completionHandler__completionHandler_callback(Delegate _callbackGeneric, Dictionary<string, object> args) {
            Action<NSError> callback = _callbackGeneric as Action<NSError>;
            NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
            callback(error);
            return null;
        }
    }
}
