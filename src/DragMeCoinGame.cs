using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Place this script on the Image that you want to drag. While dragging, a copy of its sprite named
/// "icon" follows the pointer on the canvas; the drop target reads the sprite from this Image.
/// </summary>
public class DragMeCoinGame : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private GameObject m_dragIcon;

	public void OnBeginDrag(PointerEventData data)
	{
		Canvas canvas = GetComponentInParent<Canvas> ();
		m_dragIcon = new GameObject ("icon");
		m_dragIcon.transform.SetParent (canvas.transform, false);
		m_dragIcon.transform.SetAsLastSibling ();

		Image image = m_dragIcon.AddComponent<Image> ();
		image.sprite = GetComponent<Image> ().sprite;
		// The icon must not catch the pointer, or the drop would land on the icon itself.
		image.raycastTarget = false;

		OnDrag (data);
	}

	public void OnDrag(PointerEventData data)
	{
		if (m_dragIcon != null)
			m_dragIcon.transform.position = data.position;
	}

	public void OnEndDrag(PointerEventData data)
	{
		if (m_dragIcon != null)
			Destroy (m_dragIcon);
	}
}
