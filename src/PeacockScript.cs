/*
 * Handles taps for a bird character built on ABirdAction. A run tap flies it in an arc to the
 * tapped spot, the ActionFive event plays a dance with delayed sound, and UI_Walk sends it there
 * by NavMeshAgent. Flight starts only from the idle or eating state and the dance only from idle,
 * both checked on animator layer 0. OnEnable adds the fly and dance handlers after the base setup;
 * OnDisable removes them, returns the animator to idle and calls Reset.
 */
using Alnelio.ColouringBook.Action;
using Alnelio.ColouringBook.Common;
using com.alnelio.edge;
using UnityEngine;

public class PeacockScript : ABirdAction
{
	const float mTargetFlyTweenSpeed	= 1.5f;
	const float mTargetWalkSpeed		= 1.25f;
	const float mMinFlyHeight			= 1f;
	const float mMaxFlyHeight			= 12f;

	//Sound Values

	const float m_danceAudioInterval = 2f;
	const float m_danceAudioSecondInterval = 14f;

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

		SceneUIHandler.ActionRun 	+= this.UI_Fly;
		SceneUIHandler.ActionFive 	+= this.UI_Dance;
	}

	new void OnDisable()
	{
		base.OnDisable ();

		SceneUIHandler.ActionRun 	-= this.UI_Fly;
		SceneUIHandler.ActionFive 	-= this.UI_Dance;

		if (mTarget_Animator != null) 
		{
			mTarget_Animator.SetTrigger (mIdleTriggerName);
		}

		Reset ();
	}

	/// <summary>
	/// Matches the event's Vector3 signature; the tapped point is ignored.
	/// </summary>
	public void UI_Dance(Vector3 point)
	{
		this.UI_Dance ();
	}

	/// <summary>
	/// Plays the source at 2 s and again at 16 s after the dance starts, checking for a source each
	/// time.
	/// </summary>
	private System.Collections.IEnumerator PlayPeacockAudioOnDelay()
	{
		yield return new WaitForSeconds (m_danceAudioInterval);
		if (m_audioSource != null) {
			m_audioSource.Play ();
		}

		yield return new WaitForSeconds (m_danceAudioSecondInterval);
		if (m_audioSource != null) {
			m_audioSource.Play ();
		}
	}

	public void UI_Dance()
	{
		if (Utils.isCurrentAnimationState (mTarget_Animator, mIdleAnimationPath, 0)) 
		{
			mTarget_Animator.SetTrigger (mDanceTriggerName);
			// Each dance tap from idle starts its own audio coroutine, which runs to its end.
			StartCoroutine (PlayPeacockAudioOnDelay ());
		}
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
				
				// The raw hit point is used, so unlike flight the walk target keeps the height of
				// whatever was hit.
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
			|| Utils.isCurrentAnimationState (mTarget_Animator, mEatAnimationPath, 0)) 
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (position);
			
			// Any collider within 100 units is accepted; there is no tag check here.
			if (Physics.Raycast (ray, out hit, 100)) 
			{
				Vector3 destV3 = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
				hit.point = destV3;
				mTarget_NavMeshAgent.enabled = false;
				mTarget_Animator.SetTrigger (mFlyTriggerName);

				// Calculate tween time
				float targetDistance = Vector3.Distance (hit.point, mTarget_GO.transform.position);
				float timeToTrack = targetDistance / mTargetFlyTweenSpeed;

				// Calculate height values
				Vector3 targetPos = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
				// Apex y is the distance clamped to 1..12: a 20 unit trip lasts 13.3 s and peaks
				// at y 12 after 6.7 s.
				targetPos.Set (targetPos.x, Mathf.Clamp (targetDistance, mMinFlyHeight, mMaxFlyHeight), targetPos.z);

				// Calculate taget rotation towards which should facing
				mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize (hit.point - mTarget_GO.transform.position), Vector3.up);

				// Tween movement
				mTarget_GO.MoveTo (targetPos, timeToTrack / 2, 0);

				// Descend Tween after half the distance is covered
				float descendDelay = timeToTrack / 2;
				StartCoroutine (TargetDescendTween (hit.point, timeToTrack / 2, descendDelay, targetDistance));
				CharacterPFX.ShowTouchPFX (hit.point, true);

				Handheld.Vibrate ();

				HideFood();
			}
		}
	}

	System.Collections.IEnumerator GetNavMeshAgentUpdate()
	{
		yield return new WaitForSeconds(1.0f);
		
		// The first check comes after 1 s, then every 0.5 s; within 2 units the bird returns to
		// idle and the agent is switched off.
		while(mTarget_NavMeshAgent.remainingDistance > 2.0f)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		mTarget_Animator.SetTrigger(mIdleTriggerName);
		
		mTarget_NavMeshAgent.enabled = false;
	}

	System.Collections.IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
	{
		// The descent starts when the climb of delay seconds ends.
		yield return new WaitForSeconds (delay);
		mTarget_GO.MoveTo (destination, time, 0f);
	}
}
