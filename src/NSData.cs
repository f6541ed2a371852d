/*
 * Wraps a native byte buffer that is reached only through its uuid string. The bytes constructor
 * copies a managed array into a new native object, and GetBytes reads the length first and then
 * has native code fill a managed array of that size.
 */
using System;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.Foundation
{

/// <summary>
/// Wraps a native byte buffer: made from bytes, read back as bytes.
/// </summary>
public class NSData : NSObject
{
	#region Constructors
	public NSData(_IosBaseClass._NewHelper helper) : base(helper) { }
	public NSData(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("NSData", uuid); }

	[DllImport ("__Internal", EntryPoint="UP_NSData_alloc_initWithBytes_length_")]
	protected extern static string UP_NSData_alloc_initWithBytes_length_(string className, byte[] bytes, uint length);
	public NSData(byte[] bytes) : base(_IosBaseClass._newHelper)
	{
		// The length sent is the array's element count, so a 3-byte array sends 3. An empty uuid
		// reply leaves the wrapper unbound and keeps it out of the object cache.
		string uuid = UP_NSData_alloc_initWithBytes_length_("NSData", bytes, (uint)bytes.Length);
		if (uuid != null && uuid.Length > 0) _Init("NSData", uuid);
		else _uuid = null;
	}
	#endregion

	#region Properties
	[DllImport ("__Internal", EntryPoint="UP_NSData_get_length")]
	protected extern static uint UP_NSData_get_length(string objUuid);
	public virtual uint length
	{
		get { return UP_NSData_get_length(Uuid); }
	}
	#endregion

	#region Methods
	[DllImport ("__Internal", EntryPoint="UP_NSData_getBytes_length_")]
	protected extern static void UP_NSData_getBytes_length_(string objUuid, byte[] buffer, uint length);
	public virtual byte[] GetBytes()
	{
		// Two native calls are made: length sizes the buffer, then the copy fills it. A zero
		// length gives an empty array.
		byte[] buffer = new byte[length];
		UP_NSData_getBytes_length_(Uuid, buffer, (uint)buffer.Length);
		return buffer;
	}
	#endregion
}

}
