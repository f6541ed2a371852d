using System;
using System.Collections.Generic;
using System.Reflection;

namespace TELREVIK.iOS.Native.Internals
{

/// <summary>
/// Gives back one wrapper per native uuid, and maps native class names to wrapper types.
/// </summary>
public static class _ObjectCache
{
	#region Internal
	internal static readonly Dictionary<string, _IosBaseClass> _objects = new Dictionary<string, _IosBaseClass>();
	internal static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

	public static void _Register(string className, Type type)
	{
		_types[className] = type;
	}

	/// <summary>
	/// Nil gives null; a uuid seen before gives its wrapper; else a new wrapper of the given type,
	/// made through its (_NewHelper, string uuid) constructor.
	/// </summary>
	public static object _Create(Type type, string uuid)
	{
		if (uuid == null || uuid.Length == 0) return null;
		_IosBaseClass obj;
		if (_objects.TryGetValue(uuid, out obj)) return obj;
		return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { _IosBaseClass._newHelper, uuid }, null);
	}
	#endregion
}

}
