/*
 * Acts as the root wrapper, binding a uuid under the class name NSObject when built from one. It
 * also declares the native check of whether instances of a named class respond to a selector.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.Foundation
{

/// <summary>
/// Wraps any native object; the base of every wrapped class.
/// </summary>
public class NSObject : _IosBaseClass
{
	#region Constructors
	public NSObject(_IosBaseClass._NewHelper helper) : base(helper) { }
	public NSObject(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("NSObject", uuid); }
	#endregion

	#region Internal
	[DllImport ("__Internal", EntryPoint="UP_NSObject_instancesRespondToSelector")]
	protected extern static bool UP_NSObject_instancesRespondToSelector(string className, string selectorName);
	#endregion
}

}
