/*
 * Drives a cricket player's Animator: a bowler with switching on fires Change every five seconds,
 * and the first UI action fires Action for a bowler or a random colour trigger for a batsman.
 */
using UnityEngine;

public class CricketPlayer : CharacterBehaviour 
{
	public bool m_switchingAnimation = true;
	public bool m_batsman;
	private Animator _animator;

	void Start () 
	{
		_animator = GetComponent<Animator>();

		if (m_switchingAnimation == true && m_batsman == false)
		{
			InvokeRepeating("ChangeAnimationBowler",5f, 5f);
		}
	}

	void OnEnable()
	{		
		SceneUIHandler.ActionOne += OnAttackBtnClicked;
	}
	
	void OnDisable()
	{
		SceneUIHandler.ActionOne -= OnAttackBtnClicked;
	}
	
	void ChangeAnimationBowler()
	{
		_animator.SetTrigger(AnimatorParam.Change.ToString());
	}

    public override void Run(Vector3 _point) { }

	public override void OnAttackBtnClicked(){
		if (m_batsman == false) {
			_animator.SetTrigger (AnimatorParam.Action.ToString ());
		} 
		else 
		{
			PerformBattingAction();
		}
	}   // Attack() ends

	public override void OnSoundBtnClicked(){}
	public void PerformBattingAction()
	{
		// Integer Random.Range excludes its max, so the +1 keeps Yellow: Red is 10 and Yellow 13,
		// so Range(10, 14) gives 10 to 13.
		int _randomParam = Random.Range ((int)AnimatorParam.Red, (int)AnimatorParam.Yellow + 1);
		_animator.SetTrigger (((AnimatorParam)_randomParam).ToString());
	}
}   // class ends
