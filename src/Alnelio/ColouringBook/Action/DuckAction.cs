/*
 * Drives a duck character from screen touches. A walk request sends its NavMeshAgent to the
 * touched point. A fly request, also raised by SceneUIHandler.ActionRun, moves the transform with
 * two chained iTween moves instead of the agent. When the scan manager reports the target not
 * visible, the touch is cast from the puzzle or colour scan manager's secondary camera and must
 * hit an object tagged MovementPlane; otherwise it is cast from Camera.main up to 100 units. Walks
 * start GetNavMeshAgentUpdate, which returns the duck to idle on arrival, and flights start
 * TargetDescendTween for the landing half.
 */
using UnityEngine;
using System.Collections;
using com.alnelio.edge;
using UnityEngine.UI;
using System;
using Alnelio.ColouringBook.Common;

namespace Alnelio.ColouringBook.Action
{
    public class DuckAction : ABirdAction
    {
        // We need to tween Duck's position as NavMeshAgent can't fly

        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// Agent speed in units per second, applied again on every walk start because the agent is
        /// switched off between moves.
        /// </summary>
        private const float mTargetWalkSpeed = 1.5f;
        /// <summary>
        /// Clamp range for the peak's world height. The peak height equals the flight distance, so
        /// a 0.5-unit hop still rises to y 1 and a 15-unit flight is capped at y 10.
        /// </summary>
        private const float mMinFlyHeight = 1.0f;
        private const float mMaxFlyHeight = 10.0f;

        public DuckAction()
        {
        }

        // Invoked when tree/crayon is scanned but Ducky is not
        // Ducky will run on movement plane
        private void SecondaryRun(Vector3 position)
        {
            // The secondary camera comes from the puzzle scan manager when that is the running
            // subclass, else from the colour scan manager.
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

            // This cast has no range limit, unlike the 100-unit cast on Camera.main, but a hit
            // only counts on the MovementPlane-tagged surface.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // The agent must be enabled before SetDestination, since flights and
                    // GetNavMeshAgentUpdate leave it disabled.
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination(hit.point);
                    mTarget_Animator.SetTrigger(mWalkTriggerName);
                    // Polls until the duck is within 2 units of the goal, then sets it back to
                    // idle.
                    StartCoroutine(GetNavMeshAgentUpdate());
                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                }
            }
        }

        // Invoked when tree/crayon is scanned but Ducky is not
        // Ducky will fly on movement plane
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
                    // The landing keeps the duck's starting height from mTarget_InitPosition
                    // rather than the height where the ray hit.
                    hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
                    // The agent is switched off so it does not move the transform while the tweens
                    // do.
                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger(mFlyTriggerName);
                    float targetDistance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                    // At 1.5 units per second a 3-unit flight lasts 2 s: a 1 s climb and a 1 s
                    // descent.
                    float flyTweenDuration = targetDistance / mTargetFlyTweenSpeed;
                    // The peak sits halfway along the line, and then its y becomes the clamped
                    // distance, a world height rather than an offset above the duck. For a 3-unit
                    // flight the peak is at y 3.
                    Vector3 targetPeakPos = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                    targetPeakPos.Set(targetPeakPos.x, Mathf.Clamp(targetDistance, mMinFlyHeight, mMaxFlyHeight), targetPeakPos.z);
                    // Turns the duck toward the landing point before take-off; the direction
                    // includes any height difference between the two points.
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                    // The climb starts at once. TargetDescendTween waits the same half of the
                    // flight time before gliding down.
                    mTarget_GO.MoveTo(targetPeakPos, flyTweenDuration / 2, 0);
                    float tweenDelay = flyTweenDuration / 2;
                    StartCoroutine(TargetDescendTween(hit.point, flyTweenDuration / 2, tweenDelay, targetDistance));
                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                    // Food is hidden on every flight but not on walks.
                    HideFood();
                }
            }
        }


        new private void Awake()
        {
            // Unity calls this hiding Awake instead of the base one, so the base setup runs only
            // through this call.
            base.Awake();
        }

        new private void Start()
        {
            base.Start();
        }

        new protected void OnEnable()
        {
            base.OnEnable();
            // Routes the scene's run action to flying. OnDisable removes the same handler, so a
            // disabled duck gets no run events.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        new protected void OnDisable()
        {
            base.OnDisable();
            SceneUIHandler.ActionRun -= UI_Fly;

            // The idle trigger is set before Reset(), so disabling the duck mid-walk or mid-flight
            // does not leave it in the moving animation.
            if (mTarget_Animator != null)
            {
                mTarget_Animator.SetTrigger(mIdleTriggerName);
            }

            Reset();
        }

        // Duck eat/peck food
        new protected void UI_Eat()
        {
            base.UI_Eat();
        }

        // Duck walk on screen touch
        public override void UI_Walk(Vector3 position)
        {
            // Touches are ignored unless the duck is idle, so a walk cannot restart during
            // walking, flying or eating.
            if (mTarget_Animator.isCurrentAnimationState(mIdleAnimationPath))
            {
                // If the target is not visible, the secondary camera and the tagged plane are used
                // instead of Camera.main.
                if (!m_scanManager.IsTargetVisible)
                {
                    SecondaryRun(position);
                }
                else
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(position);

                    // Any collider within 100 units is accepted here, with no MovementPlane tag
                    // check.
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

        // Duck fly on screen touch
        public override void UI_Fly(Vector3 position)
        {
            // Flying may interrupt eating, which walking may not.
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

        // Sets back Duck's animation to Idle after Duck reaches on target position
        private IEnumerator GetNavMeshAgentUpdate()
        {
            // Gives the agent time to compute its path. While a path is pending, remainingDistance
            // can read 0, and the loop would end at once.
            yield return new WaitForSeconds(1.0f);

            // Checked every 0.5 s, so arrival is noticed up to half a second late. If the agent
            // never gets within 2 units, the coroutine keeps waiting.
            while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }

            // Disabling stops the agent where it is, which can be up to 2 units short of the
            // touched point.
            mTarget_Animator.SetTrigger(mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        // Lets Duck glide softly when need to come down from heights
        private IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            // The wait is the climb time, half the flight: 2 s for a 6-unit flight.
            yield return new WaitForSeconds(delay);
            // easeOutCubic slows the duck into the landing; the Eagle and Flamingo descents use
            // iTween's default ease.
            mTarget_GO.MoveTo(destination, time, 0, iTween.EaseType.easeOutCubic);
        }
    }
}
