// Stands in for Vuforia's marker components with no behaviour of their own here: BackgroundPlaneBehaviour
// (the plane showing the camera video), WireframeBehaviour (wireframe drawing of a model target) and
// WordAbstractBehaviour (base of src/Vuforia/WordBehaviour).
using UnityEngine;

namespace Vuforia
{
	/// <summary>The plane under the AR camera that shows the camera video.</summary>
	public class BackgroundPlaneBehaviour : MonoBehaviour
	{
	}

	/// <summary>Draws a target's wireframe while enabled.</summary>
	public class WireframeBehaviour : MonoBehaviour
	{
	}

	/// <summary>A recognised word target.</summary>
	public class WordAbstractBehaviour : MonoBehaviour
	{
	}
}
