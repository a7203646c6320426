/*
 * Wraps a Dropdown with three visual states: Default shows the placeholder caption, Clicked turns
 * on the background while the list is open, and Selected keeps the filled caption colour. A
 * pointer press enters Clicked, and 0.1 seconds later Update starts watching the child count. When
 * the count is back at m_initialChildCount, the list is taken as closed, and OnFocusChanged picks
 * Default or Selected from the caption text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SyDropdown : MonoBehaviour, IPointerDownHandler {

	public string m_captionString;
	public Dropdown m_captionText;
	public Image m_dropDownBG;
	public Image m_dividerImg;
	public Color m_filledColor, m_normalColor;
	/// <summary>
	/// Number of children while the list is closed; Update compares against it to detect that the
	/// open list has gone.
	/// </summary>
	public int m_initialChildCount;
	public bool IsClicked;

	private State m_state;
	private bool m_timer;

	public State DropdownState
	{
		get
		{
			return m_state;
		}
		set
		{
			m_state = value;
			switch (m_state)
			{
				case State.Default:
					{
						m_captionText.captionText.text = m_captionString;
						m_dropDownBG.enabled = false;
						m_captionText.captionText.color = m_normalColor;
						m_dividerImg.color = Color.white;
						break;
					}
				case State.Clicked:
					{
						m_dropDownBG.enabled = true;
						m_captionText.captionText.color = m_filledColor;
						m_dividerImg.color = m_normalColor;
						break;
					}
				case State.Selected:
					{
						m_dropDownBG.enabled = false;
						m_captionText.captionText.color = m_filledColor;
						m_dividerImg.color = Color.white;
						break;
					}
                default:
                    break;
			}
		}
	}

	[System.Serializable]
	public enum State{
		Default,
		Clicked,
		Selected
	}

	public void Init(){
		IsClicked = false;
		DropdownState = State.Default;
	}

	void Update()
	{
		if (DropdownState == State.Clicked)
		{
			if (m_timer)
			{
				if (transform.childCount == m_initialChildCount)
				{
					OnFocusChanged();
				}
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		IsClicked = false;
		DropdownState = State.Clicked;
		// The delay keeps Update from comparing the child count before the opened list has been
		// added.
		Invoke("StartTimer", 0.1f);
	}

	void StartTimer(){
		m_timer = true;
	}

	public void OnFocusChanged(){
		// A caption still equal to the placeholder string means nothing was chosen.
		if (m_captionText.captionText.text == m_captionString)
		{
			DropdownState = State.Default;
		}
		else
		{
			DropdownState = State.Selected;
		}
		m_timer = false;
		// Set to true only here, after focus has left; presses and Init reset it.
		IsClicked = true;
	}

	public bool IsFilled(){
		if (m_captionText.captionText.text != m_captionString)
			return true;
		else
			return false;
	}

	public void Focus()
	{
		GetComponent<Dropdown>().Show();
	}

	public string Value()
	{
		return m_captionText.captionText.text;
	}

	public void WrongFillUp()
	{
		m_dividerImg.color = Color.red;
	}
}
