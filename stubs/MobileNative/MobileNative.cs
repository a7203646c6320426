// Stands in for the MobileNative plugin (the phone's share sheet): sharing prints one line
// `share: <message>` and changes nothing else.
using System;
using UnityEngine;

public static class MobileNative
{
	/// <summary>Opens the OS share sheet with the image and message.</summary>
	public static void ShareImage(Texture2D image, string message)
	{
		StandIn.Engine.Print("share: " + message);
	}
}
