// Stands in for the Region Capture plugin's RenderTextureCamera (renders the captured sheet region into
// a texture). Nothing is rendered here: MakeScreen makes a new blank Texture2D of the screen's size.
using UnityEngine;

public class RenderTextureCamera : MonoBehaviour
{
	public static RenderTextureCamera Instance;

	/// <summary>The last captured image of the sheet.</summary>
	public Texture coloredImage;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (ReferenceEquals(Instance, this))
		{
			Instance = null;
		}
	}

	/// <summary>Captures the sheet region into coloredImage.</summary>
	public void MakeScreen()
	{
		Texture2D image = new Texture2D(Screen.width, Screen.height);
		image.name = "coloredImage";
		coloredImage = image;
	}
}
