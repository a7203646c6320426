/*
 * Keeps the first instance alive across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class General : MonoBehaviour
{
	static General instance;

	void Start()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
	

}
