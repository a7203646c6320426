using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// An answer tile of the addition game. Dropped on the answer slot it hands its value to
/// AddManager.CheckAnswer; a right tile is hidden until the next question, any tile goes back.
/// </summary>
public class AddGameDragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public int value;

	private AddManager m_manager;
	private Vector3 m_startPos;

	void Start()
	{
		m_manager = FindObjectOfType<AddManager> ();
	}

	public void OnBeginDrag(PointerEventData data)
	{
		m_startPos = transform.position;
	}

	public void OnDrag(PointerEventData data)
	{
		transform.position = data.position;
	}

	public void OnEndDrag(PointerEventData data)
	{
		// AssignQuestion enables the tile's Image and Text again for the next question.
		if (data.pointerEnter == m_manager.m_finalAnsTxt.gameObject && m_manager.CheckAnswer (value)) {
			GetComponent<Image> ().enabled = false;
			GetComponentInChildren<Text> ().enabled = false;
		}
		transform.position = m_startPos;
	}
}
