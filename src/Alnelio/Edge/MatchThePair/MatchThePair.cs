/*
 * Gives the mini-game scene a global access point and plays sound effects for UI events. Awake
 * stores this object in the static Instance field and detaches the event system, camera and canvas
 * to the scene root. The three UI_ methods each pass one sound to the shared SoundManager, and do
 * nothing when no SoundManager exists.
 */
using UnityEngine;

namespace Alnelio.Edge.MatchThePair
{
    public class MatchThePair : MonoBehaviour
    {
        public GameObject EventSystem_GO;
        public GameObject Camera_GO;
        public GameObject Canvas_GO;
        public static MatchThePair Instance;

        private void Awake()
        {
            // The last instance to run Awake replaces any earlier one.
            Instance = this;
            // Setting parent to null moves each object to the scene root and keeps its world
            // position.
            EventSystem_GO.transform.parent = null;
            Camera_GO.transform.parent = null;
            Canvas_GO.transform.parent = null;
        }

        public void UI_PlayWinSound()
        {
            // The null check lets these handlers run in scenes without a SoundManager.
            if (Manager<SoundManager>.Instance != null)
            {
                Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Win);
            }
        }

        public void UI_PlayLooseSound()
        {
            if (Manager<SoundManager>.Instance != null)
            {
                Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Wrong);
            }
        }

        public void UI_PlayButtonSound()
        {
            if (Manager<SoundManager>.Instance != null)
            {
                Manager<SoundManager>.Instance.ButtonSound();
            }
        }
    }
}
