using System;

namespace TELREVIK.iOS.Native.Foundation
{

/// <summary>
/// Carries the name of the notification that was posted; the sender is its object.
/// </summary>
public class NSNotificationEventArgs : EventArgs
{
	public readonly string name;
	public NSNotificationEventArgs(string name) { this.name = name; }
}

}
