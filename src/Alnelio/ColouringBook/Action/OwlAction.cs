/*
 * Drives a bird character in response to scene UI taps: a walk sends it over the navmesh, and a
 * flight carries it in two timed moves, first up to a peak above the midpoint and then down to the
 * tapped spot. Each tap becomes a world point by raycasting from the screen position. The ray goes
 * through Camera.main while the scan manager reports the target visible, and otherwise through the
 * scan manager's secondary camera, where only movement-plane colliders count. Walks start only
 * from idle, flights from idle or eating, and coroutines later return the animator to idle or
 * start the descent.
 */
using DG.Tweening;
using Alnelio.ColouringBook.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Alnelio.ColouringBook.Action {
    public class OwlAction : ABirdAction {
        #region ASSET PROPERTIES

        /// <summary>
        /// Total flight seconds are the flight distance divided by this, split evenly between climb
        /// and descent: a distance of 3 gives 2s, so 1s up and 1s down.
        /// </summary>
        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// Assigned to the NavMeshAgent on every walk, so a speed set elsewhere on the agent is
        /// overwritten here.
        /// </summary>
        private const float mTargetWalkSpeed = 1.75f;
        /// <summary>
        /// Bounds for the peak height, which is the flight distance used as an absolute world y: a
        /// distance of 0.4 peaks at y 1, a distance of 7 at y 7 and a distance of 30 at y 12.
        /// </summary>
        private const float mMinFlyHeight = 1f;
        private const float mMaxFlyHeight = 12f;

        #region PREDEFINED METHODS

        public OwlAction () { }

        /// <summary>
        /// Unity calls this class's own Awake, so the base setup runs only through this forward;
        /// the same holds for Start, OnEnable and OnDisable.
        /// </summary>
        private void Awake () {
            base.Awake ();
        }

        private void Start () {
            base.Start ();
        }

        /// <summary>
        /// Routes the scene's run action to a flight. The matching removal in OnDisable keeps one
        /// handler per enabled period, because each += adds another delegate.
        /// </summary>
        private void OnEnable () {
            base.OnEnable ();
            SceneUIHandler.ActionRun += UI_Fly;
        }

        private void OnDisable () {
            base.OnDisable ();
            SceneUIHandler.ActionRun -= UI_Fly;
            // The animator may already be gone during teardown, hence the null check before
            // returning it to idle.
            if (mTarget_Animator != null) { mTarget_Animator.SetTrigger (mIdleTriggerName); }
            Reset ();
        }

        #endregion

        #region SECONDARY METHODS

        /// <summary>
        /// Handles a walk tap while the tracked target is not visible. If the scan manager is a
        /// PuzzleScanManager, its secondary camera is used; otherwise the ColorScanManager cast
        /// supplies the camera.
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

            // This raycast has no distance limit, unlike the 100-unit limit in UI_Walk.
            if (Physics.Raycast (ray, out hit)) {
                // Only colliders tagged as the movement plane accept a walk here; any other hit is
                // ignored.
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString ()) {
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination (hit.point);
                    mTarget_Animator.SetTrigger (mWalkTriggerName);
                    // Started after SetDestination so the coroutine polls a path that is already
                    // requested.
                    StartCoroutine (GetNavMeshAgentUpdate ());
                    com.alnelio.edge.CharacterPFX.ShowTouchPFX (hit.point, false);
                    Handheld.Vibrate ();
                }
            }
        }

        private void SecondaryFly (Vector3 position) {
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
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString ()) {
                    // The landing y is replaced with the character's initial height, so it touches
                    // down at its starting level whatever surface the ray struck.
                    hit.point = new Vector3 (hit.point.x, mTarget_InitPosition.y, hit.point.z);
                    // The agent is switched off so it does not keep the transform on the navmesh
                    // while the bird is moved through the air.
                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger (mFlyTriggerName);

                    // The distance is measured after the landing point is flattened, so it
                    // includes any height gap between the bird and its initial level.
                    float distance = Vector3.Distance (hit.point, mTarget_GO.transform.position);
                    float flyTime = distance / mTargetFlyTweenSpeed;

                    Vector3 peakPosition = mTarget_GO.transform.position + (0.5f * (hit.point - mTarget_GO.transform.position));
                    // Set replaces y outright rather than adding it to the current height, so the
                    // peak is a world height equal to the clamped distance.
                    peakPosition.Set (peakPosition.x, Mathf.Clamp (distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);

                    // The facing comes from the full 3D direction to the landing point, so a
                    // height gap between them tilts the bird.
                    mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize (hit.point - mTarget_GO.transform.position), Vector3.up);
                    mTarget_GO.MoveTo (peakPosition, flyTime / 2f, 0f);

                    float delay = flyTime / 2f;
                    // The descent waits the climb time. For distance 6 that is 2s, after which a
                    // 2s move to the landing point is started.
                    StartCoroutine (TargetDescendTween (hit.point, flyTime / 2f, delay, distance));

                    com.alnelio.edge.CharacterPFX.ShowTouchPFX (hit.point, false);
                    Handheld.Vibrate ();

                    HideFood ();
                }
            }
        }

        #endregion

        #region PUBLIC METHODS

        public void UI_Eat () {
            base.UI_Eat ();
        }

        /// <summary>
        /// A walk starts only from idle; a tap arriving during any other animation state is
        /// dropped.
        /// </summary>
        public override void UI_Walk (Vector3 position) {
            Debug.LogError ("UI_Walk");
            if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath)) {
                if (!m_scanManager.IsTargetVisible) {
                    SecondaryRun (position);
                    return;
                }

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay (position);
                // Any collider within 100 units accepts the walk, with no tag check on this path.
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

        /// <summary>
        /// A flight can start from idle or from eating; a tap during walking or flying is dropped.
        /// </summary>
        public override void UI_Fly (Vector3 position) {
            if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath) || Utils.isCurrentAnimationState (mTarget_Animator, mEatAnimationPath)) {
                if (!m_scanManager.IsTargetVisible) {
                    SecondaryFly (position);
                    return;
                }

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay (position);
                if (Physics.Raycast (ray, out hit, 100f)) {
                    // The same flight as SecondaryFly, except that the ray comes from Camera.main,
                    // is limited to 100 units and accepts any collider.
                    hit.point = new Vector3 (hit.point.x, mTarget_InitPosition.y, hit.point.z);
                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger (mFlyTriggerName);

                    float distance = Vector3.Distance (hit.point, mTarget_GO.transform.position);
                    float flyTime = distance / mTargetFlyTweenSpeed;

                    Vector3 peakPosition = mTarget_GO.transform.position + (0.5f * (hit.point - mTarget_GO.transform.position));
                    peakPosition.Set (peakPosition.x, Mathf.Clamp (distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);

                    mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize (hit.point - mTarget_GO.transform.position), Vector3.up);
                    mTarget_GO.MoveTo (peakPosition, flyTime / 2f, 0f);

                    float delay = flyTime / 2f;
                    StartCoroutine (TargetDescendTween (hit.point, flyTime / 2f, delay, distance));

                    com.alnelio.edge.CharacterPFX.ShowTouchPFX (hit.point, false);
                    Handheld.Vibrate ();

                    HideFood ();
                }
            }
        }

        #endregion

        #region COROUTINES

        /// <summary>
        /// The opening 1s wait comes before remainingDistance is first read. After that the
        /// distance is polled every 0.5s, and the loop ends within 2 units of the goal, so the bird
        /// turns idle and the agent stops slightly short of the tapped point.
        /// </summary>
        private IEnumerator GetNavMeshAgentUpdate () {
            yield return new WaitForSeconds (1f);
            while (mTarget_NavMeshAgent.remainingDistance > 2f) {
                yield return new WaitForSeconds (0.5f);
            }
            mTarget_Animator.SetTrigger (mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        /// <summary>
        /// Waits delay seconds and then starts the move to destination over time seconds. Callers
        /// pass half the flight time for both, so the descent starts as the climb ends.
        /// </summary>
        private IEnumerator TargetDescendTween (Vector3 destination, float time, float delay, float distance) {
            yield return new WaitForSeconds (delay);
            mTarget_GO.MoveTo (destination, time, 0f);
        }

        #endregion

        #endregion
    }
}
