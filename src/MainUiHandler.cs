/*
 * Manages the main menu's panels: only one panel is shown at a time, and the panels opened before
 * it are kept on the PanelList stack so that back navigation can return to them. switchPanel is
 * the only route for a normal switch. It hides every panel, pushes the outgoing panel unless it is
 * going back, and then shows the new panel. The new panel is looked up first through
 * m_calroriaScript and then through this class's own fields. Start either opens the main panel
 * fresh or rebuilds a stack restored from the GameManager's SceneStack. The Escape key and the
 * back button share one handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using com.alnelio.edge;

public class MainUiHandler : UiHandler {

	public CalroriaMainUI m_calroriaScript;
	public GameObject MainPanel;
	public GameObject ColoringSheetPanel;
	public GameObject DinoColor;
	public GameObject JungleSafariPanel;
	public GameObject UnderwaterPanel;
	public GameObject DigitsPanel;
	public GameObject WowPanel;
	public GameObject puzzlePanel;
	public GameObject FreeSheetPanel;
	public GameObject BorderSelectionPanel;
	public GameObject HelpPanel;
	public GameObject LoadingPanel;
	public GameObject CricketPanel;
	public GameObject BellalinPanel;
	public GameObject BirdsPanel;
	public GameObject TransportPanel;
	public GameObject SuperBigPanel;
	public GameObject SuperBigSheetPanel;
	public GameObject m_muteBtn;
	public GameObject m_loginForm;

	Panels currentPanel;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static MuteAction event from
	/// calling a disabled or destroyed handler.
	/// </summary>
	private void OnEnable () {
		SoundManager.MuteAction += ChangeSoundIcon;
	}

	private void OnDisable () {
		SoundManager.MuteAction -= ChangeSoundIcon;
	}

	// Use this for initialization
	public void Start () {
		
		if (Manager<GameManager>.Instance.SceneStack.Count == 0) {
			//If no Panels stacked in current instance
			currentPanel = Panels.None;
			// Because currentPanel is None at this point, this push puts None at the bottom of the
			// stack. OnBackBtnClicked stops popping when it reaches that entry.
			switchPanel (Panels.MainPanel, false);

			// The login form opens only when none of the three keys has been saved.
			if (!PlayerPrefs.HasKey ("Name") && !PlayerPrefs.HasKey ("PhoneNumber") && !PlayerPrefs.HasKey ("Email")) {
				m_loginForm.SetActive (true);
			}
		}

		else {// If panels already stacked
			SceneBox panelBox = Manager<GameManager>.Instance.SceneStack.Pop ();
			PanelList = panelBox.Panels;
			// The popped entry is reopened with _isBack true, so it is not pushed a second time.
			switchPanel (PanelList.Pop (), true);
		}

		// The handler registers itself only after the panel state is set up.
		Manager<GameManager>.Instance.uiHandler = this;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBackBtnClicked ();
		}
	}

	public void switchPanel(Panels panel, bool _isBack = false) {
		CloseAllPanel ();
		if (!_isBack) {
			PanelList.Push (currentPanel);
		}
		
		// A panel from m_calroriaScript takes priority over this class's own field for the same
		// value.
		if (m_calroriaScript.GetCalroriaPanelGO (panel) != null) {
			m_calroriaScript.GetCalroriaPanelGO (panel).SetActive (true);

		} else {
			GetPanelGO (panel).SetActive (true);
		}
		currentPanel = panel;
	}

	/// <summary>
	/// Panels with no case here, such as PackChoosePanel, return the m_calroriaScript object, or
	/// null if it has none.
	/// </summary>
	GameObject GetPanelGO(Panels panel) {
		GameObject panelGO = null;
		switch(panel) {
			case Panels.MainPanel:
				panelGO = MainPanel;
				break;
			case Panels.ColoringSheetPanel:
				panelGO = ColoringSheetPanel;
				break;


			case Panels.PuzzlePanel:
				panelGO = puzzlePanel;
				break;
			
			case Panels.DinoColorPanel:
				panelGO = DinoColor;
				break;
			
			case Panels.JungleSafariPanel:
				panelGO = JungleSafariPanel;
				break;
			
			case Panels.UnderwaterPanel:
				panelGO = UnderwaterPanel;
				break;
			
			case Panels.DigitsPanel:
				panelGO = DigitsPanel;
				break;
			
			case Panels.WowPanel:
				panelGO = WowPanel;
				break;
			
			case Panels.HelpPanel:
				panelGO = HelpPanel;
				break;
			
			case Panels.FreeSheetPanel:
				panelGO = FreeSheetPanel;
				break;
			
			case Panels.LoadingPanel:
				panelGO = LoadingPanel;
				break;
			 
			case Panels.CricketPanel:
				panelGO = CricketPanel;
				break;
			
			case Panels.BellalinPanel:
				panelGO = BellalinPanel;
				break;

			case Panels.BirdsPanel:
				panelGO = BirdsPanel;
				break;
			
			case Panels.TransportPanel:
				panelGO = TransportPanel;
				break;

			case Panels.SuperBigPanel:
				panelGO = SuperBigPanel;
				break;
			
			case Panels.SuperBigSheetPanel:
				panelGO = SuperBigSheetPanel;
				break;
			
			default:
				panelGO = null;
				break;
		}
		if(panelGO == null){
			panelGO = m_calroriaScript.GetCalroriaPanelGO(panel);
		}
		return panelGO;
	}

	void CloseAllPanel() {

		// This relies on the Panels values running from 0 to count-1. A member with any other
		// value would never be closed here.
		int noOfPanels = System.Enum.GetNames (typeof(Panels)).Length;

		for (int i = 0; i < noOfPanels; i++) {
			GameObject panelGO = GetPanelGO ((Panels)i);
			if (panelGO) {
				panelGO.SetActive (false);
			}
		}
	}

	public void OnPlayButtonClicked() {
	}

	public void enableBorderSelectionPanel(ColorScreenModule module) {
		BorderSelectionPanel.SetActive (true);
		// Old listeners are removed first. Without this, each call would add another handler, and
		// one click would fire the callbacks of earlier modules too.
		BorderSelectionPanel.transform.GetChild (0).GetComponent<Button> ().onClick.RemoveAllListeners ();
		BorderSelectionPanel.transform.GetChild (0).GetComponent<Button> ().onClick.AddListener (module.WithOutBorderSheetSelected);
		BorderSelectionPanel.transform.GetChild (1).GetComponent<Button> ().onClick.RemoveAllListeners ();
		BorderSelectionPanel.transform.GetChild (1).GetComponent<Button> ().onClick.AddListener (module.WithBorderSelected);
	}

	public void UI_OpenSuperBigSheetPanel() {
		switchPanel (Panels.SuperBigSheetPanel);
	}

	public void OnColoringSheetClicked() {
		switchPanel (Panels.ColoringSheetPanel);
	}

	public void OnPuzzleClicked() {
		switchPanel (Panels.PuzzlePanel);
	}

	public void OnCalroriaClicked() {
		switchPanel (Panels.PackChoosePanel);
	}

	public void OnMinigamesClicked() {
		Manager<MinigameManager>.Instance.OpenMinigameScreen();
	}

	public void OnFreeSheetBtnClicked() {
		switchPanel (Panels.FreeSheetPanel);
	}

	public override void OnBackBtnClicked() {
		Debug.Log ("Back Btn Pressed");
		// Order of precedence: an open popup closes first, then the minigame handles the back, and
		// only then does the panel stack unwind.
		if (Manager<NotificationManager>.Instance.ClosePopUp ()) {
			return;
		}
		if (Manager<MinigameManager>.Instance.GoBack ()) {
			return;
		}
		// None marks the bottom of the stack. Peeking before popping keeps the back button from
		// leaving the main panel.
		if (PanelList.Peek () != Panels.None) {
			switchPanel (PanelList.Pop (), true);
		}
	}

	public override void MinigameCompleted() {
	}

	public override Stack<Panels> GetPanelList () {
		// Pushing the visible panel on top of the stack matches Start, which pops the top entry of
		// a restored stack and reopens it.
		PanelList.Push (currentPanel);
		return base.GetPanelList ();
	}

	public void OnFreeSheetDownloadBtnClicked() {
		Manager<NotificationManager>.Instance.ShowParentalControl (ParentalControl.URLType.FreeSheet);
	}

	/// <summary>
	/// The stack is built by hand. Pressing back from here pops FreeSheetPanel, then MainPanel, and
	/// then stops at None.
	/// </summary>
	public void ArrangeForBellalin () {
		PanelList = new Stack<Panels> ();
		PanelList.Push (Panels.None);
		PanelList.Push (Panels.MainPanel);
		PanelList.Push (Panels.FreeSheetPanel);
	}

	public void OnSoundButtonClicked() {
		Manager<SoundManager>.Instance.Mute = !Manager<SoundManager>.Instance.Mute;
	}

	void ChangeSoundIcon (bool _mute) {
		// The mute object is shown while sound is muted and hidden when sound is on.
		m_muteBtn.SetActive (_mute);
	}
}
