/*
 * Raises a UnityEvent on a left click that is not the end of a drag. The begin-drag and end-drag
 * callbacks set and clear a flag that OnPointerClick checks, and Press fires only while the object
 * is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace com.alnelio.edge
{
    public class CustomButton : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        private void Press()
        {
            // Skips the event for a click that reaches an object that is inactive in the
            // hierarchy.
            if (!gameObject.activeInHierarchy)
                return;

            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            // A release that ends a drag can still be delivered as a click before OnEndDrag clears
            // this flag, so drags do not count as presses.
            if (m_isDragging)
                return;

            Press();
        }

        public void UI_Test()
        {

        }


        bool m_isDragging;

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            m_isDragging = true;
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            m_isDragging = false;
        }

        /// <summary>
        /// Left empty on purpose. Unity's event system only makes an object the drag target if it
        /// implements IDragHandler, so without this the begin-drag and end-drag callbacks would
        /// never arrive.
        /// </summary>
        void IDragHandler.OnDrag(PointerEventData eventData)
        {
        }
    }
}
