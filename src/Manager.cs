/*
 * Lazy singleton base. Instance returns the cached component, else one found in the scene, else
 * adds one to a GameObject named after the type, which is created if absent. The setter overrides
 * the cache.
 */
using UnityEngine;

public abstract class Manager<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{ 

			if(_instance==null){

				//If null -> try to find the same type instance in the hierarchy
				_instance=(T)FindObjectOfType(typeof(T));
				if(_instance==null){

					string instanceName = typeof(T).ToString();
					var instanceHolder = GameObject.Find(instanceName);
					if (instanceHolder == null)
					{
						instanceHolder = new GameObject();
						instanceHolder.name= instanceName;
					}

					_instance = instanceHolder.AddComponent<T>();
				}
			}
			return _instance;			
		}
		set { _instance = value; }
	}
}
