using System;
using System.Runtime.InteropServices;

namespace TELREVIK.iOS.Native.Internals
{

/// <summary>
/// Base of the delegates and clients a game implements: allocates a native object of the given
/// class, then lets the subclass register a handler for each method it implements.
/// </summary>
public class _IosBaseDelegate : _IosBaseClass
{
	#region Constructors
	protected _IosBaseDelegate(_NewHelper helper, string className) : base(helper)
	{
		string uuid = UP_NSObject_alloc_init(className);
		if (uuid != null && uuid.Length > 0)
		{
			_Init(className, uuid);
			_InitImplementedMethods();
		}
		else _uuid = null;
	}
	#endregion

	#region Internal
	[DllImport ("__Internal", EntryPoint="UP_ProtocolBase_add_optionals")]
	protected extern static void UP_ProtocolBase_add_optionals(string objUuid, string optionals);

	protected virtual void _InitImplementedMethods() { }
	#endregion
}

}
