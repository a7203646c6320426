using System.Collections;
using UnityEngine;
using Alnelio.ColouringBook.Action;
using Alnelio.ColouringBook.Common;
using com.alnelio.edge;

/// <summary>
/// Parrot behaviour: slowest walker, flight arc up to height 12.
/// </summary>
public class ParrotScript : ABirdAction
{
    private const float mTargetFlyTweenSpeed = 1.5f;
    private const float mTargetWalkSpeed = 1.25f;
    private const float mMinFlyHeight = 1.0f;
    private const float mMaxFlyHeight = 12.0f;

    // Use this for initialization
    private void Awake()
    {

        base.Awake();
    }

    // Use this for initialization
    private void Start()
    {
        base.Start();
    }

    void OnEnable()
    {
        base.OnEnable();
        // Paired with the removal in OnDisable to keep a single subscription.
        SceneUIHandler.ActionRun += UI_Fly;
    }

    void OnDisable()
    {
        base.OnDisable();

        SceneUIHandler.ActionRun -= UI_Fly;

        if (mTarget_Animator != null)
            mTarget_Animator.SetTrigger(mIdleTriggerName);

        Reset();
    }

    public void UI_Eat()
    {
        base.UI_Eat();
    }


    /// <summary>
    /// Interface to perform walk action on the UI - UI_Walk
    /// </summary>
    /// <param name="position"></param>
    public override void UI_Walk(Vector3 position)
    {
        // Logs as an error on every walk request, before the idle check.
        Debug.LogError("UI_Walk");

        // Walk starts only from idle.
        if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath))              // IF  Idle state is active
        {
            RaycastHit _hit;
            Ray _ray = Camera.main.ScreenPointToRay(position);

            if (Physics.Raycast(_ray, out _hit, 100.0f))
            {
                mTarget_NavMeshAgent.enabled = true;
                mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
                mTarget_NavMeshAgent.SetDestination(_hit.point);

                mTarget_Animator.SetTrigger(mWalkTriggerName);

                StartCoroutine(GetNavMeshAgentUpdate());

                CharacterPFX.ShowTouchPFX(_hit.point);

                Handheld.Vibrate();
            }
        }
    }


    /// <summary>
    /// Interface to perform fly action on the UI - UI_Fly
    /// </summary>
    /// <param name="position"></param>
    /// Note : Targets start flying rom their initial Y position, no need to set Y value again after 
    /// raycast hit
    public override void UI_Fly(Vector3 position)
    {
        // Fly allowed from idle or eat.
        if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath) || Utils.isCurrentAnimationState(mTarget_Animator, mEatAnimationPath)) // IF  Idle or Eat state is active
        {
            RaycastHit _hit;
            Ray _ray = Camera.main.ScreenPointToRay(position);

            if (Physics.Raycast(_ray, out _hit, 100.0f))
            {
                // We compute this because the raycast point depends on hight of plane and not target height
                _hit.point = new Vector3(_hit.point.x, mTarget_InitPosition.y, _hit.point.z);

				// Agent off while tweening so the two movers do not conflict.
				mTarget_NavMeshAgent.enabled = false;
                mTarget_Animator.SetTrigger(mFlyTriggerName);

                float distance = Vector3.Distance(_hit.point, mTarget_GO.transform.position);
                // 12 units at 1.5 per second gives 8 seconds, 4 up and 4 down.
                float _targetTime = distance / mTargetFlyTweenSpeed;

                Vector3 _targetPosition = mTarget_GO.transform.position + 0.5f * (_hit.point - mTarget_GO.transform.position);
                // Height equals distance clamped to 1..12.
                _targetPosition.Set(_targetPosition.x, Mathf.Clamp(distance, mMinFlyHeight, mMaxFlyHeight), _targetPosition.z);

                mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(_hit.point - mTarget_GO.transform.position), Vector3.up);
                iTweenExtensions.MoveTo(mTarget_GO, _targetPosition, _targetTime / 2.0f, 0.0f);

                float _finalDelay = _targetTime / 2.0f;

                // The descent waits the climb time, half the flight.
                StartCoroutine(TargetDescendTween(_hit.point, _targetTime / 2.0f, _finalDelay, distance));

                CharacterPFX.ShowTouchPFX(_hit.point);
                Handheld.Vibrate();

                HideFood();
            }
        }
    }


    IEnumerator GetNavMeshAgentUpdate()
    {
        yield return new WaitForSeconds(1.0f);

        // Arrival is within 2 units, polled every half second after a one-second pause.
        while (mTarget_NavMeshAgent.remainingDistance > 2.0f)
        {
            yield return new WaitForSeconds(0.5f);
        }

        // Set idle and disable agent
        mTarget_Animator.SetTrigger(mIdleTriggerName);
        mTarget_NavMeshAgent.enabled = false;
    }

    IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
    {
        yield return new WaitForSeconds(delay);

        // Move Target to normal state (Flap wings more)
        iTweenExtensions.MoveTo(mTarget_GO, destination, time, 0.0f);
    }


}
