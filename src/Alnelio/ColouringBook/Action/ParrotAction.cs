/*
 * Controls a walking and flying bird from scene UI taps, turning each screen position into a world
 * point by raycast. When the scan manager reports the target visible, the ray uses Camera.main;
 * otherwise it uses the scan manager's secondary camera and only accepts movement-plane colliders.
 * Walks use the NavMeshAgent and end through a polling coroutine that restores idle. Flights
 * switch the agent off and run two timed moves, a climb to a peak above the midpoint started at
 * once and a descent started by a coroutine once the climb time has passed.
 */
using DG.Tweening;
using Alnelio.ColouringBook.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Alnelio.ColouringBook.Action {
    public class ParrotAction : ABirdAction {
        #region ASSET PROPERTIES

        /// <summary>
        /// A flight's duration is its distance over this speed: a distance of 6 gives 4s, made of a
        /// 2s climb and a 2s descent.
        /// </summary>
        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// The slowest walk speed among these bird actions; it is applied to the agent on each
        /// walk.
        /// </summary>
        private const float mTargetWalkSpeed = 1.25f;
        /// <summary>
        /// Clamp range for the peak height, which is taken from the flight distance: a distance of
        /// 0.5 rises to y 1, and a distance of 15 to y 12.
        /// </summary>
        private const float mMinFlyHeight = 1f;
        private const float mMaxFlyHeight = 12f;
        #region PREDEFINED METHODS

        public ParrotAction () { }

        /// <summary>
        /// Forwards to the base so its setup still runs even though Unity invokes this class's
        /// method; Start, OnEnable and OnDisable follow the same pattern.
        /// </summary>
        private void Awake () {
            base.Awake ();
        }

        private void Start () {
            base.Start ();
        }

        private void OnEnable () {
            base.OnEnable ();
            // The run action triggers a flight for this bird. It is removed again in OnDisable, so
            // repeated enables do not stack handlers.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        private void OnDisable () {
            base.OnDisable ();
            SceneUIHandler.ActionRun -= UI_Fly;
            if (mTarget_Animator != null) { mTarget_Animator.SetTrigger (mIdleTriggerName); }
            // Runs after the idle trigger so that the base reset follows the animator change.
            Reset ();
        }

        #endregion

        #region SECONDARY METHODS

        /// <summary>
        /// The walk path for when the target is not tracked. It picks the secondary camera of
        /// whichever scan manager type the shared instance is, puzzle first.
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
                // Walks are accepted only on colliders tagged as the movement plane; any other hit
                // leaves the bird where it is.
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString ()) {
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination (hit.point);
                    mTarget_Animator.SetTrigger (mWalkTriggerName);
                    // This coroutine later sets idle and disables the agent once it is within 2
                    // units of the goal.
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
                    // Landing happens at the initial height, whatever the y of the surface that
                    // was hit.
                    hit.point = new Vector3 (hit.point.x, mTarget_InitPosition.y, hit.point.z);
                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger (mFlyTriggerName);

                    float distance = Vector3.Distance (hit.point, mTarget_GO.transform.position);
                    float flyTime = distance / mTargetFlyTweenSpeed;

                    // Halfway point between the current position and the landing point; its y is
                    // then overwritten with the peak height.
                    Vector3 peakPosition = mTarget_GO.transform.position + (0.5f * (hit.point - mTarget_GO.transform.position));
                    // For a distance of 4, the peak sits at the horizontal midpoint at world y 4.
                    peakPosition.Set (peakPosition.x, Mathf.Clamp (distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);

                    // The facing is set once, before the climb, toward the landing point.
                    mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize (hit.point - mTarget_GO.transform.position), Vector3.up);
                    mTarget_GO.MoveTo (peakPosition, flyTime / 2f, 0f);

                    float delay = flyTime / 2f;
                    // The descent starts when the climb ends: for distance 3, after 1s, followed by
                    // a 1s move down.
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
        /// Only an idle bird walks. Without a visible target, the secondary-camera path handles the
        /// tap instead.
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
                // On this path, any collider within 100 units is a valid destination.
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
            // A flight may begin while idle or eating, so it can interrupt a meal.
            if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath) || Utils.isCurrentAnimationState (mTarget_Animator, mEatAnimationPath)) {
                if (!m_scanManager.IsTargetVisible) {
                    SecondaryFly (position);
                    return;
                }

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay (position);
                if (Physics.Raycast (ray, out hit, 100f)) {
                    // This mirrors SecondaryFly, but the ray comes from Camera.main and is not
                    // filtered by tag.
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
                    // Climb and descent each take flyTime / 2, and the descent coroutine waits
                    // exactly the climb time before it starts.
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
        /// A 1s wait, then a check every 0.5s until fewer than 2 units remain. The bird then goes
        /// idle and the agent is disabled, so it can stop up to 2 units short of the goal.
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
        /// Delays, then moves to the landing point over the given time. The distance argument plays
        /// no part in the timing here.
        /// </summary>
        private IEnumerator TargetDescendTween (Vector3 destination, float time, float delay, float distance) {
            yield return new WaitForSeconds (delay);
            mTarget_GO.MoveTo (destination, time, 0f);
        }

        #endregion

        #endregion
    }
}
