/*
 * At start, collects the Animators on every descendant named "Name Board", at any depth, and fires
 * their "reverse" trigger whenever this object is disabled. Boards added after Start are not
 * included.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.alnelio.edge
{
    public class ResetNameBoardAnimation : MonoBehaviour
    {
        const string m_resetAnimationName = "Selection Board";
        const string m_ReverseTriggerName = "reverse";
		List<Animator> m_childrenAnimators = new List<Animator>();

		void Start(){

			GameObject[] children = FindChildrenWithName ("Name Board", gameObject);

			foreach (GameObject obj in children) {

				// Every matching object is expected to carry an Animator.
				m_childrenAnimators.Add (obj.GetComponent<Animator> ());
			}

		}

		void OnDisable()
		{


			foreach (Animator animator in m_childrenAnimators) {

				animator.SetTrigger (m_ReverseTriggerName);

			}
		}

		public  AnimationClip GetAnimationClip(Animator animator, string name)
		{
			// Unity's bool conversion is also false for a destroyed Animator; the first clip whose
			// name matches exactly is returned, and null when none does.
			if (!animator)
				return null; // no animator

			foreach(AnimationClip clip in animator.runtimeAnimatorController.animationClips)
			{
				if(clip.name == name)
				{
					return clip;
				}
			}
			return null;
		}

		/// <summary>
		/// The comparison is exact and case-sensitive.
		/// </summary>
		static GameObject[] FindChildrenWithName(string childName, GameObject obj){
			List<GameObject> objects = new List<GameObject>(GetAllChildren(obj));

			List<GameObject> namedObjects = new List<GameObject>();
			for (int i=0; i<objects.Count; i++){
				if (objects[i].name == childName){
					namedObjects.Add(objects[i].gameObject);
				}
			}
			return namedObjects.ToArray();
		}

		static GameObject[] GetChildren(GameObject obj){
			List<GameObject> objects = new List<GameObject>();
			foreach (Transform trans in obj.transform) {
				objects.Add(trans.gameObject);
			}
			return objects.ToArray();
		}

		/// <summary>
		/// Breadth-first: the list grows inside the loop, so the count is read again and
		/// grandchildren are visited too; obj itself is left out.
		/// </summary>
		static List<GameObject> GetAllChildren(GameObject obj){
			List<GameObject> objects = new List<GameObject>(GetChildren(obj));

			for(int i = 0; i < objects.Count; i++){
				List<GameObject> objs = new List<GameObject>(GetChildren(objects[i]));
				for(int j = 0; j < objs.Count; j++){
					objects.Add(objs[j]);
				}
			}
			return objects;
		}
}
}
