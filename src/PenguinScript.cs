/*
 * Gives a bird character only ground movement: the run action that makes other birds fly sends
 * this one walking instead. A walk starts only from the idle state and drives the NavMeshAgent at
 * speed 3 to the tapped point. It then polls until the bird is within 2 units, sets idle and turns
 * the agent off.
 */
using Alnelio.ColouringBook.Action;
using Alnelio.ColouringBook.Common;
using com.alnelio.edge;
using UnityEngine;

public class PenguinScript : ABirdAction
{
	const float mTargetFlyTweenSpeed	= 1.5f;
	const float mTargetWalkSpeed		= 3f;

	const float mMinFlyHeight			= 1f;
	const float mMaxFlyHeight			= 12f;

	// Use this for initialization
	void Awake () 
	{
		base.Awake ();
	}
	
	// Use this for initialization
	new void Start () 
	{
		base.Start ();
	}

	new void OnEnable()
	{
		base.OnEnable ();

		// Routes run taps to UI_Fly, which falls through to UI_Walk and its idle-state check.
		SceneUIHandler.ActionRun += this.UI_Fly;	
	}
	
	new void OnDisable()
	{
		base.OnDisable ();

		SceneUIHandler.ActionRun -= this.UI_Fly;
		
		if (mTarget_Animator != null) 
		{
			mTarget_Animator.SetTrigger (mIdleTriggerName);
		}
		
		Reset();
	}
	
	public void UI_Eat()
	{
		base.UI_Eat ();
	}

	public override void UI_Walk(Vector3 position)
	{
		Debug.LogError("UI_Walk");

		if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath, 0)) 
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(position);
			
			if(Physics.Raycast(ray, out hit, 100))
			{
				mTarget_NavMeshAgent.enabled = true;
				mTarget_NavMeshAgent.speed = mTargetWalkSpeed;
				
				mTarget_NavMeshAgent.SetDestination(hit.point);
				
				mTarget_Animator.SetTrigger(mWalkTriggerName);
				
				StartCoroutine(GetNavMeshAgentUpdate());
				CharacterPFX.ShowTouchPFX(hit.point, true);
				
				Handheld.Vibrate();
			}
		}
	}
	
	public override void UI_Fly(Vector3 position)
	{
		Debug.LogError("UI_Fly: Penguin cannot fly, so it will walk (if current state is idle)");
		UI_Walk(position);
	}
	
	System.Collections.IEnumerator GetNavMeshAgentUpdate()
	{
		yield return new WaitForSeconds(1.0f);
		
		// The first check comes after 1 s, then every 0.5 s; the agent is disabled only once the
		// remaining distance is 2 units or less.
		while(mTarget_NavMeshAgent.remainingDistance > 2.0f)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		mTarget_Animator.SetTrigger(mIdleTriggerName);
		
		mTarget_NavMeshAgent.enabled = false;
	}
	
	System.Collections.IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
	{
		yield return new WaitForSeconds (delay * 5 / distance);
		mTarget_GO.MoveTo (destination, time, 0f);
	}
}
