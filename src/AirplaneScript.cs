/*
 * Moves the object to a tapped point on a surface with the movement-plane tag. It climbs to a
 * point over the midway spot, then descends onto the target at its starting height. Sound loops
 * during the flight, and when isHelicopter is set the animator gets rotor and idle triggers.
 * OnEnable captures components and the starting pose and subscribes the handlers that OnDisable
 * removes. ShipScript overrides the tap handler with a single level glide.
 */
using System.Collections;
using com.alnelio.edge;
using UnityEngine;
using UnityEngine.AI;

public class AirplaneScript : CharacterBehaviour {
	protected bool				mFlying;
	/// <summary>
	/// Pending descent coroutine, kept so that a new tap can stop it before starting its own.
	/// </summary>
	protected Coroutine			mDescend_CR;
	public AudioClip			audioClip;
	protected AudioSource		m_audioSource;

	protected NavMeshAgent	mTarget_NavMeshAgent;
	protected Vector3		mTarget_InitPosition;
	protected Quaternion	mTarget_InitRotation;
	protected GameObject	mTarget_GO;
	protected Animator		mTarget_Animator;
	
	protected const float mTargetFlyTweenSpeed	= 1.5f;
	protected const float mTargetWalkSpeed		= 3f;
	
	protected const float mMinFlyHeight			= 1f;
	protected const float mMaxFlyHeight			= 10f;
	public bool isHelicopter;

	public void AnimateHelicopter(bool flying)
	{
		if (flying)
		{
			mTarget_Animator.SetTrigger("rotor");
			UI_PlayAudio();
		}
		else
		{
			mTarget_Animator.SetTrigger("idle");
			m_audioSource.Stop();
		}
	}

	/// <summary>
	/// Takes the first NavMeshAgent found on this object, then in its children, then on its parent.
	/// </summary>
	public void Init()
	{
		mTarget_Animator = GetComponent<Animator>();
		mTarget_GO = transform.gameObject;
		mTarget_NavMeshAgent = mTarget_GO.GetComponent<NavMeshAgent>();

		if (mTarget_NavMeshAgent == null) {
			mTarget_NavMeshAgent = mTarget_GO.GetComponentInChildren<NavMeshAgent>();
		}

		if (mTarget_NavMeshAgent == null) {
			mTarget_NavMeshAgent = mTarget_GO.transform.parent.GetComponent<NavMeshAgent>();
		}

		// Runs on each enable, so the starting pose is wherever the object stands at that moment.
		mTarget_InitPosition = mTarget_GO.transform.position;
		mTarget_InitRotation = mTarget_GO.transform.rotation;
	}

	private void UI_Reset() 
	{
		if (mTarget_GO == null)
			return;
		
		mTarget_GO.transform.position = mTarget_InitPosition;
		mTarget_GO.transform.rotation = mTarget_InitRotation;
		mTarget_NavMeshAgent.enabled = false;
		mFlying = false;
		
		iTween.Stop ();
	}

	protected void OnEnable()
	{
		Init ();
		m_audioSource = GetComponent<AudioSource> ();
		
		// Each enable adds one subscription, and OnDisable removes it so a re-enabled object does
		// not handle each tap twice. Since UI_Run is virtual, a ShipScript subscribes its override
		// here.
		SceneUIHandler.ActionRun += this.UI_Run;
		SceneUIHandler.ActionOne += this.UI_Move;
	}
	
	protected void OnDisable()
	{
		m_audioSource.Stop();
		SceneUIHandler.ActionRun -= this.UI_Run;
		SceneUIHandler.ActionOne -= this.UI_Move;
	}

	private System.Collections.IEnumerator GetNavMeshAgentUpdate()
	{
		yield return new WaitForSeconds(1.0f);
		
		while(mTarget_NavMeshAgent.remainingDistance > 2.0f)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		mTarget_NavMeshAgent.enabled = false;
	}
	
	private System.Collections.IEnumerator TargetDescendTween(Vector3 destination, float time, float delay, float distance)
	{
		// The descent starts when the climb of delay seconds ends; mFlying drops as soon as the
		// descent starts.
		yield return new WaitForSeconds (delay);
		transform.gameObject.MoveTo(destination, time, 0, iTween.EaseType.easeOutCubic);
		mFlying = false;

        // Sound stops when the descent tween ends.
        yield return new WaitForSeconds (time);
        // Any later tap would have stopped this coroutine in UI_Run, so mFlying is still false
        // here and AnimateHelicopter takes its idle branch.
        if(isHelicopter)
            AnimateHelicopter(mFlying);
        else
           m_audioSource.Stop();
    }
	
	protected virtual void UI_Run(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) 
		{
			// Only hits on objects with the movement-plane tag start a flight; anything else is
			// ignored.
			if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
			{
				mFlying = true;
				if (isHelicopter)
					AnimateHelicopter(mFlying);
				else
					UI_PlayAudio();

				// Calculate tween time
				Vector3 destV3 = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
				hit.point = destV3;
				// An enabled agent would also move the transform, so it is off while the tweens
				// run.
				mTarget_NavMeshAgent.enabled = false;

				float targetDistance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
				// At 1.5 speed a 9 unit trip takes 6 s: 3 s up, then 3 s down.
				float timeToTrack = targetDistance / mTargetFlyTweenSpeed;

				// Calculate height values
				Vector3 targetPos = mTarget_GO.transform.position + 0.5f * (hit.point - mTarget_GO.transform.position);
				// The apex y is the distance clamped to 1..10 as an absolute world height, not an
				// offset: a 4 unit trip peaks at y 4, a 25 unit trip at y 10.
				targetPos.Set (targetPos.x, Mathf.Clamp(targetDistance, mMinFlyHeight, mMaxFlyHeight), targetPos.z);

				// Calculate taget rotation towards which should facing
				mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);

				// Tween movement
				mTarget_GO.MoveTo(targetPos, timeToTrack / 2, 0);
				
				// Descend Tween after half the distance is covered
				float descendDelay = timeToTrack / 2;
				// A descent still pending from an earlier tap is stopped, so it cannot pull the
				// vehicle back or silence it during this flight.
				if (mDescend_CR != null)
					StopCoroutine(mDescend_CR);
				mDescend_CR = StartCoroutine(TargetDescendTween(hit.point, timeToTrack/2, descendDelay , targetDistance));
				CharacterPFX.ShowTouchPFX(hit.point, false);

				Handheld.Vibrate();
			}
		}
	}
	protected virtual void UI_Move()
	{
		Debug.LogError("ui move");
		SceneUIHandler.Instance.UI_GetMovePanel().SetActive(true);
	}
	/// <summary>
	/// Loops the clip until Stop is called; with no clip assigned nothing starts and current
	/// playback is left alone.
	/// </summary>
	public void UI_PlayAudio()
	{
		if (audioClip != null) 
		{
			m_audioSource.clip = audioClip;
			m_audioSource.loop = true;
			m_audioSource.Play();
		}
	}
}
public class ShipScript : AirplaneScript
{	
	 public bool isShip;

	protected override void  UI_Run(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) 
		{
			if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
			{
				mFlying = true;
				// Calculate tween time
				Vector3 destV3 = new Vector3(hit.point.x, mTarget_InitPosition.y, hit.point.z);
				hit.point = destV3;
				mTarget_NavMeshAgent.enabled = false;

				float targetDistance = Vector3.Distance(hit.point, mTarget_GO.transform.position);
				float timeToTrack = targetDistance / mTargetFlyTweenSpeed;

				// Calculate taget rotation towards which should facing
				mTarget_GO.transform.rotation = Quaternion.LookRotation (Vector3.Normalize(hit.point - mTarget_GO.transform.position), Vector3.up);
				// One tween over the full timeToTrack at the starting height: a 9 unit trip takes
				// 6 s, with no climb or sound.
				mTarget_GO.MoveTo(hit.point, timeToTrack, 0);
				
				CharacterPFX.ShowTouchPFX(hit.point, true);

				Handheld.Vibrate();
			}
		}
	}
}
