/*
 * Drives the loading screen. Init shows it and returns Progress, the callback that tilts the slide
 * and shows a percentage. While the character is active, Update spawns one droppable when the
 * character's x is in the first tenth of the screen's longer side. It tweens that droppable into
 * the bowl at the fifth tenth. On completion the droppable is destroyed and the next hidden bowl
 * item is shown. OnEnable resets the slide and hides all bowl items.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.alnelio.edge;

/// <summary>
/// Loading screen script.
/// </summary>
public class LoadingScreenScript : MonoBehaviour
{
	public Text m_loadingText;
	public Image m_loadingBar;
	public RectTransform bowlRT, characterRT, slideRT;
	public GameObject[] droppablesInBowl;
	public GameObject droppableContainer, droppablePrefab;

	private Vector3 rotation=new Vector3(0,0,-4);
	private int value=25;
	private GameObject m_droppableGO;
	/// <summary>
	/// Keeps a second tween from starting during the frames the character stays in the fifth tenth.
	/// </summary>
	private bool m_didTweenStart;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		slideRT.localRotation = Quaternion.identity;
		foreach(var item in droppablesInBowl)
		{
			item.SetActive(false);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if(characterRT.gameObject.activeInHierarchy)
		{	
			int width = Screen.width > Screen.height ? Screen.width : Screen.height;
			// This uses the longer screen side. For example, a side of 1920 and x 1000 give 0.52,
			// which times 10 truncates to 5.
			int posTenth = (int)((characterRT.position / width).x * 10);
			if(posTenth == 0 && m_droppableGO == null)
			{
				m_droppableGO = Instantiate(droppablePrefab);
				m_droppableGO.transform.SetParent(droppableContainer.transform, false);
			}	
			if(posTenth == 5 && m_droppableGO != null && !m_didTweenStart)
			{
				m_didTweenStart = true;
				var v_dropPosition = new Vector3(bowlRT.gameObject.transform.position.x, m_droppableGO.transform.position.y, m_droppableGO.transform.position.z);
				// The path point is the midpoint of droppable and bowl, averaged again with the
				// point above the bowl at the droppable's height.
				var v_midPos = (this.bowlRT.gameObject.transform.position + m_droppableGO.transform.position) / 2f;
				v_midPos = ( v_dropPosition + v_midPos ) / 2f;
				iTween.MoveTo (m_droppableGO, iTween.Hash ("path", new Vector3[]{v_midPos, this.bowlRT.gameObject.transform.position}, "time", 0.4f, "easeType", iTween.EaseType.linear, "oncomplete", "DroppableTweenComplete", "oncompletetarget", this.gameObject));
			}
		}
	}

	private void DroppableTweenComplete()
	{
		value =value + 25;
		m_didTweenStart = false;
		Destroy(m_droppableGO);

		foreach (var item in droppablesInBowl)
		{
			// Only the first inactive item is shown per drop, so items fill in array order. Once
			// all are visible, nothing more changes.
			if(!item.activeInHierarchy)
			{
				item.SetActive(true);
				return;
			}
		}
	}		

	/// <summary>
	/// Shows the loading screen and returns its progress callback.
	/// </summary>
	public System.Action<float> Init ()
	{
		m_loadingText.text = string.Empty+ 0 + " %";
		gameObject.SetActive(true);
		return Progress;
	}

	public void Progress(float amount){
		// An amount of 0.5 gives -8 degrees and "50 %". The cast truncates, so 0.999 shows 99.
		slideRT.localRotation = Quaternion.Euler( 0, 0, -amount * 16);
		m_loadingText.text = string.Empty + (int)(amount * 100) + " %";
	}
}		
