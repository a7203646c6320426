using UnityEngine;
using Vuforia;

/// <summary>
/// Scan manager of an AR scene: places the image targets chosen in the menu, mirrors their
/// tracking in IsTargetVisible and calls TargetFound when a target is found. While a found target
/// is lost again, the secondary camera keeps its character on screen.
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

	public Camera GetSecondaryCameraComponent()
	{
		return Secondary_Camera.GetComponent<Camera>();
	}

	/// <summary>
	/// Instantiates the image target of every name in ImageTargetManager.currentImageTarget, each
	/// with its character, and keeps them as the active gameplay targets.
	/// </summary>
	protected GameObject[] PlaceTargets()
	{
		ImageTargetName[] targets = Manager<ImageTargetManager>.Instance.currentImageTarget;
		GameObject[] placed = new GameObject[targets.Length];
		for (int i = 0; i < targets.Length; i++)
		{
			placed[i] = Instantiate(Manager<ImageTargetManager>.Instance.getImageTarget(targets[i]));
		}
		Manager<ImageTargetManager>.Instance.activeGameplayTargets = placed;
		return placed;
	}

	/// <summary>
	/// A found target calls TargetFound; a lost one hands the view to the secondary camera.
	/// </summary>
	protected void SetTargetVisible(bool _visible)
	{
		IsTargetVisible = _visible;
		Secondary_Camera.SetActive(!_visible);
		if (_visible && TargetFound != null)
		{
			TargetFound();
		}
	}
}
