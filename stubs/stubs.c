/*
 * Stand-in for what the library runs on in an iOS game: the plug-in's native half (the UP_ exports),
 * Foundation, UIKit, GameKit, the Game Center servers, the device and the person using it. It is no
 * part of the library. Built as lib__Internal.so beside the tests and the example, it keeps every
 * object in memory in this process and computes each answer from the calls it gets. The GKStub_
 * controls let a test or the example play the person at the device and the other players.
 */
#define _GNU_SOURCE
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/time.h>

/* ---- objects: a class name, string properties and, for NSData, bytes ---- */

typedef struct { char *k, *v; } Prop;
typedef struct { char uuid[16], cls[48]; Prop *p; int n; unsigned char *bytes; unsigned len; } Obj;
typedef char Item[128];

static Obj **objs;
static int nobj;

static char *dup(const char *s) { return s ? strdup(s) : NULL; }

static Obj *make(const char *cls)
{
	Obj *o = calloc(1, sizeof(Obj));
	if (nobj % 256 == 0) objs = realloc(objs, (nobj + 256) * sizeof(Obj *));
	snprintf(o->uuid, sizeof o->uuid, "U%d", nobj);
	snprintf(o->cls, sizeof o->cls, "%s", cls);
	return objs[nobj++] = o;
}

static Obj *find(const char *uuid)
{
	int i = (uuid && uuid[0] == 'U') ? atoi(uuid + 1) : -1;
	return (i >= 0 && i < nobj && !strcmp(objs[i]->uuid, uuid)) ? objs[i] : NULL;
}

static const char *U(Obj *o) { return o ? o->uuid : ""; }

static const char *get(Obj *o, const char *k)
{
	for (int i = 0; o && i < o->n; i++) if (!strcmp(o->p[i].k, k)) return o->p[i].v;
	return NULL;
}

/* NULL or "" (nil) removes the value. */
static void set(Obj *o, const char *k, const char *v)
{
	int i = 0;
	if (!o) return;
	while (i < o->n && strcmp(o->p[i].k, k)) i++;
	if (i == o->n) {
		o->p = realloc(o->p, (o->n + 1) * sizeof(Prop));
		o->p[o->n++] = (Prop){ strdup(k), NULL };
	}
	v = (v && *v) ? strdup(v) : NULL;
	free(o->p[i].v);
	o->p[i].v = (char *)v;
}

static int geti(Obj *o, const char *k) { const char *v = get(o, k); return v ? atoi(v) : 0; }
static double getd(Obj *o, const char *k) { const char *v = get(o, k); return v ? atof(v) : 0; }
static void setd(Obj *o, const char *k, double v) { char b[40]; snprintf(b, sizeof b, "%.17g", v); set(o, k, b); }
static void seti(Obj *o, const char *k, int v) { setd(o, k, v); }
static int is(Obj *o, const char *cls) { return o && !strcmp(o->cls, cls); }
static int same(const char *a, const char *b) { return a && b && !strcmp(a, b); }

/* The one object of a class, made on first use. */
static Obj *single(const char *cls)
{
	for (int i = 0; i < nobj; i++) if (is(objs[i], cls)) return objs[i];
	return make(cls);
}

/* Seconds since 0001-01-01 UTC. */
static double now(void)
{
	struct timeval tv;
	gettimeofday(&tv, NULL);
	return tv.tv_sec + tv.tv_usec / 1e6 + 62135596800.0;
}

/* ---- JSON: strings kept in a ring for the length of a call ---- */

static char *ring(char *s)
{
	static char *r[64];
	static int i;
	free(r[i]);
	r[i] = s;
	i = (i + 1) % 64;
	return s;
}

static char *fmt(const char *f, ...)
{
	char *s;
	va_list ap;
	va_start(ap, f);
	if (vasprintf(&s, f, ap) < 0) s = NULL;
	va_end(ap);
	return ring(s);
}

/* A quoted JSON string; NULL is null. */
static char *jq(const char *s)
{
	char *b, *q;
	if (!s) return "null";
	q = b = malloc(strlen(s) * 6 + 3);
	*q++ = '"';
	for (; *s; s++) {
		if ((unsigned char)*s < ' ') q += sprintf(q, "\\u%04x", *s);
		else {
			if (*s == '"' || *s == '\\') *q++ = '\\';
			*q++ = *s;
		}
	}
	*q++ = '"';
	*q = 0;
	return ring(b);
}

/* Reads a string after its opening quote; returns what follows the closing one. */
static const char *jstr(const char *s, char *out, int max)
{
	int n = 0;
	for (; *s && *s != '"'; s++) {
		if (*s == '\\' && s[1]) s++;
		if (n < max - 1) out[n++] = *s;
	}
	out[n] = 0;
	return *s ? s + 1 : s;
}

/* The items of a JSON array: strings as they are, wrappers by their "uuid". */
static int items(const char *s, Item *out, int max)
{
	int n = 0, depth = 0;
	char key[128] = "";
	for (; s && *s;) {
		if (*s == '"') {
			Item b;
			s = jstr(s + 1, b, sizeof b);
			while (*s == ' ') s++;
			if (depth == 2 && *s == ':') strcpy(key, b);
			else if ((depth == 1 || (depth == 2 && !strcmp(key, "uuid"))) && n < max) strcpy(out[n++], b);
			continue;
		}
		if (*s == '[' || *s == '{') depth++;
		if (*s == ']' || *s == '}') depth--;
		s++;
	}
	return n;
}

static int has(const char *list, const char *s)
{
	Item it[64];
	int n = items(list, it, 64);
	for (int i = 0; i < n; i++) if (same(it[i], s)) return 1;
	return 0;
}

/* A JSON array of strings, or of wrappers where the items are uuids. */
static char *jlist(Item *it, int n, int wrappers)
{
	char *s = fmt("[");
	for (int i = 0; i < n; i++) {
		char *item = wrappers ? fmt("{\"class\":%s,\"uuid\":%s}", jq(find(it[i])->cls), jq(it[i])) : jq(it[i]);
		s = fmt("%s%s%s", s, i ? "," : "", item);
	}
	return fmt("%s]", s);
}

/* Adds s to, or takes it from, the list kept under k. */
static void listEdit(Obj *o, const char *k, const char *s, int add)
{
	Item it[64];
	int n = items(get(o, k), it, 64), m = 0;
	for (int i = 0; i < n; i++) if (!same(it[i], s)) strcpy(it[m++], it[i]);
	if (add && m < 64) snprintf(it[m++], sizeof(Item), "%s", s);
	set(o, k, jlist(it, m, 0));
}

/* ---- the callback bridge ---- */

typedef char *(*Callback)(const char *key, const char *args);
static Callback callback;

void UP_CallbackCache_set_callback(Callback f) { callback = f; }

/* Calls the managed handler kept under key with JSON arguments; returns its answer or NULL. */
static char *raw(const char *key, const char *args)
{
	return (key && *key && callback) ? callback(key, args) : NULL;
}

static char *vcall(const char *key, const char *f, va_list ap)
{
	char *args, *r;
	if (vasprintf(&args, f, ap) < 0) return NULL;
	r = raw(key, args);
	free(args);
	return r;
}

static void call(const char *key, const char *f, ...)
{
	va_list ap;
	va_start(ap, f);
	free(vcall(key, f, ap));
	va_end(ap);
}

/* Calls the handler that the delegate kept under property k registered for sel. */
static char *tell(Obj *o, const char *k, const char *sel, const char *f, ...)
{
	char *r;
	va_list ap;
	va_start(ap, f);
	r = vcall(get(find(get(o, k)), sel), f, ap);
	va_end(ap);
	return r;
}

/* ---- generic exports ---- */

#define GETS(C, P) char *UP_##C##_get_##P(const char *u) { return dup(get(find(u), #P)); }
#define SETS(C, P) void UP_##C##_set_##P(const char *u, const char *v) { set(find(u), #P, v); }
#define GETI(C, P, T) T UP_##C##_get_##P(const char *u) { return (T)getd(find(u), #P); }
#define SETI(C, P, T) void UP_##C##_set_##P(const char *u, T v) { setd(find(u), #P, v); }
#define HANDLER(C, S, SEL) void UP_##C##_set__##S##_handler(const char *u, const char *v) { set(find(u), SEL, v); }

static const char *known[] = { "NSObject", "NSData", "NSError", "UIViewController", "UINavigationController",
	"GKPlayer", "GKLocalPlayer", "GKAchievement", "GKChallenge", "GKAchievementChallenge", "GKInvite",
	"GKMatchRequest", "GKMatch", "GKMatchmaker", "GKMatchmakerViewController", "GKVoiceChat", "GKTurnBasedMatch",
	"GKTurnBasedParticipant", "GKSession", "GKVoiceChatService", "UP_GKSessionDelegate", "UP_GKSessionDataDelegate",
	"UP_GKVoiceChatClient", "UP_GKMatchDelegate", "UP_GKMatchmakerViewControllerDelegate", NULL };

int UP_NSObject_instancesRespondToSelector(const char *cls, const char *sel)
{
	for (int i = 0; known[i]; i++) if (same(known[i], cls)) return 1;
	return 0;
}

char *UP_NSObject_alloc_init(const char *cls)
{
	return UP_NSObject_instancesRespondToSelector(cls, "init") ? dup(make(cls)->uuid) : NULL;
}

void UP_ProtocolBase_add_optionals(const char *u, const char *v) { set(find(u), "optionals", v); }

/* ---- Foundation ---- */

static Obj *data(const void *bytes, unsigned len)
{
	Obj *o = make("NSData");
	o->bytes = malloc(len + 1);
	memcpy(o->bytes, bytes, len);
	o->len = len;
	return o;
}

static Obj *copy(const char *u)
{
	Obj *d = find(u);
	return d ? data(d->bytes, d->len) : NULL;
}

char *UP_NSData_alloc_initWithBytes_length_(const char *cls, const void *bytes, unsigned len) { return dup(data(bytes, len)->uuid); }
unsigned UP_NSData_get_length(const char *u) { Obj *o = find(u); return o ? o->len : 0; }

void UP_NSData_getBytes_length_(const char *u, void *buf, unsigned len)
{
	Obj *o = find(u);
	if (o) memcpy(buf, o->bytes, len < o->len ? len : o->len);
}

static const char *err(const char *domain, int code)
{
	Obj *e = make("NSError");
	set(e, "domain", domain);
	seti(e, "code", code);
	return e->uuid;
}

#define GKERR(c) err("GKErrorDomain", c)
GETS(NSError, domain)
GETI(NSError, code, int)

char *UP_NSNotificationCenter_defaultCenter(void) { return dup(single("NSNotificationCenter")->uuid); }

char *UP_NSNotificationCenter_addObserverForName_object_usingBlock_(const char *u, const char *name, const char *obj, const char *block)
{
	Obj *o = make("NSObserver");
	set(o, "name", name);
	set(o, "object", obj);
	set(o, "block", block);
	return dup(o->uuid);
}

void UP_NSNotificationCenter_removeObserver_(const char *u, const char *observer) { set(find(observer), "block", NULL); }

static void post(const char *name, const char *obj)
{
	for (int i = 0; i < nobj; i++) {
		Obj *o = objs[i];
		if (is(o, "NSObserver") && (!get(o, "name") || same(get(o, "name"), name)) && (!get(o, "object") || same(get(o, "object"), obj)))
			call(get(o, "block"), "{\"name\":%s,\"object\":%s}", jq(name), jq(obj));
	}
}

/* ---- controls for the tests and the example ---- */

char *GKStub_newError(const char *domain, int code) { return dup(err(domain, code)); }

char *GKStub_fire(const char *u, const char *sel, const char *args) { return raw(get(find(u), sel), args ? args : "{}"); }

/* ---- Game Center players and the local player ---- */

static Obj *player(const char *id)
{
	for (int i = 0; i < nobj; i++) if (is(objs[i], "GKPlayer") && same(get(objs[i], "playerID"), id)) return objs[i];
	return NULL;
}

void GKStub_addPlayer(const char *id, const char *alias, int isFriend)
{
	Obj *p = player(id);
	if (!p) set(p = make("GKPlayer"), "playerID", id);
	set(p, "alias", alias);
	seti(p, "friend", isFriend != 0);
}

static Obj *local(void) { return single("GKLocalPlayer"); }

/* The authenticated local player's ID, else NULL. */
static const char *me(void) { return geti(local(), "authenticated") ? get(local(), "playerID") : NULL; }

static void authenticated(int value)
{
	if (geti(local(), "authenticated") == value) return;
	seti(local(), "authenticated", value);
	post("GKPlayerAuthenticationDidChangeNotificationName", local()->uuid);
}

/* A NULL playerID signs the account out: the device has none. */
void GKStub_signIn(const char *id, const char *alias)
{
	Obj *p = player(id);
	if (id && !p) GKStub_addPlayer(id, alias, 0);
	else set(p, "alias", alias);
	authenticated(0);
	set(local(), "playerID", id);
	set(local(), "alias", alias);
	set(local(), "friends", NULL);
}

/* Other known players, friends first, not the local one nor those in the list skip: up to max. */
static int others(Item *out, int max, const char *skip)
{
	int n = 0;
	for (int f = 1; f >= 0; f--)
		for (int i = 0; i < nobj && n < max; i++) {
			const char *id = get(objs[i], "playerID");
			if (is(objs[i], "GKPlayer") && geti(objs[i], "friend") == f && !same(id, get(local(), "playerID")) && !has(skip, id))
				snprintf(out[n++], sizeof(Item), "%s", id);
		}
	return n;
}

/* The friends of the account on this device, not the account itself. */
static int friends(Item *out)
{
	int n = 0;
	for (int i = 0; i < nobj && n < 64; i++)
		if (is(objs[i], "GKPlayer") && geti(objs[i], "friend") && !same(get(objs[i], "playerID"), get(local(), "playerID")))
			strcpy(out[n++], get(objs[i], "playerID"));
	return n;
}

char *UP_GKLocalPlayer_localPlayer(void) { return dup(local()->uuid); }
GETS(GKPlayer, playerID)
GETS(GKPlayer, alias)
GETI(GKLocalPlayer, authenticated, int)
GETI(GKLocalPlayer, underage, int)
GETS(GKLocalPlayer, friends)

static void authenticate(const char *key, int handler)
{
	if (!get(local(), "playerID")) {
		if (handler) call(key, "{\"viewController\":%s,\"error\":\"\"}", jq(make("UIViewController")->uuid));
		else call(key, "{\"error\":%s}", jq(GKERR(6)));
		return;
	}
	authenticated(1);
	call(key, handler ? "{\"viewController\":\"\",\"error\":\"\"}" : "{\"error\":\"\"}");
}

void UP_GKLocalPlayer_set_authenticateHandler(const char *u, const char *key)
{
	set(find(u), "authenticateHandler", key);
	if (key && *key) authenticate(key, 1);
}

void UP_GKLocalPlayer_authenticateWithCompletionHandler_(const char *u, const char *key) { authenticate(key, 0); }

/* The error a call that needs the authenticated player answers without one, else "". */
static const char *needMe(void) { return me() ? "" : GKERR(6); }

void UP_GKLocalPlayer_loadFriendsWithCompletionHandler_(const char *u, const char *key)
{
	Item it[64];
	int n = friends(it);
	if (me()) set(local(), "friends", jlist(it, n, 0));
	call(key, "{\"friends\":%s,\"error\":%s}", me() ? get(local(), "friends") : "null", jq(needMe()));
}

void UP_GKLocalPlayer_loadPlayersForIdentifiers_withCompletionHandler_(const char *ids, const char *key)
{
	Item it[64];
	int n = items(ids, it, 64);
	const char *e = needMe();
	for (int i = 0; i < n && !*e; i++) {
		if (player(it[i])) strcpy(it[i], player(it[i])->uuid);
		else e = GKERR(8);
	}
	call(key, "{\"players\":%s,\"error\":%s}", *e ? "null" : jlist(it, n, 1), jq(e));
}

void UP_GKLocalPlayer_setDefaultLeaderboardCategoryID_completionHandler_(const char *u, const char *category, const char *key)
{
	set(player(me()), "category", category);
	call(key, "{\"error\":%s}", jq(needMe()));
}

void UP_GKLocalPlayer_loadDefaultLeaderboardCategoryIDWithCompletionHandler_(const char *u, const char *key)
{
	call(key, "{\"categoryID\":%s,\"error\":%s}", jq(get(player(me()), "category")), jq(needMe()));
}

/* ---- achievements and challenges, kept per player ---- */

static Obj *record(const char *id, const char *identifier)
{
	for (int i = 0; i < nobj; i++)
		if (is(objs[i], "record") && same(get(objs[i], "player"), id) && same(get(objs[i], "identifier"), identifier)) return objs[i];
	return NULL;
}

char *UP_GKAchievement_alloc_initWithIdentifier_(const char *cls, const char *identifier)
{
	Obj *a = make("GKAchievement");
	set(a, "identifier", identifier);
	return dup(a->uuid);
}

GETS(GKAchievement, identifier)
SETS(GKAchievement, identifier)
GETI(GKAchievement, percentComplete, double)
SETI(GKAchievement, percentComplete, double)
GETI(GKAchievement, showsCompletionBanner, int)
SETI(GKAchievement, showsCompletionBanner, int)
GETI(GKAchievement, hidden, int)
GETI(GKAchievement, lastReportedDate, double)
int UP_GKAchievement_get_completed(const char *u) { return getd(find(u), "percentComplete") >= 100; }

static void report(Obj *a)
{
	Obj *r = record(me(), get(a, "identifier"));
	if (!r) {
		set(r = make("record"), "player", me());
		set(r, "identifier", get(a, "identifier"));
	}
	if (getd(a, "percentComplete") > getd(r, "percentComplete")) setd(r, "percentComplete", getd(a, "percentComplete"));
	setd(r, "lastReportedDate", now());
	setd(a, "lastReportedDate", now());
}

void UP_GKAchievement_reportAchievementWithCompletionHandler_(const char *u, const char *key)
{
	if (me()) report(find(u));
	call(key, "{\"error\":%s}", jq(needMe()));
}

void UP_GKAchievement_reportAchievements_withCompletionHandler_(const char *list, const char *key)
{
	Item it[64];
	int n = items(list, it, 64);
	for (int i = 0; i < n && me(); i++) report(find(it[i]));
	call(key, "{\"error\":%s}", jq(needMe()));
}

void UP_GKAchievement_loadAchievementsWithCompletionHandler_(const char *key)
{
	Item it[64];
	int n = 0;
	for (int i = 0; i < nobj && n < 64; i++)
		if (is(objs[i], "record") && same(get(objs[i], "player"), me())) {
			Obj *a = make("GKAchievement");
			set(a, "identifier", get(objs[i], "identifier"));
			set(a, "percentComplete", get(objs[i], "percentComplete"));
			set(a, "lastReportedDate", get(objs[i], "lastReportedDate"));
			strcpy(it[n++], a->uuid);
		}
	call(key, "{\"achievements\":%s,\"error\":%s}", me() ? jlist(it, n, 1) : "null", jq(needMe()));
}

void UP_GKAchievement_resetAchievementsWithCompletionHandler_(const char *key)
{
	for (int i = 0; i < nobj; i++) if (is(objs[i], "record") && same(get(objs[i], "player"), me())) set(objs[i], "player", NULL);
	call(key, "{\"error\":%s}", jq(needMe()));
}

void UP_GKAchievement_issueChallengeToPlayers_message_(const char *u, const char *ids, const char *message)
{
	Item it[64];
	int n = me() ? items(ids, it, 64) : 0;
	for (int i = 0; i < n; i++) {
		Obj *c = make("GKAchievementChallenge"), *a = make("GKAchievement");
		set(a, "identifier", get(find(u), "identifier"));
		set(a, "percentComplete", get(find(u), "percentComplete"));
		set(c, "achievement", a->uuid);
		set(c, "receivingPlayerID", it[i]);
		set(c, "issuingPlayerID", me());
		set(c, "message", message);
	}
}

void UP_GKAchievement_selectChallengeablePlayerIDs_withCompletionHandler_(const char *u, const char *ids, const char *key)
{
	Item it[64];
	int n = items(ids, it, 64), m = 0;
	for (int i = 0; i < n; i++) {
		Obj *r = record(it[i], get(find(u), "identifier"));
		if (geti(player(it[i]), "friend") && !same(it[i], me()) && getd(r, "percentComplete") < 100) strcpy(it[m++], it[i]);
	}
	call(key, "{\"challengeablePlayerIDs\":%s,\"error\":%s}", me() ? jlist(it, m, 0) : "null", jq(needMe()));
}

GETS(GKChallenge, issuingPlayerID)
GETS(GKAchievementChallenge, achievement)

void UP_GKAchievementChallenge_loadReceivedChallengesWithCompletionHandler_(const char *key)
{
	Item it[64];
	int n = 0;
	for (int i = 0; i < nobj && n < 64; i++)
		if (is(objs[i], "GKAchievementChallenge") && same(get(objs[i], "receivingPlayerID"), me())) strcpy(it[n++], objs[i]->uuid);
	call(key, "{\"challenges\":%s,\"error\":%s}", me() ? jlist(it, n, 1) : "null", jq(needMe()));
}

/* ---- real-time matchmaking: requests, matches, invites, the matchmaker screen ---- */

GETI(GKMatchRequest, minPlayers, unsigned)
SETI(GKMatchRequest, minPlayers, unsigned)
GETI(GKMatchRequest, maxPlayers, unsigned)
SETI(GKMatchRequest, maxPlayers, unsigned)

/* The error a match request answers: 6 with no player, 13 for a request that can't be met, else "". */
static const char *requestError(Obj *r)
{
	if (!me()) return GKERR(6);
	return (!r || geti(r, "minPlayers") < 2 || geti(r, "maxPlayers") < geti(r, "minPlayers")) ? GKERR(13) : "";
}

/* Adds other known players to the match up to the request's size; tells its delegate of each. */
static void addPlayers(Obj *m, Obj *r)
{
	Item it[64], add[64];
	int n = items(get(m, "playerIDs"), it, 64);
	int k = others(add, geti(r, "maxPlayers") - 1 - n, get(m, "playerIDs"));
	for (int i = 0; i < k; i++) listEdit(m, "playerIDs", add[i], 1);
	seti(m, "expectedPlayerCount", geti(r, "minPlayers") - 1 - n - k > 0 ? geti(r, "minPlayers") - 1 - n - k : 0);
	for (int i = 0; i < k; i++)
		free(tell(m, "delegate", "match:player:didChangeState:", "{\"match\":%s,\"playerID\":%s,\"state\":1}", jq(m->uuid), jq(add[i])));
}

static Obj *newMatch(Obj *r)
{
	Obj *m = make("GKMatch");
	set(m, "playerIDs", "[]");
	set(m, "request", r->uuid);
	addPlayers(m, r);
	return m;
}

char *UP_GKMatchmaker_sharedMatchmaker(void) { return dup(single("GKMatchmaker")->uuid); }

/* Hands the invites that came to the invite handler, once one is set. */
static void deliverInvites(Obj *mm)
{
	Item it[64];
	int n = get(mm, "inviteHandler") ? items(get(mm, "invites"), it, 64) : 0;
	if (n) set(mm, "invites", NULL);
	for (int i = 0; i < n; i++)
		call(get(mm, "inviteHandler"), "{\"acceptedInvite\":%s,\"playersToInvite\":null}", jq(it[i]));
}

void GKStub_invite(const char *from)
{
	Obj *inv = make("GKInvite");
	set(inv, "inviter", from);
	listEdit(single("GKMatchmaker"), "invites", inv->uuid, 1);
	deliverInvites(single("GKMatchmaker"));
}

void UP_GKMatchmaker_set_inviteHandler(const char *u, const char *key)
{
	set(find(u), "inviteHandler", key);
	deliverInvites(find(u));
}

void UP_GKMatchmaker_findMatchForRequest_withCompletionHandler_(const char *u, const char *r, const char *key)
{
	const char *e = requestError(find(r));
	if (!*e) seti(find(u), "activity", geti(find(u), "activity") + 1);
	call(key, "{\"match\":%s,\"error\":%s}", jq(*e ? "" : newMatch(find(r))->uuid), jq(e));
}

void UP_GKMatchmaker_findPlayersForHostedMatchRequest_withCompletionHandler_(const char *u, const char *r, const char *key)
{
	const char *e = requestError(find(r));
	if (!*e) seti(find(u), "activity", geti(find(u), "activity") + 1);
	call(key, "{\"playerIDs\":%s,\"error\":%s}", *e ? "null" : get(newMatch(find(r)), "playerIDs"), jq(e));
}

void UP_GKMatchmaker_addPlayersToMatch_matchRequest_completionHandler_(const char *u, const char *m, const char *r, const char *key)
{
	const char *e = requestError(find(r));
	if (!*e) addPlayers(find(m), find(r));
	call(key, "{\"error\":%s}", jq(e));
}

void UP_GKMatchmaker_matchForInvite_completionHandler_(const char *u, const char *inv, const char *key)
{
	Obj *m = make("GKMatch");
	Item from;
	snprintf(from, sizeof from, "%s", get(find(inv), "inviter") ? get(find(inv), "inviter") : "");
	set(m, "playerIDs", jlist(&from, *from != 0, 0));
	call(key, "{\"match\":%s,\"error\":%s}", jq(me() ? m->uuid : ""), jq(needMe()));
}

void UP_GKMatchmaker_queryActivityWithCompletionHandler_(const char *u, const char *key)
{
	call(key, "{\"activity\":%d,\"error\":\"\"}", geti(find(u), "activity"));
}

/* Every request here is in player group 0. */
void UP_GKMatchmaker_queryPlayerGroupActivity_withCompletionHandler_(const char *u, unsigned group, const char *key)
{
	call(key, "{\"activity\":%d,\"error\":\"\"}", group == 0 ? geti(find(u), "activity") : 0);
}

void UP_GKMatchmaker_startBrowsingForNearbyPlayersWithReachableHandler_(const char *u, const char *key)
{
	Item it[64];
	int n = friends(it);
	set(find(u), "reachableHandler", key);
	for (int i = 0; i < n; i++) call(get(find(u), "reachableHandler"), "{\"playerID\":%s,\"reachable\":true}", jq(it[i]));
}

void UP_GKMatchmaker_stopBrowsingForNearbyPlayers(const char *u) { set(find(u), "reachableHandler", NULL); }

/* Matchmaking here ends within the call that asks for it: there is nothing left to finish or cancel. */
void UP_GKMatchmaker_finishMatchmakingForMatch_(const char *u, const char *m) { }
void UP_GKMatchmaker_cancel(const char *u) { }
void UP_GKMatchmaker_cancelInviteToPlayer_(const char *u, const char *id) { }

GETS(GKMatch, delegate)
SETS(GKMatch, delegate)
GETS(GKMatch, playerIDs)
GETI(GKMatch, expectedPlayerCount, unsigned)
HANDLER(GKMatchDelegate, match_didFailWithError_, "match:didFailWithError:")
HANDLER(GKMatchDelegate, match_didReceiveData_fromPlayer_, "match:didReceiveData:fromPlayer:")
HANDLER(GKMatchDelegate, match_player_didChangeState_, "match:player:didChangeState:")
HANDLER(GKMatchDelegate, match_shouldReinvitePlayer_, "match:shouldReinvitePlayer:")

/* Each named player sends the same bytes back; false if one is not in the match. */
int UP_GKMatch_sendData_toPlayers_withDataMode_error_(const char *u, const char *d, const char *ids, int mode, const char *e)
{
	Obj *m = find(u);
	Item it[64];
	int n = items(ids, it, 64);
	for (int i = 0; i < n; i++) if (!has(get(m, "playerIDs"), it[i])) return 0;
	for (int i = 0; i < n; i++)
		free(tell(m, "delegate", "match:didReceiveData:fromPlayer:", "{\"match\":%s,\"data\":%s,\"playerID\":%s}", jq(u), jq(U(copy(d))), jq(it[i])));
	return 1;
}

int UP_GKMatch_sendDataToAllPlayers_withDataMode_error_(const char *u, const char *d, int mode, const char *e)
{
	return UP_GKMatch_sendData_toPlayers_withDataMode_error_(u, d, get(find(u), "playerIDs"), mode, e);
}

void UP_GKMatch_chooseBestHostPlayerWithCompletionHandler_(const char *u, const char *key)
{
	Item it[64];
	int n = items(get(find(u), "playerIDs"), it, 64);
	const char *best = me();
	for (int i = 0; i < n; i++) if (!best || strcmp(it[i], best) < 0) best = it[i];
	call(key, "{\"playerID\":%s}", jq(best));
}

void UP_GKMatch_rematchWithCompletionHandler_(const char *u, const char *key)
{
	Obj *m = make("GKMatch");
	set(m, "playerIDs", get(find(u), "playerIDs"));
	call(key, "{\"match\":%s,\"error\":%s}", jq(me() ? m->uuid : ""), jq(needMe()));
}

void UP_GKMatch_disconnect(const char *u)
{
	Obj *m = find(u);
	Item it[64];
	int n = items(get(m, "playerIDs"), it, 64);
	set(m, "playerIDs", "[]");
	for (int i = 0; i < n; i++)
		free(tell(m, "delegate", "match:player:didChangeState:", "{\"match\":%s,\"playerID\":%s,\"state\":2}", jq(u), jq(it[i])));
}

/* One voice channel per name. */
char *UP_GKMatch_voiceChatWithName_(const char *u, const char *name)
{
	char *k = fmt("voiceChat:%s", name);
	if (!get(find(u), k)) set(find(u), k, make("GKVoiceChat")->uuid);
	return dup(get(find(u), k));
}

GETI(GKVoiceChat, active, int)
void UP_GKVoiceChat_start(const char *u) { seti(find(u), "active", 1); }
void UP_GKVoiceChat_stop(const char *u) { seti(find(u), "active", 0); }

static char *screen(const char *k, const char *v)
{
	Obj *vc = make("GKMatchmakerViewController");
	set(vc, k, v);
	return dup(vc->uuid);
}

char *UP_GKMatchmakerViewController_alloc_initWithMatchRequest_(const char *cls, const char *r) { return screen("matchRequest", r); }
char *UP_GKMatchmakerViewController_alloc_initWithInvite_(const char *cls, const char *inv) { return screen("invite", inv); }
GETS(GKMatchmakerViewController, defaultInvitationMessage)
SETS(GKMatchmakerViewController, defaultInvitationMessage)
GETI(GKMatchmakerViewController, hosted, int)
SETI(GKMatchmakerViewController, hosted, int)
GETS(GKMatchmakerViewController, matchmakerDelegate)
SETS(GKMatchmakerViewController, matchmakerDelegate)
GETS(GKMatchmakerViewController, matchRequest)
HANDLER(GKMatchmakerViewControllerDelegate, matchmakerViewController_didFailWithError_, "matchmakerViewController:didFailWithError:")
HANDLER(GKMatchmakerViewControllerDelegate, matchmakerViewController_didFindMatch_, "matchmakerViewController:didFindMatch:")
HANDLER(GKMatchmakerViewControllerDelegate, matchmakerViewController_didFindPlayers_, "matchmakerViewController:didFindPlayers:")
HANDLER(GKMatchmakerViewControllerDelegate, matchmakerViewController_didReceiveAcceptFromHostedPlayer_, "matchmakerViewController:didReceiveAcceptFromHostedPlayer:")
HANDLER(GKMatchmakerViewControllerDelegate, matchmakerViewControllerWasCancelled_, "matchmakerViewControllerWasCancelled:")

void UP_GKMatchmakerViewController_addPlayersToMatch_(const char *u, const char *m)
{
	Obj *r = find(get(find(u), "matchRequest"));
	addPlayers(find(m), r ? r : find(get(find(m), "request")));
}

/* The screen's list of hosted players: connected and ready ones. */
void UP_GKMatchmakerViewController_setHostedPlayer_connected_(const char *u, const char *id, int connected) { listEdit(find(u), "connected", id, connected); }
void UP_GKMatchmakerViewController_setHostedPlayerReady_(const char *u, const char *id) { listEdit(find(u), "ready", id, 1); }

/* ---- turn-based matches, kept on the server for every account ---- */

static Obj *participant(Obj *m, const char *id)
{
	Item it[64];
	int n = items(get(m, "participants"), it, 64);
	for (int i = 0; i < n; i++) if (same(get(find(it[i]), "playerID"), id)) return find(it[i]);
	return NULL;
}

static Obj *turnMatch(Item *ids, int n)
{
	Obj *m = make("GKTurnBasedMatch");
	Item parts[64];
	for (int i = 0; i < n; i++) {
		Obj *p = make("GKTurnBasedParticipant");
		set(p, "playerID", ids[i]);
		strcpy(parts[i], p->uuid);
	}
	set(m, "matchID", m->uuid);
	setd(m, "creationDate", now());
	seti(m, "status", 1);
	set(m, "participants", jlist(parts, n, 0));
	set(m, "currentParticipant", parts[0]);
	seti(m, "matchDataMaximumSize", 65536);
	return m;
}

/* The error a move answers: 6 with no player, 23 out of turn, 22 for a next participant not in the
   match (where checked), 20 for data over the maximum size; else "". */
static const char *moveError(Obj *m, int checkNext, const char *next, const char *d)
{
	if (!me()) return GKERR(6);
	if (!same(get(find(get(m, "currentParticipant")), "playerID"), me())) return GKERR(23);
	if (checkNext && !has(get(m, "participants"), next)) return GKERR(22);
	if (UP_NSData_get_length(d) > (unsigned)geti(m, "matchDataMaximumSize")) return GKERR(20);
	return "";
}

/* Makes a move that moveError allows: stores the data and, where given, the next participant. */
static void move(Obj *m, const char *e, const char *next, const char *d, const char *key)
{
	if (!*e) {
		set(m, "matchData", d);
		if (next) set(m, "currentParticipant", next);
	}
	call(key, "{\"error\":%s}", jq(e));
}

/* The error a participant's call answers: 6 with no player, 22 where the player is not in the match. */
static const char *memberError(Obj *m) { return !me() ? GKERR(6) : participant(m, me()) ? "" : GKERR(22); }

static const char *first(const char *list)
{
	static Item it[64];
	return items(list, it, 64) ? it[0] : "";
}

void UP_GKTurnBasedMatch_findMatchForRequest_withCompletionHandler_(const char *r, const char *key)
{
	Item ids[64];
	const char *e = requestError(find(r));
	int n = 0;
	if (!*e) {
		snprintf(ids[0], sizeof(Item), "%s", me());
		n = 1 + others(ids + 1, geti(find(r), "maxPlayers") - 1, NULL);
	}
	call(key, "{\"match\":%s,\"error\":%s}", jq(*e ? "" : turnMatch(ids, n)->uuid), jq(e));
}

void UP_GKTurnBasedMatch_loadMatchesWithCompletionHandler_(const char *key)
{
	Item it[64];
	int n = 0;
	for (int i = 0; i < nobj && n < 64; i++)
		if (is(objs[i], "GKTurnBasedMatch") && participant(objs[i], me()) && !geti(participant(objs[i], me()), "removed"))
			strcpy(it[n++], objs[i]->uuid);
	call(key, "{\"matches\":%s,\"error\":%s}", me() ? jlist(it, n, 1) : "null", jq(needMe()));
}

void UP_GKTurnBasedMatch_loadMatchWithID_withCompletionHandler_(const char *id, const char *key)
{
	Obj *m = NULL;
	for (int i = 0; i < nobj; i++) if (is(objs[i], "GKTurnBasedMatch") && same(get(objs[i], "matchID"), id)) m = objs[i];
	call(key, "{\"match\":%s,\"error\":%s}", jq(me() ? U(m) : ""), jq(!me() ? GKERR(6) : m ? "" : GKERR(17)));
}

GETI(GKTurnBasedMatch, creationDate, double)
GETS(GKTurnBasedMatch, currentParticipant)
GETS(GKTurnBasedMatch, matchData)
GETI(GKTurnBasedMatch, matchDataMaximumSize, unsigned)
GETS(GKTurnBasedMatch, matchID)
GETS(GKTurnBasedMatch, message)
SETS(GKTurnBasedMatch, message)
GETI(GKTurnBasedMatch, status, int)
GETS(GKTurnBasedParticipant, playerID)

char *UP_GKTurnBasedMatch_get_participants(const char *u)
{
	Item it[64];
	return dup(jlist(it, items(get(find(u), "participants"), it, 64), 1));
}

void UP_GKTurnBasedMatch_acceptInviteWithCompletionHandler_(const char *u, const char *key)
{
	const char *e = memberError(find(u));
	call(key, "{\"match\":%s,\"error\":%s}", jq(*e ? "" : u), jq(e));
}

void UP_GKTurnBasedMatch_declineInviteWithCompletionHandler_(const char *u, const char *key)
{
	const char *e = memberError(find(u));
	if (!*e) set(participant(find(u), me()), "removed", "1");
	call(key, "{\"error\":%s}", jq(e));
}

void UP_GKTurnBasedMatch_saveCurrentTurnWithMatchData_completionHandler_(const char *u, const char *d, const char *key)
{
	move(find(u), moveError(find(u), 0, NULL, d), NULL, d, key);
}

void UP_GKTurnBasedMatch_endTurnWithNextParticipant_matchData_completionHandler_(const char *u, const char *next, const char *d, const char *key)
{
	move(find(u), moveError(find(u), 1, next, d), next, d, key);
}

void UP_GKTurnBasedMatch_endTurnWithNextParticipants_turnTimeout_matchData_completionHandler_(const char *u, const char *nexts, double timeout, const char *d, const char *key)
{
	UP_GKTurnBasedMatch_endTurnWithNextParticipant_matchData_completionHandler_(u, first(nexts), d, key);
}

static void quit(const char *u, int outcome, const char *next, const char *d, const char *key)
{
	const char *e = moveError(find(u), 1, next, d);
	if (!*e) seti(participant(find(u), me()), "matchOutcome", outcome);
	move(find(u), e, next, d, key);
}

void UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipant_matchData_completionHandler_(const char *u, int outcome, const char *next, const char *d, const char *key)
{
	quit(u, outcome, next, d, key);
}

void UP_GKTurnBasedMatch_participantQuitInTurnWithOutcome_nextParticipants_turnTimeout_matchData_completionHandler_(const char *u, int outcome, const char *nexts, double timeout, const char *d, const char *key)
{
	quit(u, outcome, first(nexts), d, key);
}

void UP_GKTurnBasedMatch_participantQuitOutOfTurnWithOutcome_withCompletionHandler_(const char *u, int outcome, const char *key)
{
	const char *e = memberError(find(u));
	if (!*e) seti(participant(find(u), me()), "matchOutcome", outcome);
	call(key, "{\"error\":%s}", jq(e));
}

void UP_GKTurnBasedMatch_endMatchInTurnWithMatchData_completionHandler_(const char *u, const char *d, const char *key)
{
	const char *e = moveError(find(u), 0, NULL, d);
	if (!*e) seti(find(u), "status", 2);
	move(find(u), e, NULL, d, key);
}

/* The error an ended match's call answers: 6 with no player, 24 while it is not ended. */
static const char *endedError(Obj *m) { return !me() ? GKERR(6) : geti(m, "status") == 2 ? "" : GKERR(24); }

void UP_GKTurnBasedMatch_rematchWithCompletionHandler_(const char *u, const char *key)
{
	const char *e = endedError(find(u));
	Item ids[64], parts[64];
	int n = items(get(find(u), "participants"), parts, 64), k = 1;
	if (!*e) {
		snprintf(ids[0], sizeof(Item), "%s", me());
		for (int i = 0; i < n; i++) if (!same(get(find(parts[i]), "playerID"), me())) snprintf(ids[k++], sizeof(Item), "%s", get(find(parts[i]), "playerID"));
	}
	call(key, "{\"match\":%s,\"error\":%s}", jq(*e ? "" : turnMatch(ids, k)->uuid), jq(e));
}

void UP_GKTurnBasedMatch_removeWithCompletionHandler_(const char *u, const char *key)
{
	const char *e = endedError(find(u));
	if (!*e) set(participant(find(u), me()), "removed", "1");
	call(key, "{\"error\":%s}", jq(e));
}

void UP_GKTurnBasedMatch_loadMatchDataWithCompletionHandler_(const char *u, const char *key)
{
	call(key, "{\"matchData\":%s,\"error\":%s}", jq(me() ? U(find(get(find(u), "matchData"))) : ""), jq(needMe()));
}

/* ---- GKSession: the sessions of this process with one sessionID are each other's nearby peers ---- */

static Obj *peer(const char *peerID)
{
	for (int i = 0; i < nobj; i++) if (is(objs[i], "GKSession") && same(get(objs[i], "peerID"), peerID)) return objs[i];
	return NULL;
}

static void peerState(Obj *s, Obj *p, int state)
{
	free(tell(s, "delegate", "session:peer:didChangeState:", "{\"session\":%s,\"peerID\":%s,\"state\":%d}", jq(s->uuid), jq(get(p, "peerID")), state));
}

char *UP_GKSession_alloc_initWithSessionID_displayName_sessionMode_(const char *cls, const char *sessionID, const char *name, int mode)
{
	Obj *s = make("GKSession");
	set(s, "sessionID", sessionID);
	set(s, "displayName", name);
	seti(s, "sessionMode", mode);
	set(s, "peerID", fmt("%d", 1000 + nobj));
	setd(s, "disconnectTimeout", 20);
	return dup(s->uuid);
}

GETI(GKSession, available, int)
GETS(GKSession, delegate)
SETS(GKSession, delegate)
GETI(GKSession, disconnectTimeout, double)
SETI(GKSession, disconnectTimeout, double)
GETS(GKSession, displayName)
GETS(GKSession, peerID)
GETS(GKSession, sessionID)
GETI(GKSession, sessionMode, int)
HANDLER(GKSessionDelegate, session_connectionWithPeerFailed_withError_, "session:connectionWithPeerFailed:withError:")
HANDLER(GKSessionDelegate, session_didFailWithError_, "session:didFailWithError:")
HANDLER(GKSessionDelegate, session_didReceiveConnectionRequestFromPeer_, "session:didReceiveConnectionRequestFromPeer:")
HANDLER(GKSessionDelegate, session_peer_didChangeState_, "session:peer:didChangeState:")
HANDLER(GKSessionDataDelegate, receiveData_fromPeer_inSession_context_, "receiveData:fromPeer:inSession:context:")

/* Becoming available, each available session of the same ID sees the other; leaving, the others see it go. */
void UP_GKSession_set_available(const char *u, int value)
{
	Obj *s = find(u);
	seti(s, "available", value);
	for (int i = 0; i < nobj; i++) {
		Obj *p = objs[i];
		if (p == s || !is(p, "GKSession") || !geti(p, "available") || !same(get(p, "sessionID"), get(s, "sessionID"))) continue;
		if (value) peerState(s, p, 0);
		peerState(p, s, value ? 0 : 1);
	}
}

char *UP_GKSession_peersWithConnectionState_(const char *u, int state)
{
	Obj *s = find(u);
	Item it[64];
	int n = 0;
	for (int i = 0; i < nobj && n < 64; i++) {
		Obj *p = objs[i];
		int connected = has(get(s, "connected"), get(p, "peerID"));
		if (p != s && is(p, "GKSession") && same(get(p, "sessionID"), get(s, "sessionID"))
			&& (state == 2 ? connected : state == 0 && geti(p, "available") && !connected))
			strcpy(it[n++], get(p, "peerID"));
	}
	return dup(jlist(it, n, 0));
}

char *UP_GKSession_displayNameForPeer_(const char *u, const char *peerID) { return dup(get(peer(peerID), "displayName")); }

void UP_GKSession_connectToPeer_withTimeout_(const char *u, const char *peerID, double timeout)
{
	Obj *s = find(u), *p = peer(peerID);
	if (!p) return;
	listEdit(p, "requests", get(s, "peerID"), 1);
	free(tell(p, "delegate", "session:didReceiveConnectionRequestFromPeer:", "{\"session\":%s,\"peerID\":%s}", jq(p->uuid), jq(get(s, "peerID"))));
}

void UP_GKSession_cancelConnectToPeer_(const char *u, const char *peerID) { listEdit(peer(peerID), "requests", get(find(u), "peerID"), 0); }

int UP_GKSession_acceptConnectionFromPeer_error_(const char *u, const char *peerID, const char *e)
{
	Obj *s = find(u), *p = peer(peerID);
	if (!has(get(s, "requests"), peerID)) return 0;
	listEdit(s, "requests", peerID, 0);
	listEdit(s, "connected", peerID, 1);
	listEdit(p, "connected", get(s, "peerID"), 1);
	peerState(s, p, 2);
	peerState(p, s, 2);
	return 1;
}

void UP_GKSession_denyConnectionFromPeer_(const char *u, const char *peerID)
{
	Obj *s = find(u), *p = peer(peerID);
	if (!has(get(s, "requests"), peerID)) return;
	listEdit(s, "requests", peerID, 0);
	free(tell(p, "delegate", "session:connectionWithPeerFailed:withError:", "{\"session\":%s,\"peerID\":%s,\"error\":%s}",
		jq(p->uuid), jq(get(s, "peerID")), jq(err("com.apple.gamekit.GKSessionErrorDomain", 30502))));
}

void UP_GKSession_setDataReceiveHandler_withContext_(const char *u, const char *handler, const char *context)
{
	set(find(u), "dataHandler", handler);
	set(find(u), "context", context);
}

/* Reaches each connected peer's data receive handler, with that peer's own context. */
int UP_GKSession_sendData_toPeers_withDataMode_error_(const char *u, const char *d, const char *peers, int mode, const char *e)
{
	Obj *s = find(u);
	Item it[64];
	int n = items(peers, it, 64);
	for (int i = 0; i < n; i++) if (!has(get(s, "connected"), it[i])) return 0;
	for (int i = 0; i < n; i++)
		free(tell(peer(it[i]), "dataHandler", "receiveData:fromPeer:inSession:context:", "{\"data\":%s,\"peer\":%s,\"session\":%s,\"context\":%s}",
			jq(U(copy(d))), jq(get(s, "peerID")), jq(peer(it[i])->uuid), jq(get(peer(it[i]), "context"))));
	return 1;
}

int UP_GKSession_sendDataToAllPeers_withDataMode_error_(const char *u, const char *d, int mode, const char *e)
{
	return UP_GKSession_sendData_toPeers_withDataMode_error_(u, d, get(find(u), "connected"), mode, e);
}

static void disconnect(Obj *s)
{
	Item it[64];
	int n = items(get(s, "connected"), it, 64);
	set(s, "connected", NULL);
	for (int i = 0; i < n; i++) {
		listEdit(peer(it[i]), "connected", get(s, "peerID"), 0);
		peerState(s, peer(it[i]), 3);
		peerState(peer(it[i]), s, 3);
	}
}

void UP_GKSession_disconnectFromAllPeers(const char *u) { disconnect(find(u)); }
void UP_GKSession_disconnectPeerFromAllPeers_(const char *u, const char *peerID) { disconnect(peer(peerID)); }

/* ---- voice chat: the client carries the service's data; there is no microphone ---- */

char *UP_GKVoiceChatService_defaultVoiceChatService(void)
{
	Obj *v = single("GKVoiceChatService");
	if (!get(v, "remoteParticipantVolume")) setd(v, "remoteParticipantVolume", 1);
	return dup(v->uuid);
}

int UP_GKVoiceChatService_isVoIPAllowed(void) { return 1; }
GETS(GKVoiceChatService, client)
SETS(GKVoiceChatService, client)
GETI(GKVoiceChatService, inputMeteringEnabled, int)
SETI(GKVoiceChatService, inputMeteringEnabled, int)
GETI(GKVoiceChatService, outputMeteringEnabled, int)
SETI(GKVoiceChatService, outputMeteringEnabled, int)
GETI(GKVoiceChatService, microphoneMuted, int)
SETI(GKVoiceChatService, microphoneMuted, int)
GETI(GKVoiceChatService, remoteParticipantVolume, float)
SETI(GKVoiceChatService, remoteParticipantVolume, float)
GETI(GKVoiceChatService, inputMeterLevel, float)
GETI(GKVoiceChatService, outputMeterLevel, float)
HANDLER(GKVoiceChatClient, participantID, "participantID")
HANDLER(GKVoiceChatClient, voiceChatService_didNotStartWithParticipantID_error_, "voiceChatService:didNotStartWithParticipantID:error:")
HANDLER(GKVoiceChatClient, voiceChatService_didReceiveInvitationFromParticipantID_callID_, "voiceChatService:didReceiveInvitationFromParticipantID:callID:")
HANDLER(GKVoiceChatClient, voiceChatService_didStartWithParticipantID_, "voiceChatService:didStartWithParticipantID:")
HANDLER(GKVoiceChatClient, voiceChatService_didStopWithParticipantID_error_, "voiceChatService:didStopWithParticipantID:error:")
HANDLER(GKVoiceChatClient, voiceChatService_sendData_toParticipantID_, "voiceChatService:sendData:toParticipantID:")
HANDLER(GKVoiceChatClient, voiceChatService_sendRealTimeData_toParticipantID_, "voiceChatService:sendRealTimeData:toParticipantID:")

static void started(Obj *v, const char *id)
{
	listEdit(v, "chats", id, 1);
	free(tell(v, "client", "voiceChatService:didStartWithParticipantID:", "{\"voiceChatService\":%s,\"participantID\":%s}", jq(v->uuid), jq(id)));
}

/* Hands the client an invitation from its own participant ID to send; the other side accepts. */
int UP_GKVoiceChatService_startVoiceChatWithParticipantID_error_(const char *u, const char *id, const char *e)
{
	Obj *v = find(u);
	char *self;
	Item from = "";
	if (!find(get(v, "client"))) return 0;
	if (!id || !*id) {
		free(tell(v, "client", "voiceChatService:didNotStartWithParticipantID:error:", "{\"voiceChatService\":%s,\"participantID\":\"\",\"error\":%s}",
			jq(u), jq(err("GKVoiceChatServiceErrorDomain", 32016))));
		return 0;
	}
	self = tell(v, "client", "participantID", "{}");
	if (self && *self == '"') jstr(self + 1, from, sizeof from);
	free(self);
	free(tell(v, "client", "voiceChatService:sendData:toParticipantID:", "{\"voiceChatService\":%s,\"data\":%s,\"participantID\":%s}",
		jq(u), jq(data(from, strlen(from))->uuid), jq(id)));
	started(v, id);
	return 1;
}

/* Data from a participant not in a chat is that participant's invitation. */
void UP_GKVoiceChatService_receivedData_fromParticipantID_(const char *u, const char *d, const char *id)
{
	Obj *v = find(u);
	int callID = geti(v, "lastCallID") + 1;
	if (has(get(v, "chats"), id)) return;
	seti(v, "lastCallID", callID);
	set(v, fmt("call:%d", callID), id);
	free(tell(v, "client", "voiceChatService:didReceiveInvitationFromParticipantID:callID:", "{\"voiceChatService\":%s,\"participantID\":%s,\"callID\":%d}",
		jq(u), jq(id), callID));
}

int UP_GKVoiceChatService_acceptCallID_error_(const char *u, int callID, const char *e)
{
	Obj *v = find(u);
	Item id;
	if (!get(v, fmt("call:%d", callID))) return 0;
	snprintf(id, sizeof id, "%s", get(v, fmt("call:%d", callID)));
	set(v, fmt("call:%d", callID), NULL);
	started(v, id);
	return 1;
}

void UP_GKVoiceChatService_denyCallID_(const char *u, int callID) { set(find(u), fmt("call:%d", callID), NULL); }

/* With no speaker, received audio goes nowhere. */
void UP_GKVoiceChatService_receivedRealTimeData_fromParticipantID_(const char *u, const char *d, const char *id) { }

void UP_GKVoiceChatService_stopVoiceChatWithParticipantID_(const char *u, const char *id)
{
	Obj *v = find(u);
	if (!has(get(v, "chats"), id)) return;
	listEdit(v, "chats", id, 0);
	free(tell(v, "client", "voiceChatService:didStopWithParticipantID:error:", "{\"voiceChatService\":%s,\"participantID\":%s,\"error\":\"\"}", jq(u), jq(id)));
}
