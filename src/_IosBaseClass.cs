using System;
using System.Runtime.InteropServices;

namespace TELREVIK.iOS.Native.Internals
{

/// <summary>
/// Base of every wrapper: holds the uuid that names the native object in each native call.
/// </summary>
public class _IosBaseClass
{
	#region Helper
	/// <summary>
	/// Marks the constructors that allocate nothing; the subclass then binds a uuid itself.
	/// </summary>
	public class _NewHelper { }
	public static readonly _NewHelper _newHelper = new _NewHelper();
	#endregion

	#region Constructors
	public _IosBaseClass(_NewHelper helper) { }
	#endregion

	#region Internal
	protected string _uuid;
	internal string _className;

	public string Uuid { get { return _uuid; } }

	[DllImport ("__Internal", EntryPoint="UP_NSObject_alloc_init")]
	protected extern static string UP_NSObject_alloc_init(string className);

	/// <summary>
	/// Binds this wrapper to the native object and makes it the one _ObjectCache gives back for it.
	/// </summary>
	protected void _Init(string className, string uuid)
	{
		_className = className;
		_uuid = uuid;
		_ObjectCache._objects[uuid] = this;
	}
	#endregion
}

}
