/*
 * Starts a "dots" animator trigger each time the object is enabled. UI_OnSingleSpringAction spawns
 * a balloon under balloonParent and sets it up to fly 500 units up at speed 100 without looping,
 * and to remove itself when done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

namespace com.alnelio.edge
{
    public class CreateAndFlyBalloon : MonoBehaviour
    {
        public RectTransform balloonParent;
        public GameObject balloonPrefab;
        private Animator m_dotsAnimator;
        private const string STRING_DOTS_TRIGGER_NAME = "dots";

        private void Awake()
        {
            // The Animator on this same object is needed by OnEnable.
            m_dotsAnimator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            m_dotsAnimator.SetTrigger(STRING_DOTS_TRIGGER_NAME);
        }

        public void UI_OnSingleSpringAction()
        {
            var balloonGO = Instantiate(balloonPrefab, balloonParent.transform);
            SoloPingPonger pingPonger = balloonGO.AddComponent<SoloPingPonger>();
            pingPonger.loopType = iTween.LoopType.none;
            pingPonger.selfDestroyOnComplete = true;
            // The destination is taken from the parent's position at spawn time, so moving the
            // parent later does not change it.
            pingPonger.destinationPosition = new Vector3(balloonParent.position.x, balloonParent.position.y + 500, balloonParent.position.z);
            pingPonger.speed = 100;
        }
    }
}
