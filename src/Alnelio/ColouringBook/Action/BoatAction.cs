/*
 * Drives the vehicle model across a NavMesh to the point the player taps, keeping the animator's
 * Pedalling flag on while it moves. SceneUIHandler.ActionRun calls UI_Fly, which hands the tap to
 * UI_Walk. UI_Walk casts from the main camera when the scan target is visible, and otherwise
 * SecondaryRun casts from the scan manager's secondary camera. Both paths set mWalking, start the
 * agent and launch GetNavMeshAgentUpdate, which later clears the flag and stops the agent, so one
 * move runs at a time. Start must have cached the animator, object and agent before any tap
 * arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Bellalin.Action;
using DG.Tweening;
using com.alnelio.edge;

namespace Alnelio.ColouringBook.Action
{
    public class BoatAction : ATransportAction
    {
        private const string mIdleAnimationPath = "Base Layer.Idle";
        private const string mEatAnimationPath = "Base Layer.Eat";
        private const string mWalkAnimationPath = "Base Layer.Walk";

        private const string mEatTriggerName = "IdleToEat";
        private const string mWalkTriggerName = "IdleToWalk";
        private const string mFlyTriggerName = "FlySequence";
        private const string mIdleTriggerName = "Idle";

        private const string mPedallingParameterName = "Pedalling";

        private const float mTargetFlyTweenSpeed = 1.5f;
        private const float mTargetWalkSpeed = 3;
        private const float mMinFlyHeight = 1f;
        private const float mMaxFlyHeight = 10f;

        void Awake()
        {
            base.Awake();
        }

        void Start()
        {
            // The Animator is found on a child, and the NavMeshAgent is taken from that same
            // child, so both must sit on one object.
            mTarget_Animator = GetComponentInChildren<Animator>();
            mTarget_GO = mTarget_Animator.gameObject;
            mTarget_NavMeshAgent = mTarget_GO.GetComponent<NavMeshAgent>();

            mTarget_InitPosition = mTarget_GO.transform.position;
            mTarget_InitRotation = mTarget_GO.transform.rotation;
        }

        private void OnEnable()
        {
            base.OnEnable();
            // Subscribed here and removed in OnDisable, so a re-enabled object holds a single
            // subscription.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        private void OnDisable()
        {
            base.OnDisable();

            SceneUIHandler.ActionRun -= UI_Fly;

            // mTarget_Animator is still null if the object is disabled before Start has run.
            if (mTarget_Animator != null)
            {
                mTarget_Animator.SetBool(mPedallingParameterName, false);
            }
            Reset();
        }

        void SecondaryRun(Vector3 position)
        {
            // Both casts read the same instance: the puzzle manager's secondary camera is used
            // when the instance is one, and the colour manager's otherwise.
            PuzzleScanManager puzzlescanmanager = Manager<ScanManager>.Instance as PuzzleScanManager;
            ColorScanManager colorscanmanager = Manager<ScanManager>.Instance as ColorScanManager;
            Camera secCam;

            if (puzzlescanmanager == null)
            {
                secCam = colorscanmanager.GetSecondaryCameraComponent();
            }
            else
            {
                secCam = puzzlescanmanager.GetSecondaryCameraComponent();
            }

            Ray ray = secCam.ScreenPointToRay(position);
            RaycastHit rayHit;

            // This cast has no length limit, but only a hit on an object tagged MovementPlane
            // starts a move.
            if (Physics.Raycast(ray, out rayHit))
            {
                if (rayHit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    mWalking = true;
                    // The agent is enabled before SetDestination, which needs an active agent.
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination(rayHit.point);
                    mTarget_Animator.SetBool(mPedallingParameterName, true);
                    StartCoroutine(GetNavMeshAgentUpdate());
                    CharacterPFX.ShowTouchPFX(rayHit.point, false);
                    Handheld.Vibrate();
                }
            }
        }

        protected override void UI_Sound()
        {
            Debug.LogError("UI_Sound");
        }

        protected override void UI_Walk(Vector3 position)
        {
            // A tap during a move is dropped; only GetNavMeshAgentUpdate clears mWalking.
            if (mWalking) return;

            if (!m_scanManager.IsTargetVisible)
            {
                SecondaryRun(position);
                return;
            }

            RaycastHit rayHit;
            Ray ray = Camera.main.ScreenPointToRay(position);

            // Any collider within 100 units of the main camera is accepted as a destination.
            if (Physics.Raycast(ray, out rayHit, 100))
            {
                mWalking = true;
                mTarget_NavMeshAgent.enabled = true;
                mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                mTarget_NavMeshAgent.SetDestination(rayHit.point);
                mTarget_Animator.SetBool(mPedallingParameterName, true);
                StartCoroutine(GetNavMeshAgentUpdate());
                CharacterPFX.ShowTouchPFX(rayHit.point, false);
                Handheld.Vibrate();
            }
        }

        protected override void UI_Fly(Vector3 position)
        {
            UI_Walk(position);
        }

        IEnumerator GetNavMeshAgentUpdate()
        {
            // The first check comes 1 s after the move starts, giving the agent that long to plan
            // its path before remainingDistance is read.
            yield return new WaitForSeconds(1f);

            // Checks then run every 0.5 s (at 1 s, 1.5 s, 2 s…); once 2 units or less remain, the
            // agent is disabled where it stands, so the vehicle can halt short of the tap point.
            while (mTarget_NavMeshAgent.remainingDistance > 2)
            {
                yield return new WaitForSeconds(0.5f);
            }

            mTarget_Animator.SetBool(mPedallingParameterName, false);
            mTarget_NavMeshAgent.enabled = false;
            mWalking = false;
        }

        IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            yield return new WaitForSeconds(delay * 5 / distance);

            mTarget_GO.MoveTo(destination, time, 0f, iTween.EaseType.easeInOutSine);
        }
    }
}
