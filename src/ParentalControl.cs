/*
 * Puts a numeric code in front of opening an external link. Initialize clears the digit slots,
 * sizes the answer buffer to the code, records the requested link and shows the panel. Key and
 * delete presses fill and clear slots in order. Submit opens the link and hides the panel only
 * when every slot matches the code; otherwise it fires the wrong animation. Enabling the panel for
 * the buy-more link also shows the special offer, and disabling hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alnelio.edge;

/// <summary>
/// Parental control.
/// </summary>
public class ParentalControl : MonoBehaviour
{
	public enum URLType{InfoYoutube, FreeSheet, BuyMore, Feedback, PuzzleVideo, ColouringVideo}
	private enum AnimatorParameter{wrong,right}

	public string m_infoYoutubeURL;
	public string m_freeSheetURL="http://www.vendor.example/pages/edge", buyMoreURL=string.Empty;
	private string feedbackURL=string.Empty;
    private string PuzzleVideoURL = "https://www.youtube.com/watch?v=APb4HghUad4";
	private string ColouringVideoURL = "https://www.youtube.com/watch?v=BpO-kor7FQw";
	public RectTransform SpecialOffer_RT;
	public Animator m_anim;
	public int[] m_password;
	public Text[] m_text;
	/// <summary>
	/// The count of digits entered, which is also the index of the next slot to fill.
	/// </summary>
	private int counter;
	private int[] m_answer;
	private URLType m_selectedUrl;

	void Start(){
		feedbackURL="https://play.google.com/store/apps/details?id=com.alnelio.edge";
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		switch (m_selectedUrl) {
		case URLType.BuyMore:
			SpecialOffer_RT.gameObject.SetActive (true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable()
	{
		if (SpecialOffer_RT != null) {
			SpecialOffer_RT.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Initialize the specified _urlType.
	/// </summary>
	/// <param name="_urlType">URL type.</param>
	public void Initialize(URLType _urlType)
	{
		for(int i = 0; i < m_text.Length; i++){
			m_text[i].text = string.Empty;
		}
		counter = 0;
		m_answer = new int[m_password.Length];
		// This is set before activation, so OnEnable sees the new link type when the panel turns
		// on.
		m_selectedUrl = _urlType;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Raises the key pressed event.
	/// </summary>
	/// <param name="number">Number.</param>
	public void OnKeyPressed(int number)
	{
		// Extra input is ignored once the code's length is reached. m_text needs at least as many
		// entries as m_password.
		if(counter >= m_password.Length){
			return;
		}
		m_text[counter].text = number.ToString();	
		m_answer[counter] = number;
		counter++;
	}

	/// <summary>
	/// Raises the delete button clicked event.
	/// </summary>
	public void OnDeleteBtnClicked()
	{
		if(counter == 0) return;
		counter--;
		m_text[counter].text = string.Empty;
		m_answer[counter] = 0;
	}

	/// <summary>
	/// Submits the button clicked.
	/// </summary>
	public void SubmitBtnClicked()
	{
		for(int i = 0; i < m_password.Length; i++){
			// The slot text is checked as well, so an empty slot fails even where the code digit
			// and the cleared answer are both 0.
			if(m_text[i].text != string.Empty && m_answer[i] == m_password[i])
				continue;
			else {
				m_anim.SetTrigger(AnimatorParameter.wrong.ToString());
				return;
			}
		}

		Application.OpenURL(GetUrl());
		gameObject.SetActive(false);
	}

	private string GetUrl(){
		switch (m_selectedUrl) {
		case URLType.InfoYoutube:
			return m_infoYoutubeURL;
		case URLType.FreeSheet:
			return m_freeSheetURL;
		case URLType.BuyMore:
			return buyMoreURL;
		case URLType.Feedback:
			return feedbackURL;
		case URLType.ColouringVideo:
			return ColouringVideoURL;
		case URLType.PuzzleVideo:
			return PuzzleVideoURL;
		default:
			return string.Empty;
		}
	}
}
