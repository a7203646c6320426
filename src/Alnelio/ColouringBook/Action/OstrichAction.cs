/*
 * Drives an ostrich character that only walks. Walk requests send its NavMeshAgent to the point
 * where a Camera.main ray hits, within 100 units. Fly requests, including those raised by
 * SceneUIHandler.ActionRun, log an error and are passed on to the same walk. Walking starts only
 * from the idle animation state. GetNavMeshAgentUpdate then sets idle and disables the agent once
 * the ostrich is within 2 units of its goal. When the scan manager reports the target not visible,
 * the touch goes to SecondaryRun, which casts from the puzzle or colour scan manager's secondary
 * camera.
 */
using UnityEngine;
using System.Collections;
using com.alnelio.edge;
using UnityEngine.UI;
using System;
using Alnelio.ColouringBook.Common;

namespace Alnelio.ColouringBook.Action
{
    public class OstrichAction : ABirdAction
    {
        // Ostrich cannot fly, so we don't have to tween Ostrich's position

        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// Agent speed in units per second, applied at the start of every walk.
        /// </summary>
        private const float mTargetWalkSpeed = 2.25f;
        private const float mMinFlyHeight = 1.0f;
        private const float mMaxFlyHeight = 12.0f;

        public OstrichAction()
        {
        }

        new private void Awake()
        {
            base.Awake();
        }

        new private void Start()
        {
            base.Start();
        }

        new protected void OnEnable()
        {
            base.OnEnable();
            // Run actions end up as walks, because UI_Fly forwards to UI_Walk.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        new protected void OnDisable()
        {
            base.OnDisable();
            SceneUIHandler.ActionRun -= UI_Fly;

            // The idle trigger is set before Reset(), so a walk cut short by disabling does not
            // leave the walk animation running.
            if (mTarget_Animator != null)
            {
                mTarget_Animator.SetTrigger(mIdleTriggerName);
            }

            Reset();
        }

        // Invoked when tree/crayon is scanned but Ostrich is not
        private void SecondaryRun(Vector3 position)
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
                }
            }
        }

        // Invoked when tree/crayon is scanned but Ostrich is not
        // Ostrich is not designed to fly
        private void SecondaryFly(Vector3 position)
        {
        }

        // Ostrich eat/peck food
        new public void UI_Eat()
        {
            base.UI_Eat();
        }

        // Ostrich walk on screen touch
        public override void UI_Walk(Vector3 position)
        {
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

                    // Any collider within 100 units is a valid destination here; there is no tag
                    // check.
                    if (Physics.Raycast(ray, out hit, 100.0f))
                    {
                        // The agent is re-enabled because GetNavMeshAgentUpdate switches it off at
                        // the end of every walk.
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

        // Ostrich cannot fly. It will walk instead when asked to fly
        public override void UI_Fly(Vector3 position)
        {
            // This is logged on every fly request, even when the walk that follows is refused
            // because the ostrich is not idle.
            Debug.LogError("UI_Fly: Ostrich cannot fly, so it will walk (if current state is idle)");
            UI_Walk(position);
        }

        // Sets back Ostrich's animation to Idle after Ostrich reaches on target position
        private IEnumerator GetNavMeshAgentUpdate()
        {
            // Lets the path be computed first. A pending path can report a remainingDistance of 0
            // and end the loop too early.
            yield return new WaitForSeconds(1.0f);

            while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }

            // Disabling the agent halts the ostrich where it is, up to 2 units short of the
            // touched point.
            mTarget_Animator.SetTrigger(mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        // Lets Ostrich glide softly when need to come down from heights
        private IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            // The wait is the delay scaled by 5 over the distance. A 2 s delay over 10 units waits
            // 1 s, and over 2 units it waits 5 s.
            yield return new WaitForSeconds(delay * 5.0f / distance);
            mTarget_GO.MoveTo(destination, time, 0);
        }
    }
}
