/*
 * Controls a penguin that walks when either the walk or the fly action is used, and that can pass
 * eating on to an assigned fish mover. Taps become world points by raycast, through Camera.main
 * when the scan manager sees the target and through the scan manager's secondary camera otherwise,
 * where only movement-plane colliders count. The NavMeshAgent carries the walk, and a polling
 * coroutine returns the animator to idle and disables the agent near the goal.
 */
using DG.Tweening;
using Alnelio.ColouringBook.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Alnelio.ColouringBook.Action {
    public class PenguinAction : ABirdAction {
        #region ASSET PROPERTIES

        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// The fastest walk speed among these bird actions; it is set on the agent each time a walk
        /// starts.
        /// </summary>
        private const float mTargetWalkSpeed = 3f;
        private const float mMinFlyHeight = 1f;
        private const float mMaxFlyHeight = 12f;

        /// <summary>
        /// Assigned in the scene; while it is null, UI_Eat does nothing.
        /// </summary>
        public FishMove fishMove;
        #region PREDEFINED METHODS

        public PenguinAction () { }

        private void Awake () {
            base.Awake ();
        }

        private void Start () {
            base.Start ();
        }

        private void OnEnable () {
            base.OnEnable ();
            // The run action is sent to UI_Fly, which walks. OnDisable removes it, so enabling
            // again does not add a second handler.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        private void OnDisable () {
            base.OnDisable ();
            SceneUIHandler.ActionRun -= UI_Fly;
            if (mTarget_Animator != null) { mTarget_Animator.SetTrigger (mIdleTriggerName); }
            // Called after the idle trigger, so the animator change comes before the base reset.
            Reset ();
        }

        #endregion

        #region SECONDARY METHODS

        /// <summary>
        /// The walk path without a visible target. The secondary camera comes from the puzzle scan
        /// manager when the instance is one, and from the colour scan manager otherwise.
        /// </summary>
        private void SecondaryRun (Vector3 position) {
            PuzzleScanManager puzzleSCM = Manager<ScanManager>.Instance as PuzzleScanManager;
            ColorScanManager colorSCM = Manager<ScanManager>.Instance as ColorScanManager;
            Camera camera;
            if (puzzleSCM == null) {
                camera = colorSCM.GetSecondaryCameraComponent ();
            } else {
                camera = puzzleSCM.GetSecondaryCameraComponent ();
            }
            Ray ray = camera.ScreenPointToRay (position);
            RaycastHit hit;

            if (Physics.Raycast (ray, out hit)) {
                // Taps that land on anything other than the movement-plane tag are ignored.
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString ()) {
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination (hit.point);
                    mTarget_Animator.SetTrigger (mWalkTriggerName);
                    StartCoroutine (GetNavMeshAgentUpdate ());
                    com.alnelio.edge.CharacterPFX.ShowTouchPFX (hit.point, false);
                    Handheld.Vibrate ();
                }
            }
        }

        private void SecondaryFly (Vector3 position) {
        }
        #endregion

        #region PUBLIC METHODS

        public void UI_Eat () {
            // Eating is passed on only while idle and only when a fish mover is assigned.
            if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath) && fishMove != null) {
                fishMove.UI_DelayedMove ();
            }
        }

        public override void UI_Walk (Vector3 position) {
            Debug.LogError ("UI_Walk");
            if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath)) {
                if (!m_scanManager.IsTargetVisible) {
                    SecondaryRun (position);
                    return;
                }

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay (position);
                // With the target visible, any collider within 100 units becomes the walk
                // destination.
                if (Physics.Raycast (ray, out hit, 100f)) {
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination (hit.point);
                    mTarget_Animator.SetTrigger (mWalkTriggerName);
                    StartCoroutine (GetNavMeshAgentUpdate ());
                    com.alnelio.edge.CharacterPFX.ShowTouchPFX (hit.point, false);
                    Handheld.Vibrate ();
                }
            }
        }

        public override void UI_Fly (Vector3 position) {
            // Penguins cannot fly, so Fly action UI_Fly() will result in the Penguin walking (if Penguin is in its idle state
            Debug.LogError ("UI_Fly: Penguin cannot fly, so it will walk (if current state is idle)");
            UI_Walk (position);
        }
        #endregion

        #region COROUTINES

        /// <summary>
        /// After a 1s wait, checks the remaining distance every 0.5s. Within 2 units it triggers
        /// idle and disables the agent, so the penguin stops just short of the tapped point.
        /// </summary>
        private IEnumerator GetNavMeshAgentUpdate () {
            yield return new WaitForSeconds (1f);
            while (mTarget_NavMeshAgent.remainingDistance > 2f) {
                yield return new WaitForSeconds (0.5f);
            }
            mTarget_Animator.SetTrigger (mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        private IEnumerator TargetDescendTween (Vector3 destination, float time, float delay, float distance) {
            // The wait is scaled by 5 over distance: a delay of 2 with a distance of 10 waits 1s.
            // A distance of 0 makes the float division infinite, or NaN when the delay is also 0.
            yield return new WaitForSeconds ((delay * 5f) / distance);
            mTarget_GO.MoveTo (destination, time, 0f);
        }

        #endregion

        #endregion
    }
}
