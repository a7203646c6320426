// Stands in for Vuforia's VuforiaBehaviour (the AR camera component). Its Start starts the AR session
// (VuforiaARController's started callbacks); app pause/resume is passed on to the pause callbacks.
using UnityEngine;

namespace Vuforia
{
	public class VuforiaBehaviour : MonoBehaviour
	{
		public static VuforiaBehaviour Instance;

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			VuforiaARController.Instance.NotifyStarted();
		}

		void OnApplicationPause(bool paused)
		{
			VuforiaARController.Instance.NotifyPaused(paused);
		}

		void OnDestroy()
		{
			if (ReferenceEquals(Instance, this))
			{
				Instance = null;
				VuforiaARController.Instance.NotifyStopped();
			}
		}
	}
}
