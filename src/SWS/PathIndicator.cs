/*
 * Emits one particle every 0.2 seconds, rotated to match this object's yaw plus an offset.
 */
using UnityEngine;
using System.Collections;

namespace SWS
{
public class PathIndicator : MonoBehaviour {

	private ParticleSystem pSys;
	public float modRotation;

	// Use this for initialization
	void Start () {
		pSys = GetComponentInChildren<ParticleSystem>();
		StartCoroutine("EmitParticles");
	}

	IEnumerator EmitParticles(){
		yield return new WaitForEndOfFrame();
		while (true){
			// Degrees are turned into radians for startRotation; for example, a yaw of 90 with a
			// modRotation of 0 gives about 1.571.
			float rot = (transform.eulerAngles.y + modRotation) * Mathf.Deg2Rad;
			pSys.startRotation = rot;
			pSys.Emit(1);
			yield return new WaitForSeconds (0.2f);
		}
	}
}
}
