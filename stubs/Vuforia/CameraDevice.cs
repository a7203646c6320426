// Stands in for Vuforia's CameraDevice (the phone camera: torch and focus). Each device action prints
// one line and changes nothing else.
using System;

namespace Vuforia
{
	public class CameraDevice
	{
		public enum FocusMode
		{
			FOCUS_MODE_NORMAL,
			FOCUS_MODE_TRIGGERAUTO,
			FOCUS_MODE_CONTINUOUSAUTO,
			FOCUS_MODE_INFINITY,
			FOCUS_MODE_MACRO
		}

		private static readonly CameraDevice s_instance = new CameraDevice();

		public static CameraDevice Instance
		{
			get { return s_instance; }
		}

		/// <summary>Turns the torch on or off; prints `torch: on|off`.</summary>
		public bool SetFlashTorchMode(bool on)
		{
			StandIn.Engine.Print("torch: " + (on ? "on" : "off"));
			return true;
		}

		/// <summary>Sets the camera focus mode; prints `focus: MODE`.</summary>
		public bool SetFocusMode(FocusMode mode)
		{
			StandIn.Engine.Print("focus: " + mode);
			return true;
		}
	}
}
