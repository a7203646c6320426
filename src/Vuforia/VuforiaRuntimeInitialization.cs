/*
 * Starts Vuforia automatically through Unity's load hooks: before the first scene loads it sets
 * standard parameters and initializes the platform with a player object picked for the running
 * platform, and after that scene loads it starts Vuforia unless the configuration asks for delayed
 * initialization.
 */
using UnityEngine;

namespace Vuforia
{
    static class VuforiaRuntimeInitialization
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void InitPlatform()
        {
            VuforiaUnity.SetStandardInitializationParameters();
            VuforiaRuntime.Instance.InitPlatform(CreateUnityPlayer());
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void InitVuforia()
        {
            if (!VuforiaAbstractConfiguration.Instance.Vuforia.DelayedInitialization)
            {
                VuforiaRuntime.Instance.InitVuforia();
            }
        }

        /// <summary>
        /// The checks run in order, so Android and iOS take precedence over the play-mode and WSA
        /// tests; when none match, the NullUnityPlayer is returned.
        /// </summary>
        static IUnityPlayer CreateUnityPlayer()
        {
           IUnityPlayer unityPlayer = new NullUnityPlayer();
           if (Application.platform == RuntimePlatform.Android)
           {
               unityPlayer = new AndroidUnityPlayer();
           }
           else if (Application.platform == RuntimePlatform.IPhonePlayer)
           {
               unityPlayer = new IOSUnityPlayer();
           }
           else if (VuforiaRuntimeUtilities.IsPlayMode())
           {
               unityPlayer = new PlayModeUnityPlayer();
           }
           else if (VuforiaRuntimeUtilities.IsWSARuntime())
           {
               unityPlayer = new WSAUnityPlayer();
           }
           return unityPlayer;
        }
    }
}
