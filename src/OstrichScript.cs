using System.Collections;
using UnityEngine;
using com.alnelio.edge;
using Alnelio.ColouringBook.Action;
using Alnelio.ColouringBook.Common;

/// <summary>
/// Ostrich behaviour: has no flight, so every fly request becomes a walk.
/// </summary>
public class OstrichScript : ABirdAction
{
    private const float mTargetFlyTweenSpeed = 1.5f;
    private const float mTargetWalkSpeed = 2.25f;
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
        // Fly is still subscribed because it is what redirects to walking; removed again in
        // OnDisable.
        SceneUIHandler.ActionRun += UI_Fly;
    }

    void OnDisable()
    {
        base.OnDisable();

        SceneUIHandler.ActionRun -= UI_Fly;

        // Skip the idle trigger if the animator is already gone.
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
        // Walk only from idle, so a fly request while eating does nothing here.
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
    /// Ostrich can't fly, so this method performs the same action as UI_Walk()
    /// </summary>
    /// <param name="position"></param>
    public override void UI_Fly(Vector3 position)
    {
        // Logs as an error on every fly request, then walks.
        Debug.LogError("UI_Fly: Ostrich cannot fly, so it will walk (if current state is idle)");

        UI_Walk(position);
    }


    IEnumerator GetNavMeshAgentUpdate()
    {
        // Gives the agent a second to compute its path before distance is checked.
        yield return new WaitForSeconds(1.0f);

        // Arrival counts as within 2 units, checked every half second.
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
        yield return new WaitForSeconds(delay * 5.0f / distance);

        // Move Target to normal state (Flap wings more)
        iTweenExtensions.MoveTo(mTarget_GO, destination, time, 0.0f);
    }


}
