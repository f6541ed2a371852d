using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace TELREVIK.iOS.Native.Internals
{

/// <summary>
/// Holds the handlers that native code calls back by key, through the one callback that is handed
/// to native code once per process.
/// </summary>
public static class _CallbackCache
{
	#region Internal
	public delegate object _Dispatcher(Delegate callback, Dictionary<string, object> args);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	delegate string _NativeCallback(string key, string args);

	class _Entry
	{
		public _Dispatcher dispatcher;
		public Delegate callback;
		public object owner;
	}

	static readonly Dictionary<string, _Entry> _entries = new Dictionary<string, _Entry>();
	static readonly _NativeCallback _callback = _Call;
	static int _lastKey;

	[DllImport ("__Internal", EntryPoint="UP_CallbackCache_set_callback")]
	extern static void UP_CallbackCache_set_callback(_NativeCallback callback);

	static _CallbackCache() { UP_CallbackCache_set_callback(_callback); }

	public static string _Add(_Dispatcher dispatcher, Delegate callback)
	{
		return _Add(dispatcher, callback, null);
	}

	/// <summary>
	/// Keeps the handler, and the owner that must live as long as it, under a new key.
	/// </summary>
	public static string _Add(_Dispatcher dispatcher, Delegate callback, object owner)
	{
		string key = "cb" + (++_lastKey);
		_entries[key] = new _Entry { dispatcher = dispatcher, callback = callback, owner = owner };
		return key;
	}

	/// <summary>
	/// Called by native code with a key and a JSON object of the arguments; returns the
	/// dispatcher's result. A game's exception stops here and is written to standard error.
	/// </summary>
	static string _Call(string key, string args)
	{
		try
		{
			_Entry entry = _entries[key];
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach (JProperty property in JObject.Parse(args).Properties()) dict[property.Name] = _Serializer._FromToken(property.Value);
			return entry.dispatcher(entry.callback, dict) as string;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			return null;
		}
	}
	#endregion
}

}
