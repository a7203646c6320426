/*
 * Sends the vehicle model across a NavMesh to a tapped point, one move at a time.
 * SceneUIHandler.ActionRun reaches UI_Fly, which passes the tap to UI_Walk. UI_Walk uses the main
 * camera while the scan target is visible, or SecondaryRun and the scan manager's secondary camera
 * when it is not. Both routes set mWalking and start the agent, and GetNavMeshAgentUpdate later
 * stops the agent and clears the flag. Start must run first to cache the animator, object and
 * agent.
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
    public class BusAction : ATransportAction
    {
        private const string mIdleAnimationPath = "Base Layer.Idle";
        private const string mEatAnimationPath = "Base Layer.Eat";
        private const string mWalkAnimationPath = "Base Layer.Walk";

        private const string mEatTriggerName = "IdleToEat";
        private const string mWalkTriggerName = "IdleToWalk";
        private const string mFlyTriggerName = "FlySequence";
        private const string mIdleTriggerName = "Idle";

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
            // The Animator is looked up on a child, and the NavMeshAgent must be on that same
            // child object.
            mTarget_Animator = GetComponentInChildren<Animator>();
            mTarget_GO = mTarget_Animator.gameObject;
            mTarget_NavMeshAgent = mTarget_GO.GetComponent<NavMeshAgent>();

            mTarget_InitPosition = mTarget_GO.transform.position;
            mTarget_InitRotation = mTarget_GO.transform.rotation;
        }

        private void OnEnable()
        {
            base.OnEnable();
            // Paired with the removal in OnDisable, so re-enabling never leaves two subscriptions.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        private void OnDisable()
        {
            base.OnDisable();

            SceneUIHandler.ActionRun -= UI_Fly;
            Reset();
        }

        void SecondaryRun(Vector3 position)
        {
            // The same instance is cast twice; the puzzle manager supplies the camera when it
            // matches, and the colour manager otherwise.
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

            // No length limit applies here, but only a hit tagged MovementPlane is used as a
            // destination.
            if (Physics.Raycast(ray, out rayHit))
            {
                if (rayHit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    mWalking = true;
                    // The agent is enabled first, since SetDestination needs an active agent.
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination(rayHit.point);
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
            // A tap during a move is ignored until GetNavMeshAgentUpdate clears mWalking.
            if (mWalking) return;

            if (!m_scanManager.IsTargetVisible)
            {
                SecondaryRun(position);
                return;
            }

            RaycastHit rayHit;
            Ray ray = Camera.main.ScreenPointToRay(position);

            // Any collider within 100 units of the main camera counts as a destination.
            if (Physics.Raycast(ray, out rayHit, 100))
            {
                mWalking = true;
                mTarget_NavMeshAgent.enabled = true;
                mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                mTarget_NavMeshAgent.SetDestination(rayHit.point);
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
            // The first distance check waits 1 s after the move starts, giving the agent time to
            // plan its path before remainingDistance is read.
            yield return new WaitForSeconds(1f);

            // Checks repeat every 0.5 s; with 2 units or less left, the agent is disabled on the
            // spot, so the vehicle may stop before the tap point.
            while (mTarget_NavMeshAgent.remainingDistance > 2)
            {
                yield return new WaitForSeconds(0.5f);
            }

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
