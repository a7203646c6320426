/*
 * Flies the aeroplane model to a tapped point in an arc: a climb to a midpoint peak, then a linear
 * descent to the tapped spot at the model's starting height. Taps arrive through the ActionRun
 * event while the component is enabled. When the scanned target is visible, the tap ray comes from
 * the main camera. Otherwise it comes from the scan manager's secondary camera and must land on
 * the movement plane. mFlying blocks new taps from launch until the descent coroutine begins, and
 * disabling the component resets the model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using GUIAnimator;
using DG.Tweening;
using Alnelio.ColouringBook.Common;
using Alnelio.ColouringBook.SceneController;
using com.alnelio.edge;
using Firebase;
using Firebase.Analytics;

namespace Alnelio.ColouringBook.Action
{
    public class AeroplaneAction : ATransportAction
    {
        const string mIdleAnimationPath = "Base Layer.Idle";
        const string mEatAnimationPath = "Base Layer.Eat";
        const string mWalkAnimationPath = "Base Layer.Walk";

        const string mEatTriggerName = "IdleToEat";
        const string mWalkTriggerName = "IdleToWalk";
        const string mFlyTriggerName = "FlySequence";
        const string mIdleTriggerName = "Idle";

        /// <summary>
        /// Horizontal tween speed in units per second; the flight time is the distance divided by
        /// this.
        /// </summary>
        const float mTargetFlyTweenSpeed = 1.5f;
        const float mTargetWalkSpeed = 3.0f;

        /// <summary>
        /// Bounds for the peak's world y, which is derived from the flight distance.
        /// </summary>
        const float mMinFlyHeight = 1.0f;
        const float mMaxFlyHeight = 10.0f;

        public AeroplaneAction()
        {
        }

        // Use this for initialization
        void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// The target is the first child Animator's GameObject, and its pose at this moment becomes
        /// the reset pose.
        /// </summary>
        void Start(){
            mTarget_Animator = GetComponentInChildren<Animator>();
            mTarget_GO = mTarget_Animator.gameObject;
            mTarget_NavMeshAgent = mTarget_GO.GetComponent<NavMeshAgent>();
            mTarget_InitPosition = mTarget_GO.transform.position;
            mTarget_InitRotation = mTarget_GO.transform.rotation;
        }

        void OnEnable()
        {
            base.OnEnable();
            SceneUIHandler.ActionRun += UI_Fly;
        }

        void OnDisable()
        {
            base.OnDisable();
            SceneUIHandler.ActionRun -= UI_Fly;
            Reset();
        }

        private void SecondaryFly(Vector3 position)
        {
            // If the current scan manager is not a PuzzleScanManager, the secondary camera is
            // taken from the ColorScanManager cast instead.
            var puzzleScanManager = Manager<ScanManager>.Instance as PuzzleScanManager;
            var colorScanManager = Manager<ScanManager>.Instance as ColorScanManager;

            Camera cam;

            if(puzzleScanManager == null)
            {
                cam = colorScanManager.GetSecondaryCameraComponent();
            }
            else
            {
                cam = puzzleScanManager.GetSecondaryCameraComponent();
            }

            var ray = cam.ScreenPointToRay(position);
            if (Physics.Raycast(ray, out var hit))
            {
                // This ray has no maximum distance, so only hits on the movement plane start a
                // flight.
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    mFlying = true;
                    // The landing point keeps the model's starting height, whatever the height of
                    // the hit.
                    hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);

                    // The agent stays off during the tween, which moves the transform directly.
                    mTarget_NavMeshAgent.enabled = false;

                    var distance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                    var tweenTime = distance / mTargetFlyTweenSpeed;

                    var peakPosition = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                    // Peak y is the distance clamped to 1..10. A 6-unit flight peaks at y 6, a
                    // 0.5-unit flight at y 1, and a 15-unit flight at y 10.
                    peakPosition.Set(peakPosition.x, Mathf.Clamp(distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                    // At 1.5 units/s a 6-unit flight takes 4 s, so this climb lasts 2 s.
                    mTarget_GO.MoveTo(peakPosition, tweenTime / 2, 0.0f);

                    var delay = tweenTime / 2;
                    // The descent waits the climb time, half the flight.
                    StartCoroutine(TargetDescendTween(hit.point, tweenTime / 2 , delay, distance));

                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                }
            }
        }


        /// <summary>
        /// Only logs an error-level message; no sound is played here.
        /// </summary>
        protected override void UI_Sound(){
            Debug.LogError("UI_Sound");
        }

        protected override void UI_Walk(Vector3 position)
        {
        }

        protected override void UI_Fly(Vector3 position)
        {
            // Taps during a climb are dropped, because mFlying only clears when the descent
            // starts.
            if(mFlying) return;
            if (!m_scanManager.IsTargetVisible)
            {
                SecondaryFly(position);
            }
            else
            {
                var ray = Camera.main.ScreenPointToRay(position);
                // On the visible-target path the ray is limited to 100 units and accepts any
                // collider, with no tag check.
                if (Physics.Raycast(ray, out var hit, 100.0f))
                {
                    mFlying = true;
                    hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);

                    mTarget_NavMeshAgent.enabled = false;

                    var distance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                    var tweenTime = distance / mTargetFlyTweenSpeed;

                    var peakPosition = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                    peakPosition.Set(peakPosition.x, Mathf.Clamp(distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                    mTarget_GO.MoveTo(peakPosition, tweenTime / 2, 0.0f);

                    var delay = tweenTime / 2;
                    StartCoroutine(TargetDescendTween(hit.point, tweenTime / 2 , delay, distance));

                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                }
            }
        }
       
        private IEnumerator GetNavMeshAgentUpdate()
        {
            // After a 1 s wait, this polls every 0.5 s and turns the agent off once it is within 2
            // units of its destination.
            yield return new WaitForSeconds(1.0f);
            while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }

            mTarget_NavMeshAgent.enabled = false;
        }

        private IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            yield return new  WaitForSeconds(delay);
            mTarget_GO.MoveTo(destination, time, 0.0f, iTween.EaseType.linear);
            // Cleared as soon as the descent is started, not when it ends, so a new tap can launch
            // a flight during the descent.
            mFlying = false;
        }
    }
}
