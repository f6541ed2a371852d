using System;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.UIKit
{

/// <summary>
/// Wraps a native view controller, such as the Game Center sign-in screen.
/// </summary>
public class UIViewController : NSObject
{
	#region Constructors
	public UIViewController(_IosBaseClass._NewHelper helper) : base(helper) { }
	public UIViewController(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("UIViewController", uuid); }
	#endregion
}

}
