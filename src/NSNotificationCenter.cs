/*
 * Bridges the native notification center to C# event handlers. AddObserver stores the handler in
 * the callback cache, passes its key to native code and records the native observer it gets back.
 * RemoveObserver finds that record by name, object and handler and asks native code to drop it.
 * When a notification arrives, the static dispatcher turns the argument dictionary into a sender
 * wrapper and event args and calls the handler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.Foundation
{

/// <summary>
/// Wraps the native notification center; each handler is one native observer block.
/// </summary>
public class NSNotificationCenter : NSObject
{
	#region Constructors
	public NSNotificationCenter(_IosBaseClass._NewHelper helper) : base(helper) { }
	public NSNotificationCenter(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("NSNotificationCenter", uuid); }
	#endregion

	#region Static Methods
	[DllImport ("__Internal", EntryPoint="UP_NSNotificationCenter_defaultCenter")]
	protected extern static string UP_NSNotificationCenter_defaultCenter();
	public static NSNotificationCenter DefaultCenter()
	{
		// The object cache returns the wrapper already bound to that uuid, so repeated calls give
		// the same instance.
		return _ObjectCache._Create(typeof(NSNotificationCenter), UP_NSNotificationCenter_defaultCenter()) as NSNotificationCenter;
	}
	#endregion

	#region Methods
	/// <summary>
	/// The native observer returned for each (name, object, handler), so it can be removed.
	/// </summary>
	class _Observer
	{
		public string name;
		public object obj;
		public EventHandler<NSNotificationEventArgs> handler;
		public string uuid;
	}
	readonly List<_Observer> _observers = new List<_Observer>();

	[DllImport ("__Internal", EntryPoint="UP_NSNotificationCenter_addObserverForName_object_usingBlock_")]
	protected extern static string UP_NSNotificationCenter_addObserverForName_object_usingBlock_(string objUuid, string name, string obj, string block);
	/// <summary>
	/// A null name or object observes every name or object.
	/// </summary>
	public virtual void AddObserver(string name, _IosBaseClass obj, EventHandler<NSNotificationEventArgs> handler)
	{
		// Registering the center as the entry's owner keeps it referenced from the callback cache
		// alongside the handler.
		string uuid = UP_NSNotificationCenter_addObserverForName_object_usingBlock_(Uuid, name, obj==null?"":obj.Uuid, _CallbackCache._Add(_addObserverForName_object_usingBlock__block_callback, handler, this));
		_observers.Add(new _Observer { name = name, obj = obj, handler = handler, uuid = uuid });
	}
	private static object _addObserverForName_object_usingBlock__block_callback(Delegate _callbackGeneric, Dictionary<string, object> args)
	{
		EventHandler<NSNotificationEventArgs> callback = _callbackGeneric as EventHandler<NSNotificationEventArgs>;
		// The object uuid arrives as a string. A missing or empty one gives a null sender, and a
		// known uuid gives the wrapper already bound to it.
		NSObject obj = _ObjectCache._Create(typeof(NSObject), args["object"] as string) as NSObject;
		callback(obj, new NSNotificationEventArgs(args["name"] as string));
		return null;
	}

	[DllImport ("__Internal", EntryPoint="UP_NSNotificationCenter_removeObserver_")]
	protected extern static void UP_NSNotificationCenter_removeObserver_(string objUuid, string observer);
	public virtual void RemoveObserver(string name, _IosBaseClass obj, EventHandler<NSNotificationEventArgs> handler)
	{
		// The object is matched by reference and the handler by delegate equality. Only the first
		// match is removed, so a handler added twice needs two removals, and an unknown triple
		// does nothing.
		_Observer observer = _observers.Find(o => o.name == name && o.obj == obj && o.handler == handler);
		if (observer == null) return;
		_observers.Remove(observer);
		UP_NSNotificationCenter_removeObserver_(Uuid, observer.uuid);
	}
	#endregion
}

}
