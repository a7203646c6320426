/*
 * Toggles an Animator's Scale and Color bool parameters through public methods; Awake caches the
 * Animator before OnEnable first uses it.
 */
using UnityEngine;

public class TestSquare : MonoBehaviour
{

	/// <summary>
	/// Each value's ToString() is used as the Animator parameter name.
	/// </summary>
	public enum TestSquareStates { Scale, Color}
	private Animator m_animator;

	int m_type = 1;

	private void OnEnable()
	{
		// m_type starts at 1, so enabling turns Color on.
		if (m_type == 1)
			UI_SetColorAnimation();

	}

	private void Awake()
	{
		m_animator = GetComponent<Animator>();
	}

	public void UI_SetScaleAnimation()
	{
		// Color is cleared first, so only Scale stays true.
		UI_UnsetColorAnimation();
		m_animator.SetBool(TestSquareStates.Scale.ToString(), true);
	}

	public void UI_SetColorAnimation()
	{
		m_animator.SetBool(TestSquareStates.Color.ToString(), true);
	}

	public void UI_UnsetScaleAnimation()
	{
		m_animator.SetBool(TestSquareStates.Scale.ToString(), false);
	}

	public void UI_UnsetColorAnimation()
	{
		m_animator.SetBool(TestSquareStates.Color.ToString(), false);
	}

}
