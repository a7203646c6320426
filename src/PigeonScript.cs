/*
 * Handles taps for a bird character whose moving animator is assigned in the inspector. A run tap
 * flies it in an arc to the tapped spot, and a walk drives its NavMeshAgent there at speed 2.
 * Start sets up the target from that animator instead of calling the base Start. Flight starts
 * from idle or eating, walking only from idle.
 */
using Alnelio.ColouringBook.Action;
using Alnelio.ColouringBook.Common;
using com.alnelio.edge;
using UnityEngine;

public class PigeonScript : ABirdAction
{
	const float mTargetFlyTweenSpeed	= 1.5f;
	const float mTargetWalkSpeed		= 2f;
	const float mMinFlyHeight			= 1f;
	const float mMaxFlyHeight			= 12f;

	/// <summary>
	/// Must be assigned: Start reads its GameObject, agent and starting pose from it.
	/// </summary>
	public Animator Target_Animator;
	GameObject mFirstStillTarget_GO;
	public Animator FirstStillTarget_Animator;

	// Use this for initialization
	void Awake () 
	{
		base.Awake ();
	}

	// Use this for initialization
	new void Start () 
	{
		// Replaces the base setup rather than calling it; the agent is looked up only on the
		// animator's own object, not its children or parent.
		mTarget_Animator = Target_Animator;
		mTarget_GO = mTarget_Animator.gameObject;
		mTarget_NavMeshAgent = mTarget_GO.GetComponent<UnityEngine.AI.NavMeshAgent> ();
		mTarget_InitPosition = mTarget_GO.transform.position;
		mTarget_InitRotation = mTarget_GO.transform.rotation;

		// When isARCard is false, FirstStillTarget_Animator must be assigned, or reading its
		// gameObject throws.
		if (!isARCard) {
			mFirstStillTarget_GO = FirstStillTarget_Animator.gameObject;
		}
	}

	new void OnEnable()
	{
		base.OnEnable ();
		
		SceneUIHandler.ActionRun	+= this.UI_Fly;	
	}
	
	new void OnDisable()
	{
		base.OnDisable ();
		
		SceneUIHandler.ActionRun	-= this.UI_Fly;
		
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
		if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath, 0)
			|| Utils.isCurrentAnimationState (mTarget_Animator, mEatAnimationPath, 0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (position);
			
			if (Physics.Raycast (ray, out hit, 100)) {
				// Landing keeps the starting height, whatever height the ray hit.
				Vector3 destV3 = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
				hit.point = destV3;
				mTarget_NavMeshAgent.enabled = false;
				mTarget_Animator.SetTrigger (mFlyTriggerName);

				// Calculate tween time
				float targetDistance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
				float timeToTrack = targetDistance / mTargetFlyTweenSpeed;
				
				// Calculate height values
				Vector3 targetPos = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
				// A 3 unit trip lasts 2 s: 1 s up to an absolute world y of 3, then 1 s down.
				targetPos.Set (targetPos.x, Mathf.Clamp(targetDistance, mMinFlyHeight, mMaxFlyHeight), targetPos.z);
				
				// Calculate taget rotation towards which should facing
				mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);

				// Tween movement
				mTarget_GO.MoveTo (targetPos, timeToTrack / 2, 0);
				
				// Descend Tween after half the distance is covered
				float descendDelay = timeToTrack / 2;
				// The ascent takes half the flight time; the descent starts after it, once delay
				// has passed.
				StartCoroutine (TargetDescendTween (hit.point, timeToTrack / 2, descendDelay, targetDistance));
				CharacterPFX.ShowTouchPFX (hit.point, true);

				Handheld.Vibrate ();

				// UI_Walk does not call HideFood; only a flight does.
				HideFood();
			}
		}
	}
	
	System.Collections.IEnumerator GetNavMeshAgentUpdate()
	{
		yield return new WaitForSeconds(1.0f);
		
		// The arrival threshold is 1 unit; the first check comes after 1 s, then every 0.5 s.
		while(mTarget_NavMeshAgent.remainingDistance > 1.0f)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		mTarget_Animator.SetTrigger(mIdleTriggerName);
		
		mTarget_NavMeshAgent.enabled = false;
	}

	System.Collections.IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
	{
		yield return new WaitForSeconds (delay);
		mTarget_GO.MoveTo (destination, time, 0f);
	}
}
