/*
 * Drives a sparrow model with the same walk and fly flow as the pigeon action. Walks go over the
 * navmesh from Idle and end near the goal. Flights are iTween arcs from Idle or Eat that land at
 * the starting height. It flies faster (3.5 units/s) and lower (peak y at most 8), walks slower
 * (2.0), and takes two still-target animators. The tap ray's camera depends on whether the scanned
 * target is visible, and only UI_Fly listens to ActionRun here.
 */
using System.Collections;
using System.Collections.Generic;
using Alnelio.ColouringBook.Common;
using com.alnelio.edge;
using UnityEngine;
using UnityEngine.AI;

namespace Alnelio.ColouringBook.Action
{
    public class SparrowAction : ABirdAction
    {
        /// <summary>
        /// Flight time is distance/3.5, so a 7-unit flight takes 2 s: 1 s up and 1 s down.
        /// </summary>
        private const float mTargetFlyTweenSpeed = 3.5f;
        private const float mTargetWalkSpeed = 2.0f;

        private const float mMinFlyHeight = 1.0f;
        private const float mMaxFlyHeight = 8.0f;

        /// <summary>
        /// Inspector fields read in Start; all three animators must be set, because Start
        /// dereferences each one.
        /// </summary>
        public Animator Target_Animator;
        private GameObject mFirstStillTarget_GO;
        public Animator FirstStillTarget_Animator;
        private GameObject mSecondStillTarget_GO;
        public Animator SecondStillTarget_Animator;


        public SparrowAction()
        {
        }

        // Use this for initialization
        void Awake()
        {
            base.Awake();
        }

        void Start()
        {
            mTarget_Animator = Target_Animator;
            mTarget_GO = mTarget_Animator.gameObject;
            mTarget_NavMeshAgent = mTarget_GO.GetComponent<NavMeshAgent>();
            mTarget_InitPosition = mTarget_GO.transform.position;
            mTarget_InitRotation = mTarget_GO.transform.rotation;
            mFirstStillTarget_GO = FirstStillTarget_Animator.gameObject;
            mSecondStillTarget_GO = SecondStillTarget_Animator.gameObject;
        }

        void OnEnable()
        {
            base.OnEnable();
            SceneUIHandler.ActionRun += UI_Fly;
        }

        void OnDisable()
        {
            base.OnDisable();
            SceneUIHandler.ActionRun -= UI_Fly;
            // OnDisable can run before Start has set the animator, hence this check; Reset has its
            // own null guard.
            if (mTarget_Animator != null)
            {
                mTarget_Animator.SetTrigger(mIdleTriggerName);
            }
            Reset();
        }

        private void SecondaryRun(Vector3 position)
        {
            // If the current scan manager is not a PuzzleScanManager, the secondary camera is
            // taken from the ColorScanManager cast instead.
            var puzzleScanManager = Manager<ScanManager>.Instance as PuzzleScanManager;
            var colorScanManager = Manager<ScanManager>.Instance as ColorScanManager;

            Camera cam;

            if(puzzleScanManager == null)
            {
                cam = colorScanManager.GetSecondaryCameraComponent();
            }
            else
            {
                cam = puzzleScanManager.GetSecondaryCameraComponent();
            }

            var ray = cam.ScreenPointToRay(position);
            if (Physics.Raycast(ray, out var hit))
            {
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // Walks keep the hit point's height, unlike flights.
                    mTarget_NavMeshAgent.enabled = true;
                    mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                    mTarget_NavMeshAgent.SetDestination(hit.point);
                    mTarget_Animator.SetTrigger(mWalkTriggerName);

                    // The walk ends through this coroutine, which also sets the animator back to
                    // idle.
                    StartCoroutine(GetNavMeshAgentUpdate());
                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();
                }
            }
        }

        private void SecondaryFly(Vector3 position)
        {
            var puzzleScanManager = Manager<ScanManager>.Instance as PuzzleScanManager;
            var colorScanManager = Manager<ScanManager>.Instance as ColorScanManager;

            Camera cam;

            if(puzzleScanManager == null)
            {
                cam = colorScanManager.GetSecondaryCameraComponent();
            }
            else
            {
                cam = puzzleScanManager.GetSecondaryCameraComponent();
            }

            var ray = cam.ScreenPointToRay(position);
            if (Physics.Raycast(ray, out var hit))
            {
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    // The landing point keeps the model's starting height, whatever the height of
                    // the hit.
                    hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);

                    mTarget_NavMeshAgent.enabled = false;
                    mTarget_Animator.SetTrigger(mFlyTriggerName);

                    var distance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                    var tweenTime = distance / mTargetFlyTweenSpeed;

                    var peakPosition = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                    // On this hidden-target path the peak is distance/2.5 clamped to 1..8. A
                    // 7-unit flight peaks at y 2.8 and a 2-unit flight at y 1, lower than on the
                    // visible-target path.
                    peakPosition.Set(peakPosition.x, Mathf.Clamp(distance/2.5f, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                    mTarget_GO.MoveTo(peakPosition, tweenTime / 2, 0.0f);

                    var delay = tweenTime / 2;
                    // The descent waits the climb time, half the flight.
                    StartCoroutine(TargetDescendTween(hit.point, tweenTime / 2 , delay, distance));

                    CharacterPFX.ShowTouchPFX(hit.point);
                    Handheld.Vibrate();

                    HideFood();
                }
            }
        }

        public void UI_Eat()
        {
            base.UI_Eat();
        }

        public override void UI_Walk(Vector3 position)
        {
            // Walks start only from the Idle state on layer 0; taps in any other state are
            // ignored.
            if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath, 0))
            {
                if (!m_scanManager.IsTargetVisible)
                {
                    SecondaryRun(position);
                }
                else
                {
                    var ray = Camera.main.ScreenPointToRay(position);
                    // On the visible-target path the ray is 100 units long, accepts any collider
                    // and has no tag check.
                    if (Physics.Raycast(ray, out var hit, 100.0f))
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

        public override void UI_Fly(Vector3 position)
        {
            // Flights may start from Idle or Eat, so a tap interrupts eating; taps in any other
            // state are ignored.
            if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath, 0) ||
                Utils.isCurrentAnimationState(mTarget_Animator, mEatAnimationPath, 0))
            {
                if (!m_scanManager.IsTargetVisible)
                {
                    SecondaryFly(position);
                }
                else
                {
                    var ray = Camera.main.ScreenPointToRay(position);
                    if (Physics.Raycast(ray, out var hit, 100.0f))
                    {
                        hit.point = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);

                        mTarget_NavMeshAgent.enabled = false;
                        mTarget_Animator.SetTrigger(mFlyTriggerName);

                        var distance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
                        var tweenTime = distance / mTargetFlyTweenSpeed;

                        var peakPosition = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
                        // Here the peak is the full distance clamped to 1..8, so the same 7-unit
                        // flight peaks at y 7, and any flight of 8 units or more peaks at y 8.
                        peakPosition.Set(peakPosition.x, Mathf.Clamp(distance, mMinFlyHeight, mMaxFlyHeight), peakPosition.z);
                        mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
                        mTarget_GO.MoveTo(peakPosition, tweenTime / 2, 0.0f);

                        var delay = tweenTime / 2;
                        // Because the delay equals the climb time, the descent starts as the climb
                        // ends, for example at 1 s for 7 units.
                        StartCoroutine(TargetDescendTween(hit.point, tweenTime / 2 , delay, distance));

                        CharacterPFX.ShowTouchPFX(hit.point);
                        Handheld.Vibrate();

                        HideFood();
                    }
                }
            }
        }

        private IEnumerator GetNavMeshAgentUpdate()
        {
            // After a 1 s wait, this polls every 0.5 s. Once remainingDistance is 2 units or less,
            // it sets Idle and turns the agent off, so the sparrow stops up to 2 units short of
            // the tap.
            yield return new WaitForSeconds(1.0f);
            while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
            {
                yield return new WaitForSeconds(0.5f);
            }

            mTarget_Animator.SetTrigger(mIdleTriggerName);
            mTarget_NavMeshAgent.enabled = false;
        }

        private IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            yield return new  WaitForSeconds(delay);
            // Same call as the pigeon's descent, with no ease type passed.
            mTarget_GO.MoveTo(destination, time, 0.0f);
        }
    }
}
