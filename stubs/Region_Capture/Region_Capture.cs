// Stands in for the Region Capture plugin's Region_Capture component (the region of the camera image
// that covers the printed sheet). There is no camera image here: the region is fitted to the image
// target's transform, and MarkerIsIN (sheet fully inside the region) is set by the console player's scan.
using UnityEngine;

public class Region_Capture : MonoBehaviour
{
	public GameObject ARCamera;
	public GameObject BackgroundPlane;
	public GameObject ImageTarget;

	/// <summary>True while the sheet lies inside the capture region.</summary>
	public static bool MarkerIsIN;

	/// <summary>Fits the capture region to the sheet: it takes the image target's place, turn and size.</summary>
	public void RecalculateRegionSize()
	{
		if (ImageTarget == null)
		{
			Debug.LogWarning("Region_Capture: no ImageTarget to fit the region to");
			return;
		}
		Transform target = ImageTarget.transform;
		transform.position = target.position;
		transform.rotation = target.rotation;
		transform.localScale = target.lossyScale;
	}
}
