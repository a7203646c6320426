using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// One memory card. A tap on a face-down card turns it over; the second card of a turn has its
/// grid's PanelManager compare the pair, and while a pair is being compared no card takes a tap.
/// </summary>
public class CardBehaviour : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Set by PanelManager while it compares a pair; cleared when the pair is settled.
	/// </summary>
	public static bool DO_NOT;

	/// <summary>
	/// Pair number dealt by PanelManager; the two cards of a pair share it and it picks the face.
	/// </summary>
	public int cardValue;

	/// <summary>
	/// 1 face down, 2 picked, 3 matched.
	/// </summary>
	public int state = 1;
	public bool isPress;

	/// <summary>
	/// Seconds a missed pair stays face up before it turns back.
	/// </summary>
	private const float m_showTime = 1f;

	private PanelManager m_panelManager;
	private CardFlip m_cardFlip;
	private CardFaceManager m_cardFaces;

	void Awake()
	{
		m_panelManager = GetComponentInParent<PanelManager>();
		m_cardFlip = GetComponent<CardFlip>();
		m_cardFaces = FindObjectOfType<CardFaceManager>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (DO_NOT || state != 1)
			return;

		state = 2;
		isPress = true;
		m_cardFlip.FlipCardFace(GetFace());
		// PanelManager.check counts the picks of this turn: the second one has the pair compared.
		if (m_panelManager.check == 2)
		{
			m_panelManager.check = 1;
			m_panelManager.CheckCards();
		}
		else
		{
			m_panelManager.check++;
		}
	}

	/// <summary>
	/// Called on both cards of a compared pair after PanelManager has written their state: a
	/// missed pair (state 1) turns back after a moment, a matched one stays open.
	/// </summary>
	public void FalseCheck()
	{
		if (state == 1)
		{
			StartCoroutine(TurnBack());
		}
		else
		{
			DO_NOT = false;
		}
	}

	IEnumerator TurnBack()
	{
		yield return new WaitForSeconds(m_showTime);
		m_cardFlip.FlipCardFace(m_panelManager.cardback);
		isPress = false;
		DO_NOT = false;
	}

	/// <summary>
	/// The face of this card's pair from the set CardFaceManager picks (1 to 6), else from the mix.
	/// </summary>
	Sprite GetFace()
	{
		switch (m_cardFaces.pickCardFaceSet)
		{
			case 1: return m_cardFaces.cardFaceSet1[cardValue];
			case 2: return m_cardFaces.cardFaceSet2[cardValue];
			case 3: return m_cardFaces.cardFaceSet3[cardValue];
			case 4: return m_cardFaces.cardFaceSet4[cardValue];
			case 5: return m_cardFaces.cardFaceSet5[cardValue];
			case 6: return m_cardFaces.cardFaceSet6[cardValue];
			default: return m_cardFaces.cardFaceMix[cardValue];
		}
	}
}
