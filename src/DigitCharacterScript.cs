using UnityEngine;
using com.alnelio.edge;

public class DigitCharacterScript : CharacterBehaviour
{
	Animator m_animator;
	AudioSource m_audioSource;
	bool m_initAnimComplete;


	void Start()
	{
		m_animator = GetComponent<Animator>();
		m_audioSource = GetComponent<AudioSource>();
		m_initAnimComplete = false;
#if UNITY_ANDROID || UNITY_IOS
		Handheld.Vibrate();
#endif
    }

	void OnEnable()
	{
		SceneUIHandler.ActionOne += OnAttackBtnClicked;
		SceneUIHandler.ActionTwo += OnSoundBtnClicked;
		SceneUIHandler.ActionThree += OnEatBtnClicked;
	}   // OnEnable() ends
	
	void OnDisable()
	{
		SceneUIHandler.ActionOne -= OnAttackBtnClicked;
		SceneUIHandler.ActionTwo -= OnSoundBtnClicked;
		SceneUIHandler.ActionThree -= OnEatBtnClicked;
	}   // OnDisable() ends

    public override void Run(Vector3 _point) { }

	public override void OnAttackBtnClicked()
	{
		m_animator.SetTrigger(AnimatorParam.Jump.ToString());
	}

	public override void OnSoundBtnClicked()
	{
		m_animator.SetTrigger(AnimatorParam.Roll.ToString());
	}

	public void OnEatBtnClicked()
	{
		m_animator.SetTrigger(AnimatorParam.Skip.ToString());
	}
}   // class ends
