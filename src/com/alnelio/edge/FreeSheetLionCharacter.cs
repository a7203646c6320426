/*
 * Records the character's local position and rotation in Awake. It restores them, with gravity set
 * to zero, each time the object is enabled or stops being rendered. The character therefore stays
 * still until something else raises its gravity scale, such as
 * FreeSheetSwingControl.UI_SetCharacterGravity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

namespace com.alnelio.edge
{
    public class FreeSheetLionCharacter : MonoBehaviour
    {
        private Quaternion m_initialRotation;
        private Vector3 m_initialPosition;
        private RectTransform m_GO_RT;
        private Rigidbody2D m_rbd2D;

        private void Awake()
        {
            m_rbd2D = GetComponent<Rigidbody2D>();
            m_GO_RT = GetComponent<RectTransform>();
            m_initialRotation = m_GO_RT.localRotation;
            m_initialPosition = m_GO_RT.localPosition;
        }

        private void OnBecameInvisible()
        {
            Reset();
        }

        private void OnEnable()
        {
            Reset();
        }

        private void Reset()
        {
            m_GO_RT.localRotation = m_initialRotation;
            m_GO_RT.localPosition = m_initialPosition;
            // Zero gravity keeps the restored character from falling again straight away.
            m_rbd2D.gravityScale = 0;
        }
    }
}
