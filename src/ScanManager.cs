using UnityEngine;
using Vuforia;

/// <summary>
/// Scan manager of an AR scene: places the image targets chosen in the menu, shows the character
/// of the target found last (hiding the others, so only it answers the scene's actions), mirrors
/// that target's tracking in IsTargetVisible and calls TargetFound when a target is found. While
/// the shown target is lost, the secondary camera keeps its character on screen.
/// </summary>
public class ScanManager : MonoBehaviour
{
	/// <summary>
	/// Called each time a target is found. A plain field, so a subclass may replace it.
	/// </summary>
	public System.Action TargetFound;

	public bool IsTargetVisible { get; set; }

	[SerializeField]
	protected GameObject AR_Camera;
	[SerializeField]
	protected GameObject Secondary_Camera;

	private GameObject[] m_placedTargets = new GameObject[0];
	private bool[] m_trackedTargets = new bool[0];
	private GameObject m_shownTarget;

	public Camera GetSecondaryCameraComponent()
	{
		return Secondary_Camera.GetComponent<Camera>();
	}

	/// <summary>
	/// Instantiates the image target of every name in ImageTargetManager.currentImageTarget, each
	/// with its character hidden until the target is found, and keeps them as the active gameplay
	/// targets.
	/// </summary>
	protected GameObject[] PlaceTargets()
	{
		ImageTargetName[] targets = Manager<ImageTargetManager>.Instance.currentImageTarget;
		GameObject[] placed = new GameObject[targets.Length];
		for (int i = 0; i < targets.Length; i++)
		{
			placed[i] = Instantiate(Manager<ImageTargetManager>.Instance.getImageTarget(targets[i]));
			ShowCharacter(placed[i], false);
		}
		Manager<ImageTargetManager>.Instance.activeGameplayTargets = placed;
		m_placedTargets = placed;
		m_trackedTargets = new bool[placed.Length];
		return placed;
	}

	/// <summary>
	/// Whether the camera sees a placed target: detected, tracked or extended-tracked.
	/// </summary>
	protected virtual bool IsTracked(GameObject _target)
	{
		TrackableBehaviour.Status status = _target.GetComponent<TrackableBehaviour>().CurrentStatus;
		return status == TrackableBehaviour.Status.DETECTED
			|| status == TrackableBehaviour.Status.TRACKED
			|| status == TrackableBehaviour.Status.EXTENDED_TRACKED;
	}

	/// <summary>
	/// Shows or hides the character of a target: the objects under it.
	/// </summary>
	private static void ShowCharacter(GameObject _target, bool _show)
	{
		foreach (Transform child in _target.transform)
		{
			child.gameObject.SetActive(_show);
		}
	}

	/// <summary>
	/// A placed target that has just come into view shows its character and hides the others'.
	/// A found target calls TargetFound; losing the shown one hands the view to the secondary camera.
	/// </summary>
	protected void SetTargetVisible(bool _visible)
	{
		GameObject found = null;
		for (int i = 0; i < m_placedTargets.Length; i++)
		{
			bool tracked = IsTracked(m_placedTargets[i]);
			if (tracked && !m_trackedTargets[i])
			{
				found = m_placedTargets[i];
			}
			m_trackedTargets[i] = tracked;
		}
		if (found != null)
		{
			m_shownTarget = found;
			foreach (GameObject target in m_placedTargets)
			{
				ShowCharacter(target, target == found);
			}
		}
		IsTargetVisible = m_shownTarget == null ? _visible : IsTracked(m_shownTarget);
		Secondary_Camera.SetActive(!IsTargetVisible);
		if (_visible && TargetFound != null)
		{
			TargetFound();
		}
	}
}
