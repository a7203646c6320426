// Stands in for GraphicsUtils of Unity's Post-Processing Stack (namespace UnityEngine.PostProcessing),
// used by src/UnityEngine/PostProcessing/MaterialFactory.cs (not redeclared here).
namespace UnityEngine.PostProcessing
{
	public static class GraphicsUtils
	{
		/// <summary>Destroys obj: at the end of the frame while playing, at once otherwise.</summary>
		public static void Destroy(UnityEngine.Object obj)
		{
			if (obj == null)
			{
				return;
			}
			if (Application.isPlaying)
			{
				UnityEngine.Object.Destroy(obj);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(obj);
			}
		}
	}
}
