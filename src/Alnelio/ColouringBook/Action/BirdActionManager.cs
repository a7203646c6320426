/*
 * Holds the scene camera and action buttons, and keeps a list of bird slots in step with the
 * BirdsNames enum through Unity's serialization callbacks. Before serializing, an empty list gets
 * one slot per enum name. After deserializing, a name-to-object dictionary is rebuilt from the
 * list. Awake publishes the instance statically.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Alnelio.ColouringBook.Action
{
    public class BirdActionManager : MonoBehaviour, ISerializationCallbackReceiver
    {

        public Camera sceneCamera;
        public Button Eat_Button, Walk_Button, Fly_Button, Sound_Button;

        /// <summary>
        /// Set in Awake; the last instance to wake replaces any earlier one.
        /// </summary>
        public static BirdActionManager instance;

        // Definition of Birds Names
        public enum BirdsNames
        {
            /// <summary>
            /// Member names serve as slot names and dictionary keys. Renaming a member leaves its
            /// stored slot under the old name, and the new key maps to null.
            /// </summary>
            Duck = 0,
            Eagle,
            Flamingo,
            Ostrich,
            Owl,
            Parrot,
            Peacock,
            Penguin,
            Pigeon,
            Sparrow
        }

        [System.Serializable]
        public class BirdNameGameObjectPair
        {
            [HideInInspector]
            public string name;
            public GameObject parent;
        }

        [SerializeField]
        List<BirdNameGameObjectPair> birds = new List<BirdNameGameObjectPair>();

        Dictionary<string, GameObject> mBirdsDictionary = new Dictionary<string, GameObject>();

        void Awake()
        {
            instance = this;
        }

        public void OnBeforeSerialize()
        {
            // Filled only when empty, so enum members added later get no slot in an existing list,
            // and their names map to null.
            if (birds.Count == 0)
            {
                string[] birdNames = System.Enum.GetNames(typeof(BirdsNames));
                foreach (string name in birdNames)
                {
                    birds.Add(new BirdNameGameObjectPair { name = name, parent = null });
                }
            }
        }

        public void OnAfterSerialize()
        {
        }

        /// <summary>
        /// Rebuilds the lookup after Unity deserializes the list. An enum name with no list entry
        /// maps to no object, as an empty slot does.
        /// </summary>
        public void OnAfterDeserialize()
        {
            mBirdsDictionary.Clear();
            string[] birdNames = System.Enum.GetNames(typeof(BirdsNames));
            foreach (string birdName in birdNames)
            {
                var bird = birds.Find(fbird => fbird.name == birdName);
                mBirdsDictionary[birdName] = bird?.parent;
            }
        }
    }

}
