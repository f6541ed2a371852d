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
	free(o->p[i].v);
	o->p[i].v = (v && *v) ? strdup(v) : NULL;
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
	q = b = malloc(strlen(s) * 2 + 3);
	*q++ = '"';
	for (; *s; s++) {
		if (*s == '"' || *s == '\\') *q++ = '\\';
		*q++ = *s;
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

void GKStub_signIn(const char *id, const char *alias)
{
	Obj *p = player(id);
	if (!p) GKStub_addPlayer(id, alias, 0);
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
	int n = 0;
	if (me()) {
		for (int i = 0; i < nobj && n < 64; i++)
			if (is(objs[i], "GKPlayer") && geti(objs[i], "friend") && !same(get(objs[i], "playerID"), me()))
				strcpy(it[n++], get(objs[i], "playerID"));
		set(local(), "friends", jlist(it, n, 0));
	}
	call(key, "{\"friends\":%s,\"error\":%s}", me() ? jlist(it, n, 0) : "null", jq(needMe()));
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
