/*
 * Drives a flamingo character from screen touches. The NavMeshAgent handles walks, and two iTween
 * moves handle flights, one up to a peak and one down to the landing point.
 * SceneUIHandler.ActionRun also triggers a flight. If the scan manager reports the target not
 * visible, touches are cast through the puzzle or colour scan manager's secondary camera and must
 * land on the MovementPlane-tagged surface. Otherwise they are cast through Camera.main up to 100
 * units. The flamingo's descent takes half as long as its climb, so flights are shorter than the
 * duck's and eagle's. GetNavMeshAgentUpdate returns it to idle after walking.
 */
using UnityEngine;
using System.Collections;
using com.alnelio.edge;
using UnityEngine.UI;
using System;
using Alnelio.ColouringBook.Common;

namespace Alnelio.ColouringBook.Action
{
    public class FlamingoAction : ABirdAction
    {
        // We need to tween Flamingo's position as NavMeshAgent can't fly

        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// Walk speed in units per second, the highest of the birds here, reapplied whenever a walk
        /// begins.
        /// </summary>
        private const float mTargetWalkSpeed = 3.0f;
        /// <summary>
        /// Range for the peak's absolute y, which equals the flight distance. A 0.5-unit hop peaks
        /// at y 1, and a 20-unit flight is capped at y 12.
        /// </summary>
        private const float mMinFlyHeight = 1.0f;
        private const float mMaxFlyHeight = 12.0f;

        public FlamingoAction()
        {
        }

        new private void Awake()
        {
            // Unity calls this hiding Awake, so without the forward the base Awake would not run.
            base.Awake();
        }

        new private void Start()
        {
            base.Start();
        }

        new protected void OnEnable()
        {
            base.OnEnable();
            // The scene's run action makes the flamingo fly. OnDisable removes this handler again.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        new protected void OnDisable()
        {
            base.OnDisable();
            SceneUIHandler.ActionRun -= UI_Fly;

            // The idle trigger is set before Reset(), so disabling the flamingo mid-move does not
            // leave the moving animation playing.
            if (mTarget_Animator != null)
            {
                mTarget_Animator.SetTrigger(mIdleTriggerName);
            }

            Reset();
        }

        // Invoked when tree/crayon is scanned but Flamingo is not
        // Flamingo will run on movement plane
        private void SecondaryRun(Vector3 position)
        {
            // The secondary camera comes from whichever scan manager subclass is active, the
            // puzzle one first.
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

            // This ray is unbounded, but it must hit the MovementPlane-tagged object for anything
            // to happen.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // Re-enabled because flights and finished walks leave the agent disabled, and
                    // SetDestination needs an active agent.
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

        // Invoked when tree/crayon is scanned but Flamingo is not
        // Flamingo will fly on movement plane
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
                    // The flamingo lands at its initial y rather than at the height of the hit.
                    hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
                    // The agent is turned off so it does not fight iTween for the transform during
                    // the flight.
                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger(mFlyTriggerName);
                    float targetDistance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                    // Speed is 1.5 units per second, so a 3-unit flight has a 2 s nominal
                    // duration.
                    float flyTweenDuration = targetDistance / mTargetFlyTweenSpeed;
                    // The peak is the flight's midpoint with y set to the clamped distance, an
                    // absolute height. For 3 units the peak is at y 3.
                    Vector3 targetPeakPos = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                    targetPeakPos.Set(targetPeakPos.x, Mathf.Clamp(targetDistance, mMinFlyHeight, mMaxFlyHeight), targetPeakPos.z);
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                    // The climb uses half the nominal duration and starts at once.
                    mTarget_GO.MoveTo(targetPeakPos, flyTweenDuration / 2, 0);
                    float tweenDelay = flyTweenDuration / 2;
                    // The descent takes a quarter of the flight time (1 s for 6 units) and starts
                    // when the 2 s climb ends.
                    StartCoroutine(TargetDescendTween(hit.point, flyTweenDuration / 4, tweenDelay, targetDistance));
                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                    // Flying hides the food; walking does not.
                    HideFood();
                }
            }
        }

        // Flamingo eat/peck food
        new public void UI_Eat()
        {
            base.UI_Eat();
        }

        // Flamingo walk on screen touch
        public override void UI_Walk(Vector3 position)
        {
            // Walks are accepted only from idle.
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

                    // With the target visible, any collider within 100 units of Camera.main
                    // becomes the destination, with no tag check.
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

        // Flamingo fly on screen touch
        public override void UI_Fly(Vector3 position)
        {
            // Flying can cut into eating; walking cannot.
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
                        // This is the same quarter-length descent as SecondaryFly. For 3 units
                        // that is a 1 s climb and then a 0.5 s descent, 1.5 s in all instead of 2
                        // s.
                        StartCoroutine(TargetDescendTween(hit.point, flyTweenDuration / 4, tweenDelay, targetDistance));
                        CharacterPFX.ShowTouchPFX(hit.point);
                        Handheld.Vibrate();
                        HideFood();
                    }
                }
            }
        }

        // Sets back Flamingo's animation to Idle after Flamingo reaches on target position
        private IEnumerator GetNavMeshAgentUpdate()
        {
            // Waits for the agent's path first. While the path is pending, remainingDistance can
            // be 0, which would end the loop at once.
            yield return new WaitForSeconds(1.0f);

            // Arrival means within 2 units, checked every 0.5 s. If the flamingo never gets that
            // close, the coroutine keeps polling.
            while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }

            // Disabling the agent stops the flamingo where it stands, which can be up to 2 units
            // short of the touch point.
            mTarget_Animator.SetTrigger(mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        // Lets Flamingo glide softly when need to come down from heights
        private IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            // The wait is the climb time, so the descent follows the climb.
            yield return new WaitForSeconds(delay);
            mTarget_GO.MoveTo(destination, time, 0);
        }
    }
}
