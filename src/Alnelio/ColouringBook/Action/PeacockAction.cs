/*
 * Controls a peacock that walks, flies and dances on scene UI actions. Walk and fly taps are
 * turned into world points by raycast, through Camera.main when the scan manager sees the target
 * and through the scan manager's secondary camera otherwise. Walks travel on the NavMeshAgent
 * until a polling coroutine restores idle. Flights disable the agent and chain a climb to a
 * midpoint peak with a delayed descent. A dance starts only from idle and sets the dance trigger,
 * and a coroutine plays the attached audio source twice at fixed delays.
 */
using DG.Tweening;
using Alnelio.ColouringBook.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Alnelio.ColouringBook.Action {
    public class PeacockAction : ABirdAction {
        #region ASSET PROPERTIES

        /// <summary>
        /// Dividing the flight distance by this gives the total flight time: a distance of 9 gives
        /// 6s, with 3s up and 3s down.
        /// </summary>
        private const float mTargetFlyTweenSpeed = 1.5f;
        /// <summary>
        /// The walk speed given to the agent each time a walk begins.
        /// </summary>
        private const float mTargetWalkSpeed = 2f;
        /// <summary>
        /// Limits for the peak height, which equals the flight distance as a world y: a distance of
        /// 0.2 gives 1, and a distance of 25 gives 12.
        /// </summary>
        private const float mMinFlyHeight = 1f;
        private const float mMaxFlyHeight = 12f;

        /// <summary>
        /// Seconds from the start of a dance to the first audio play.
        /// </summary>
        private const float m_danceAudioInterval = 2f;
        /// <summary>
        /// Seconds between the first and second audio plays, so the second play comes 16s after the
        /// dance starts.
        /// </summary>
        private const float m_danceAudioSecondInterval = 14f;
        #region PREDEFINED METHODS

        public PeacockAction () { }

        /// <summary>
        /// Unity calls this class's Awake, so the base setup runs only through this forward; the
        /// other lifecycle methods do the same.
        /// </summary>
        private void Awake () {
            base.Awake ();
        }

        private void Start () {
            base.Start ();
        }

        private void OnEnable () {
            base.OnEnable ();
            // Two scene actions are wired here, run to a flight and the fifth action to a dance.
            // Both are removed in OnDisable, so each enable adds exactly one handler of each.
            SceneUIHandler.ActionRun += UI_Fly;
            SceneUIHandler.ActionFive += UI_Dance;
        }

        private void OnDisable () {
            base.OnDisable ();
            SceneUIHandler.ActionRun -= UI_Fly;
            SceneUIHandler.ActionFive -= UI_Dance;
            if (mTarget_Animator != null) { mTarget_Animator.SetTrigger (mIdleTriggerName); }
            // Resets base state after the animator has been sent back to idle.
            Reset ();
        }
        #endregion

        #region SECONDARY METHODS

        /// <summary>
        /// The walk path for when the target is not visible. The ray comes from the secondary
        /// camera of the scan manager, taken from the puzzle manager when the instance is one and
        /// from the colour manager otherwise.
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
                // Only movement-plane colliders are accepted as walk targets on this path.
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
        /// <summary>
        /// Matches the Vector3 signature that ActionFive needs; the point is ignored and the
        /// parameterless dance runs.
        /// </summary>
        public void UI_Dance (Vector3 point) {
            UI_Dance();
        }
        /// <summary>
        /// The waits run in sequence: the first play comes 2s after the dance starts and the second
        /// 14s after that. The source is null-checked before each play because it is looked up
        /// again after each wait.
        /// </summary>
        private IEnumerator PlayPeacockAudioOnDelay () {
            yield return new WaitForSeconds (m_danceAudioInterval);
            if (m_audioSource != null) { m_audioSource.Play (); }

            yield return new WaitForSeconds(m_danceAudioSecondInterval);
            if (m_audioSource != null) { m_audioSource.Play (); }
        }
        public void UI_Dance () {
            // A dance starts only from idle, so repeated presses during a dance neither retrigger
            // it nor start a second audio coroutine.
            if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath)) {
                mTarget_Animator.SetTrigger (mDanceTriggerName);
                StartCoroutine (PlayPeacockAudioOnDelay ());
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
                    // The landing point is set to the initial height, and the distance below is
                    // measured to that adjusted point.
                    hit.point = new Vector3 (hit.point.x, mTarget_InitPosition.y, hit.point.z);
                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger (mFlyTriggerName);

                    float distance = Vector3.Distance (hit.point, mTarget_GO.transform.position);
                    float flyTime = distance / mTargetFlyTweenSpeed;

                    // Halfway along the line to the landing point; its y is replaced by the
                    // clamped distance on the next line, so a distance of 5 peaks at world y 5.
                    Vector3 peakPosition = mTarget_GO.transform.position + (0.5f * (hit.point - mTarget_GO.transform.position));
                    peakPosition.Set (peakPosition.x, Mathf.Clamp (distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);

                    // Faces the landing point in full 3D, so any height difference tilts the bird.
                    mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize (hit.point - mTarget_GO.transform.position), Vector3.up);
                    // The climb takes half the flight time and starts at once; the descent is
                    // scheduled separately.
                    mTarget_GO.MoveTo (peakPosition, flyTime / 2f, 0f);

                    float delay = flyTime / 2f;
                    // The descent starts when the climb ends.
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
        /// Accepted only in the idle state. Without a visible target, the walk goes through the
        /// secondary camera and the tag filter.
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
                // With a visible target, any collider within 100 units is accepted, without a tag
                // check.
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
            // Flights are allowed from idle or eating, but not while the bird is dancing or
            // walking.
            if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath) || Utils.isCurrentAnimationState (mTarget_Animator, mEatAnimationPath)) {
                if (!m_scanManager.IsTargetVisible) {
                    SecondaryFly (position);
                    return;
                }

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay (position);
                if (Physics.Raycast (ray, out hit, 100f)) {
                    // Keeps the landing at the character's initial height, as in SecondaryFly.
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
                    // The same descent as the secondary fly path.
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
        /// Waits 1s before reading remainingDistance for the first time, then checks it every 0.5s.
        /// Below 2 units the bird goes idle and the agent is turned off, leaving it short of the
        /// exact point.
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
        /// Waits delay seconds, then moves to destination over time seconds. With the callers'
        /// values, a distance of 6 gives a 2s wait followed by a 2s move.
        /// </summary>
        private IEnumerator TargetDescendTween (Vector3 destination, float time, float delay, float distance) {
            yield return new WaitForSeconds (delay);
            mTarget_GO.MoveTo (destination, time, 0f);
        }

        #endregion

        #endregion
    }
}
