/*
 * Exposes a native error's domain and numeric code. Each is read by its own native call on every
 * property access, with nothing kept on the managed side, and instances only bind an existing uuid
 * rather than allocate one.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.Foundation
{

/// <summary>
/// Wraps a native error: its domain and code.
/// </summary>
public class NSError : NSObject
{
	#region Constructors
	public NSError(_IosBaseClass._NewHelper helper) : base(helper) { }
	public NSError(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("NSError", uuid); }
	#endregion

	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_NSError_get_domain")]
	protected extern static string UP_NSError_get_domain(string objUuid);
	public virtual string domain
	{
		get { return UP_NSError_get_domain(Uuid); }
	}

	[DllImport ("__Internal", EntryPoint="UP_NSError_get_code")]
	protected extern static int UP_NSError_get_code(string objUuid);
	public virtual int code
	{
		get { return UP_NSError_get_code(Uuid); }
	}
	#endregion
}

}
