/*
 * Drives an eagle character from screen touches. Walk requests move its NavMeshAgent, and fly
 * requests, also raised by SceneUIHandler.ActionRun, tween the transform up to a peak and down to
 * the landing point. If the scan manager reports the target not visible, touches are cast from the
 * puzzle or colour scan manager's secondary camera and must hit the MovementPlane-tagged surface;
 * otherwise they are cast from Camera.main up to 100 units. GetNavMeshAgentUpdate ends walks in
 * idle, and TargetDescendTween starts the second half of each flight once the climb time has
 * passed.
 */
using UnityEngine;
using System.Collections;
using com.alnelio.edge;
using UnityEngine.UI;
using System;
using Alnelio.ColouringBook.Common;

namespace Alnelio.ColouringBook.Action
{
    public class EagleAction : ABirdAction
    {
        // We need to tween Eagle's position as NavMeshAgent can't fly

        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// Agent speed in units per second, set each time a walk starts.
        /// </summary>
        private const float mTargetWalkSpeed = 2.25f;
        /// <summary>
        /// Bounds for the peak's world y, which is set to the flight distance. A 15-unit flight is
        /// capped at y 12, and anything under 1 unit still peaks at y 1.
        /// </summary>
        private const float mMinFlyHeight = 1.0f;
        private const float mMaxFlyHeight = 12.0f;

        public EagleAction()
        {
        }

        new private void Awake()
        {
            // Unity invokes this hiding Awake, so the base setup depends on this forwarding call.
            base.Awake();
        }

        new private void Start()
        {
            base.Start();
        }

        new protected void OnEnable()
        {
            base.OnEnable();
            // A scene run action makes the eagle fly. It is unsubscribed in OnDisable so a
            // disabled eagle ignores it.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        new protected void OnDisable()
        {
            base.OnDisable();
            SceneUIHandler.ActionRun -= UI_Fly;

            // The idle trigger is sent before Reset() so a disable during a move does not leave
            // the walk or fly animation playing.
            if (mTarget_Animator != null)
            {
                mTarget_Animator.SetTrigger(mIdleTriggerName);
            }

            Reset();
        }

        // Invoked when tree/crayon is scanned but Eagle is not
        // Eagle will run on movement plane
        private void SecondaryRun(Vector3 position)
        {
            // The puzzle scan manager's secondary camera is preferred; the colour scan manager
            // supplies it otherwise.
            PuzzleScanManager puzzleScanManager = Manager<ScanManager>.Instance as PuzzleScanManager;
            ColorScanManager colorScanManager = Manager<ScanManager>.Instance as ColorScanManager;
            Camera camera;

            if (puzzleScanManager == null)
            {
                camera = colorScanManager.GetSecondaryCameraComponent();
            }
            else
            {
                camera = puzzleScanManager.GetSecondaryCameraComponent();
            }

            Ray ray = camera.ScreenPointToRay(position);
            RaycastHit hit;

            // This cast has unlimited range, but only a hit on the MovementPlane-tagged object
            // moves the eagle.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // The agent is re-enabled here because flights and the end of each walk
                    // disable it, and SetDestination needs it enabled.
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

        // Invoked when tree/crayon is scanned but Eagle is not
        // Eagle will fly on movement plane
        private void SecondaryFly(Vector3 position)
        {
            PuzzleScanManager puzzleScanManager = Manager<ScanManager>.Instance as PuzzleScanManager;
            ColorScanManager colorScanManager = Manager<ScanManager>.Instance as ColorScanManager;
            Camera camera;

            if (puzzleScanManager == null)
            {
                camera = colorScanManager.GetSecondaryCameraComponent();
            }
            else
            {
                camera = puzzleScanManager.GetSecondaryCameraComponent();
            }

            Ray ray = camera.ScreenPointToRay(position);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // The landing height is forced to the eagle's initial y, whatever height the
                    // plane was hit at.
                    hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
                    // The agent is disabled so it does not pull the transform back while iTween
                    // moves it through the air.
                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger(mFlyTriggerName);
                    float targetDistance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                    // At 1.5 units per second a 12-unit flight takes 8 s: a 4 s climb and a 4 s
                    // descent.
                    float flyTweenDuration = targetDistance / mTargetFlyTweenSpeed;
                    // The peak is the midpoint of the flight with its y replaced by the clamped
                    // distance, an absolute height. A 4-unit flight peaks at y 4.
                    Vector3 targetPeakPos = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                    targetPeakPos.Set(targetPeakPos.x, Mathf.Clamp(targetDistance, mMinFlyHeight, mMaxFlyHeight), targetPeakPos.z);
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                    // The climb starts immediately. The descent is queued by TargetDescendTween
                    // after the same half duration.
                    mTarget_GO.MoveTo(targetPeakPos, flyTweenDuration / 2, 0);
                    float tweenDelay = flyTweenDuration / 2;
                    StartCoroutine(TargetDescendTween(hit.point, flyTweenDuration / 2, tweenDelay, targetDistance));
                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                    // Flying hides the food; walking does not.
                    HideFood();
                }
            }
        }

        // Eagle eat/peck food
        new public void UI_Eat()
        {
            base.UI_Eat();
        }

        // Eagle walk on screen touch
        public override void UI_Walk(Vector3 position)
        {
            // Walks start only from idle, so touches during any other animation are dropped.
            if (mTarget_Animator.isCurrentAnimationState(mIdleAnimationPath))
            {
                if (!m_scanManager.IsTargetVisible)
                {
                    SecondaryRun(position);
                }
                else
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(position);

                    // With the target visible, any collider within 100 units of Camera.main is a
                    // valid destination, with no tag check.
                    if (Physics.Raycast(ray, out hit, 100.0f))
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

        // Eagle fly on screen touch
        public override void UI_Fly(Vector3 position)
        {
            // Unlike walking, flying is also allowed while eating.
            if (mTarget_Animator.isCurrentAnimationState(mIdleAnimationPath) ||
                mTarget_Animator.isCurrentAnimationState(mEatAnimationPath))
            {
                if (!m_scanManager.IsTargetVisible)
                {
                    SecondaryFly(position);
                }
                else
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(position);

                    if (Physics.Raycast(ray, out hit, 100.0f))
                    {
                        hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
                        mTarget_NavMeshAgent.enabled = false;
                        mTarget_Animator.SetTrigger(mFlyTriggerName);
                        float targetDistance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                        float flyTweenDuration = targetDistance / mTargetFlyTweenSpeed;
                        Vector3 targetPeakPos = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                        targetPeakPos.Set(targetPeakPos.x, Mathf.Clamp(targetDistance, mMinFlyHeight, mMaxFlyHeight), targetPeakPos.z);
                        mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                        mTarget_GO.MoveTo(targetPeakPos, flyTweenDuration / 2, 0);
                        float tweenDelay = flyTweenDuration / 2;
                        StartCoroutine(TargetDescendTween(hit.point, flyTweenDuration / 2, tweenDelay, targetDistance));
                        CharacterPFX.ShowTouchPFX(hit.point);
                        Handheld.Vibrate();
                        HideFood();
                    }
                }
            }
        }

        // Sets back Eagle's animation to Idle after Eagle reaches on target position
        private IEnumerator GetNavMeshAgentUpdate()
        {
            // Lets the agent finish computing its path first. A pending path can report a
            // remainingDistance of 0, which would end the loop immediately.
            yield return new WaitForSeconds(1.0f);

            // The eagle counts as arrived within 2 units. Polling every 0.5 s means idle can start
            // up to half a second late, and the coroutine keeps waiting if that range is never
            // reached.
            while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }

            // Turning the agent off here halts the eagle where it is, possibly up to 2 units short
            // of the target.
            mTarget_Animator.SetTrigger(mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        // Lets Eagle glide softly when need to come down from heights
        private IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            // Example: for a 9-unit flight the delay is the 3 s climb.
            yield return new WaitForSeconds(delay);
            // The descent uses iTween's default ease, unlike the duck's easeOutCubic.
            mTarget_GO.MoveTo(destination, time, 0);
        }
    }
}
