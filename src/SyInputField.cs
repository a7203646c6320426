/*
 * Manages an input field's placeholders: a press on an empty field swaps the large placeholder for
 * a small one and tints the optional divider, and OnFocusChanged swaps them back if the field is
 * still empty. IsClicked becomes true only after focus has left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SyInputField : MonoBehaviour, IPointerDownHandler {

	public InputField m_mainText;
	public Text m_placeHolder;
	public Text m_placeHolderSmall;
	public Image m_divider;
	public Color m_filledColor;

	public bool IsClicked;
	public void Init(){

		m_placeHolderSmall.gameObject.SetActive(false);
		m_placeHolder.gameObject.SetActive(true);
		m_mainText.text = string.Empty;
		IsClicked = false;
		if (m_divider != null)
		{
			m_divider.color = Color.white;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		IsClicked = false;
		// Only an empty field switches placeholders; when text is already present, the press only
		// resets IsClicked.
		if (m_mainText.text == string.Empty)
		{
			m_placeHolderSmall.gameObject.SetActive(true);
			m_placeHolder.gameObject.SetActive(false);
			if (m_divider != null)
			{
				m_divider.color = m_filledColor;
			}
		}
	}

	public void OnFocusChanged()
	{
		if (m_mainText.text == string.Empty)
		{
			m_placeHolderSmall.gameObject.SetActive(false);
			m_placeHolder.gameObject.SetActive(true);
		}
		if (m_divider != null)
		{
			m_divider.color = Color.white;
		}
		IsClicked = true;
	}

	public bool IsFilled(){
		if (m_mainText.text != string.Empty)
			return true;
		else
			return false;
	}

	public void Focus()
	{
		GetComponent<InputField>().Select();
	}

	public string Value()
	{
		return m_mainText.text;
	}

	public void WrongFillUp()
	{
		m_divider.color = Color.red;
	} 
}
