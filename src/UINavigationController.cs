using System;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.UIKit
{

/// <summary>
/// Wraps a native navigation controller, the base of GameKit's screens.
/// </summary>
public class UINavigationController : UIViewController
{
	#region Constructors
	public UINavigationController(_IosBaseClass._NewHelper helper) : base(helper) { }
	public UINavigationController(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("UINavigationController", uuid); }
	#endregion
}

}
