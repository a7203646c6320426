// Stands in for Vuforia's start-up API called by src/Vuforia/VuforiaRuntimeInitialization.cs:
// VuforiaUnity, VuforiaRuntime, IUnityPlayer and the per-platform players, VuforiaRuntimeUtilities.
// No native SDK exists here; each start-up step that would reach the SDK prints one line.
using System;
using UnityEngine;

namespace Vuforia
{
	/// <summary>The platform bridge Vuforia starts on.</summary>
	public interface IUnityPlayer
	{
	}

	public class NullUnityPlayer : IUnityPlayer { }
	public class AndroidUnityPlayer : IUnityPlayer { }
	public class IOSUnityPlayer : IUnityPlayer { }
	public class PlayModeUnityPlayer : IUnityPlayer { }
	public class WSAUnityPlayer : IUnityPlayer { }

	public static class VuforiaUnity
	{
		/// <summary>The stand-in has no native initialisation parameters, so there is nothing to set.</summary>
		public static void SetStandardInitializationParameters()
		{
		}
	}

	public class VuforiaRuntime
	{
		private static VuforiaRuntime s_instance = new VuforiaRuntime();

		private IUnityPlayer m_player;

		public static VuforiaRuntime Instance
		{
			get { return s_instance; }
		}

		/// <summary>Records the platform player; prints `vuforia: platform NAME`.</summary>
		public void InitPlatform(IUnityPlayer unityPlayer)
		{
			m_player = unityPlayer;
			StandIn.Engine.Print("vuforia: platform " + (unityPlayer == null ? "none" : unityPlayer.GetType().Name));
		}

		/// <summary>Starts Vuforia; prints `vuforia: init`.</summary>
		public void InitVuforia()
		{
			StandIn.Engine.Print("vuforia: init" + (m_player == null ? "" : " on " + m_player.GetType().Name));
		}
	}

	public static class VuforiaRuntimeUtilities
	{
		/// <summary>True when running inside the Unity editor's play mode.</summary>
		public static bool IsPlayMode()
		{
			return Application.isEditor;
		}

		/// <summary>True on a Windows Store (WSA) player.</summary>
		public static bool IsWSARuntime()
		{
			return Application.platform.ToString().StartsWith("WSA", StringComparison.Ordinal);
		}
	}
}
