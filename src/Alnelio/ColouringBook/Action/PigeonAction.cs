/*
 * Drives a pigeon model that walks or flies to a tapped point. Walks use the NavMeshAgent plus a
 * coroutine that sets the animator back to idle and turns the agent off near the goal. Flights are
 * iTween arcs, with animator triggers and a HideFood call inherited from ABirdAction. Which camera
 * casts the tap ray depends on whether the scanned target is visible, and the animator's current
 * state gates each action instead of a flag. Only UI_Fly is subscribed here, and disabling the
 * component sets the idle trigger and resets the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alnelio.ColouringBook;
using Alnelio.ColouringBook.Common;
using com.alnelio.edge;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vuforia;

namespace Alnelio.ColouringBook.Action
{
    public class PigeonAction : ABirdAction
    {
        /// <summary>
        /// Flight moves at 1.5 units/s horizontally with peak y between 1 and 12; walking uses an
        /// agent speed of 2.7.
        /// </summary>
        private const float mTargetFlyTweenSpeed = 1.5f;
        private const float mTargetWalkSpeed = 2.7f;

        private const float mMinFlyHeight = 1.0f;
        private const float mMaxFlyHeight = 12.0f;

        /// <summary>
        /// Must be assigned in the Inspector, because Start takes the target GameObject and its
        /// NavMeshAgent from it.
        /// </summary>
        public Animator Target_Animator;
        private GameObject mFirstStillTarget_GO;
        /// <summary>
        /// Also required by Start, which caches its GameObject in mFirstStillTarget_GO.
        /// </summary>
        public Animator FirstStillTarget_Animator;

        public PigeonAction()
        {
        }

        // Use this for initialization
        void Awake()
        {
            base.Awake();
        }

        void Start()
        {
            mTarget_Animator = Target_Animator;
            mTarget_GO = mTarget_Animator.gameObject;
            mTarget_NavMeshAgent = mTarget_GO.GetComponent<NavMeshAgent>();
            mTarget_InitPosition = mTarget_GO.transform.position;
            mTarget_InitRotation = mTarget_GO.transform.rotation;
            mFirstStillTarget_GO = FirstStillTarget_Animator.gameObject;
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
            // OnDisable can run before Start has set the animator, hence this check; Reset has its
            // own null guard.
            if (mTarget_Animator != null)
            {
                mTarget_Animator.SetTrigger(mIdleTriggerName);
            }
            Reset();
        }

        private void SecondaryRun(Vector3 position)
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
                // On the hidden-target path the ray has no length limit, but only the movement
                // plane counts.
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // Walks use the hit point as it is, with no height flattening, unlike flights.
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination(hit.point);
                    mTarget_Animator.SetTrigger(mWalkTriggerName);

                    StartCoroutine(GetNavMeshAgentUpdate());
                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                }
            }
        }

        private void SecondaryFly(Vector3 position)
        {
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
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // The landing point keeps the model's starting height, whatever the height of
                    // the hit.
                    hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);

                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger(mFlyTriggerName);

                    var distance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                    var tweenTime = distance / mTargetFlyTweenSpeed;

                    var peakPosition = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform
                        .position);
                    // Peak y is the distance clamped to 1..12, so a 20-unit flight peaks at y 12
                    // and a 3-unit flight at y 3.
                    peakPosition.Set(peakPosition.x, Mathf.Clamp(distance, mMinFlyHeight, mMaxFlyHeight),
                        peakPosition.z);
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(
                        Vector3.Normalize(hit.point - mTarget_GO.transform.position),
                        Vector3.up);
                    mTarget_GO.MoveTo(peakPosition, tweenTime / 2, 0.0f);

                    var delay = tweenTime / 2;
                    // The descent waits the climb time, so for distance 6 it starts after the 2 s
                    // climb.
                    StartCoroutine(TargetDescendTween(hit.point, tweenTime / 2, delay, distance));

                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();

                    HideFood();
                }
            }
        }

        public void UI_Eat()
        {
            base.UI_Eat();
        }

        public override void UI_Walk(Vector3 position)
        {
            // Walks start only from the Idle state on layer 0; taps in any other state are
            // ignored.
            if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath, 0))
            {
                if (!m_scanManager.IsTargetVisible)
                {
                    SecondaryRun(position);
                }
                else
                {
                    var ray = Camera.main.ScreenPointToRay(position);
                    // On the visible-target path the ray is 100 units long, accepts any collider
                    // and has no tag check.
                    if (Physics.Raycast(ray, out var hit, 100.0f))
                    {
                        mTarget_NavMeshAgent.enabled = true;
                        mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                        mTarget_NavMeshAgent.SetDestination(hit.point);
                        mTarget_Animator.SetTrigger(mWalkTriggerName);

                        StartCoroutine(GetNavMeshAgentUpdate());
                        CharacterPFX.ShowTouchPFX(hit.point);
                        Handheld.Vibrate();
                    }
                }
            }
        }

        public override void UI_Fly(Vector3 position)
        {
            // Flights may start from Idle or Eat, so a tap interrupts eating; taps in any other
            // state are ignored.
            if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath, 0) ||
                Utils.isCurrentAnimationState(mTarget_Animator, mEatAnimationPath, 0))
            {
                if (!m_scanManager.IsTargetVisible)
                {
                    SecondaryFly(position);
                }
                else
                {
                    var ray = Camera.main.ScreenPointToRay(position);
                    if (Physics.Raycast(ray, out var hit, 100.0f))
                    {
                        hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);

                        mTarget_NavMeshAgent.enabled = false;
                        mTarget_Animator.SetTrigger(mFlyTriggerName);

                        var distance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                        // At 1.5 units/s a 9-unit tap gives a 6 s flight: 3 s up and 3 s down.
                        var tweenTime = distance / mTargetFlyTweenSpeed;

                        var peakPosition = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                        peakPosition.Set(peakPosition.x, Mathf.Clamp(distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);
                        mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                        mTarget_GO.MoveTo(peakPosition, tweenTime / 2, 0.0f);

                        var delay = tweenTime / 2;
                        StartCoroutine(TargetDescendTween(hit.point, tweenTime / 2 , delay, distance));

                        CharacterPFX.ShowTouchPFX(hit.point);
                        Handheld.Vibrate();

                        HideFood();
                    }
                }
            }
        }

        private IEnumerator GetNavMeshAgentUpdate()
        {
            // After a 1 s wait, this polls every 0.5 s. Once remainingDistance is 2 units or less,
            // it sets Idle and turns the agent off, so the pigeon stops up to 2 units short of the
            // tap.
            yield return new WaitForSeconds(1.0f);
            while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }

            mTarget_Animator.SetTrigger(mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        private IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            // The callers pass the climb time, tweenTime/2 = distance/3, as the delay.
            yield return new  WaitForSeconds(delay);
            // No ease type is passed here, whereas the aeroplane's descent passes linear.
            mTarget_GO.MoveTo(destination, time, 0.0f);
        }
    }
}
