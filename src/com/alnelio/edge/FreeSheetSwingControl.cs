/*
 * Controls a swing that plays once per activation when an object tagged "Character" hits it.
 * OnEnable restores the start rotation and resets the animator to its "empty" trigger. The first
 * qualifying collision plays "swing". UI_SetCharacterGravity drops the linked character by setting
 * its gravity scale to 100.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

namespace com.alnelio.edge
{
    public class FreeSheetSwingControl : MonoBehaviour
    {
        public Rigidbody2D characterRbd2D;
        private Animator m_swingAnimator;
        private RectTransform m_GO_RT;

        private bool m_playedSwingAnimation;

        private Quaternion m_initialRotation;

        private const string m_emptyTriggerName = "empty";
        private const string m_swingTriggerName = "swing";
        private const string m_characterWithColliderTagName = "Character";

        private void OnEnable()
        {
            // On first activation Awake has already run, so m_GO_RT and the stored rotation are
            // set.
            m_GO_RT.localRotation = m_initialRotation;
            m_playedSwingAnimation = false;

            if (m_swingAnimator != null)
            {
                // Both triggers are reset before "empty" is set, so a trigger still pending from
                // the last activation does not fire.
                m_swingAnimator.ResetTrigger(m_emptyTriggerName);
                m_swingAnimator.ResetTrigger(m_swingTriggerName);
                m_swingAnimator.SetTrigger(m_emptyTriggerName);
            }
        }

        private void Awake()
        {
            m_GO_RT = GetComponent<RectTransform>();
            m_initialRotation = m_GO_RT.localRotation;
            m_swingAnimator = GetComponent<Animator>();
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // The flag allows one swing per activation; later collisions are ignored until
            // OnEnable clears it.
            if (collision.gameObject.tag == m_characterWithColliderTagName && !m_playedSwingAnimation)
            {
                m_playedSwingAnimation = true;
                PlaySwingAnimation();
            }
        }

        public void UI_SetCharacterGravity()
        {
            characterRbd2D.gravityScale = 100;
        }

        public void PlaySwingAnimation()
        {
            // Clearing both triggers leaves only "swing" pending, even if "empty" has not been
            // used yet.
            m_swingAnimator.ResetTrigger(m_emptyTriggerName);
            m_swingAnimator.ResetTrigger(m_swingTriggerName);
            m_swingAnimator.SetTrigger(m_swingTriggerName);
        }
    }
}
