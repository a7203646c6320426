using System.Collections;
using UnityEngine;
using Alnelio.ColouringBook.Action;
using Alnelio.ColouringBook.Common;
using com.alnelio.edge;

/// <summary>
/// Duck behaviour: walks by nav mesh to a tapped point, or flies there in an up-then-down arc.
/// </summary>
public class DuckScript : ABirdAction
{
    private const float mTargetFlyTweenSpeed = 1.5f;
    private const float mTargetWalkSpeed = 1.5f;
    private const float mMinFlyHeight = 1.0f;
    private const float mMaxFlyHeight = 10.0f;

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
        // Fly is the action raised by the scene UI, so the subscription is paired with the removal
        // in OnDisable to avoid duplicate calls after re-enabling.
        SceneUIHandler.ActionRun += UI_Fly;
    }

    void OnDisable()
    {
        base.OnDisable();

        SceneUIHandler.ActionRun -= UI_Fly;

        // Animator may already be destroyed when the object is torn down, hence the null check.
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
        // Walk is ignored unless the duck is idle, so taps during another action do nothing.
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
    public override void UI_Fly (Vector3 position)
    {
        // Fly is allowed from idle or eating, unlike walk.
        if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath) || Utils.isCurrentAnimationState(mTarget_Animator, mEatAnimationPath)) // IF  Idle or Eat state is active
        {
            RaycastHit _hit;
            Ray _ray = Camera.main.ScreenPointToRay(position);

            if (Physics.Raycast(_ray, out _hit, 100.0f))
            {
                // We compute this because the raycast point depends on hight of plane and not target height
                _hit.point = new Vector3(_hit.point.x, mTarget_InitPosition.y, _hit.point.z);

                // The agent is turned off so it does not fight the tween that moves the transform
                // directly.
                mTarget_NavMeshAgent.enabled = false;
                mTarget_Animator.SetTrigger(mFlyTriggerName);

                float distance = Vector3.Distance(_hit.point, mTarget_GO.transform.position);
                // Flight time scales with distance; 6 units at 1.5 per second gives 4 seconds, 2
                // up and 2 down.
                float _targetTime = distance / mTargetFlyTweenSpeed;

                Vector3 _targetPosition = mTarget_GO.transform.position + 0.5f * (_hit.point - mTarget_GO.transform.position);
                // Peak height equals ground distance, clamped to 1..10; a 0.5 unit hop still rises
                // to 1, a 20 unit flight stops at 10.
                _targetPosition.Set(_targetPosition.x, Mathf.Clamp(distance, mMinFlyHeight, mMaxFlyHeight), _targetPosition.z);

                mTarget_GO.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(_hit.point - mTarget_GO.transform.position), Vector3.up);
                iTweenExtensions.MoveTo(mTarget_GO, _targetPosition, _targetTime / 2.0f, 0.0f);

                float _finalDelay = _targetTime / 2.0f;

                // Descent waits the climb's delay; for 6 units that is 2 seconds.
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

        // The first check waits a second so the agent has a computed path before remainingDistance
        // is read.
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
        iTweenExtensions.MoveTo(mTarget_GO, destination, time, 0.0f, iTween.EaseType.easeOutCubic);
    }


}
