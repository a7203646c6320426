/*
 * Moves the vehicle model to a tapped point along a tweened arc rather than the NavMesh: a climb
 * to a raised midpoint, then a descent to the target at the model's starting height.
 * SceneUIHandler.ActionRun calls UI_Fly. UI_Fly uses the main camera when the scan target is
 * visible, and otherwise SecondaryFly with the scan manager's secondary camera. Both run the same
 * arc setup. mFlying blocks new taps from the start of the climb until TargetDescendTween launches
 * the descent. Start must run first to cache the animator, object, agent and starting position.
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
    public class HelicopterAction : ATransportAction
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
            // The Animator is found on a child, and the NavMeshAgent must be on that same child
            // object.
            mTarget_Animator = GetComponentInChildren<Animator>();
            mTarget_GO = mTarget_Animator.gameObject;
            mTarget_NavMeshAgent = mTarget_GO.GetComponent<NavMeshAgent>();

            mTarget_InitPosition = mTarget_GO.transform.position;
            mTarget_InitRotation = mTarget_GO.transform.rotation;
        }

        private void OnEnable()
        {
            base.OnEnable();
            // Removed again in OnDisable, so re-enabling keeps one subscription.
            SceneUIHandler.ActionRun += UI_Fly;
        }

        private void OnDisable()
        {
            base.OnDisable();

            SceneUIHandler.ActionRun -= UI_Fly;
            Reset();
        }

        void SecondaryFly(Vector3 position)
        {
            // The puzzle manager's secondary camera is used when the instance is one, and the
            // colour manager's otherwise.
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

            if (Physics.Raycast(ray, out rayHit))
            {
                // This cast has no length limit, but only a hit tagged MovementPlane starts a
                // flight.
                if (rayHit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    mFlying = true;
                    // The hit's height is replaced by the height recorded in Start, so every
                    // flight lands back at that level whatever surface the ray hit.
                    rayHit.point = new Vector3(rayHit.point.x, mTarget_InitPosition.y, rayHit.point.z);
                    // The agent is turned off so it does not pin the object to the NavMesh while
                    // the tweens move its transform.
                    mTarget_NavMeshAgent.enabled = false;
                    float distanceToTravel = Vector3.Distance(rayHit.point, mTarget_GO.transform.position);
                    // Example: from (0,0,0) to the flattened target (6,0,8), the distance is 10
                    // and the travel time is 10 / 1.5 ≈ 6.67 s. The climb to (3,10,4) takes 3.33
                    // s, and the descent starts at 3.33 s and lasts 3.33 s.
                    float timeToTravel = distanceToTravel / mTargetFlyTweenSpeed;
                    Vector3 intermediatePos = mTarget_GO.transform.position + (0.5f * (rayHit.point - mTarget_GO.transform.position));
                    // The midpoint's y is a world height equal to the distance clamped to 1–10,
                    // not an offset from the start height.
                    intermediatePos.Set(intermediatePos.x, Mathf.Clamp(distanceToTravel, mMinFlyHeight, mMaxFlyHeight), intermediatePos.z);
                    // The model is turned once, before moving, to face the target, and it keeps
                    // that heading through both legs.
                    mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(rayHit.point - mTarget_GO.transform.position), Vector3.up);
                    mTarget_GO.MoveTo(intermediatePos, timeToTravel / 2f, 0);
                    float timeInterval = timeToTravel / 2f;
                    StartCoroutine(TargetDescendTween(rayHit.point, timeToTravel / 2f, timeInterval, distanceToTravel));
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

        }

        protected override void UI_Fly(Vector3 position)
        {
            // A tap while mFlying is set is dropped.
            if (mFlying) return;

            if (!m_scanManager.IsTargetVisible)
            {
                SecondaryFly(position);
                return;
            }

            RaycastHit rayHit;
            Ray ray = Camera.main.ScreenPointToRay(position);

            // Any collider within 100 units is accepted here, unlike SecondaryFly.
            if (Physics.Raycast(ray, out rayHit, 100))
            {
                mFlying = true;
                rayHit.point = new Vector3(rayHit.point.x, mTarget_InitPosition.y, rayHit.point.z);
                mTarget_NavMeshAgent.enabled = false;
                float distanceToTravel = Vector3.Distance(rayHit.point, mTarget_GO.transform.position);
                float timeToTravel = distanceToTravel / mTargetFlyTweenSpeed;
                Vector3 intermediatePos = mTarget_GO.transform.position + (0.5f * (rayHit.point - mTarget_GO.transform.position));
                intermediatePos.Set(intermediatePos.x, Mathf.Clamp(distanceToTravel, mMinFlyHeight, mMaxFlyHeight), intermediatePos.z);
                mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(rayHit.point - mTarget_GO.transform.position), Vector3.up);
                mTarget_GO.MoveTo(intermediatePos, timeToTravel / 2f, 0);
                float timeInterval = timeToTravel / 2f;
                StartCoroutine(TargetDescendTween(rayHit.point, timeToTravel / 2f, timeInterval, distanceToTravel));
                CharacterPFX.ShowTouchPFX(rayHit.point, false);
                Handheld.Vibrate();
            }
        }

        IEnumerator GetNavMeshAgentUpdate()
        {
            yield return new WaitForSeconds(1f);

            while (mTarget_NavMeshAgent.remainingDistance > 2)
            {
                yield return new WaitForSeconds(0.5f);
            }

            mTarget_NavMeshAgent.enabled = false;
        }

        IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
        {
            // Waits the climb time, so the descent begins when the climb ends.
            yield return new WaitForSeconds(delay);

            mTarget_GO.MoveTo(destination, time, 0f, iTween.EaseType.easeInOutSine);
            // mFlying is cleared as the descent begins, not when it ends, so a tap during the
            // descent starts a new arc from wherever the model is.
            mFlying = false;
        }
    }
}
