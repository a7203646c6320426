/*
 * Links BellalinUI.ActionOne to this character's Animator. A press fires the Action trigger and
 * hides the thought bubble, but only while layer 0 is in the Idle state.
 */
using UnityEngine;
using Bellalin.Action;
using DG.Tweening;

public class BellalinCharacterScript2 : CharacterBehaviour
{
    public GameObject m_thoughtBubbleGO;

    private Animator m_carAnim;
    private Animator m_anim;
    private bool m_bAnimationRunning;

    void Start()
    {
        m_anim = GetComponent<Animator>();

        // Assignment replaces any handler already stored in ActionOne.
        BellalinUI.ActionOne = OnAction_BtnClicked;

        m_thoughtBubbleGO.SetActive(true);
    }

    public void OnAction_BtnClicked()
    {
        if (m_anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            m_anim.SetTrigger(AnimatorParam.Action.ToString());
            m_thoughtBubbleGO.SetActive(false);
        }
    }

    public void ToggleBonet()
    {
        m_carAnim.SetTrigger(AnimatorParam.Action.ToString());
    }

    public void AnimationEnds()
    {
        m_bAnimationRunning = false;
    }
}
