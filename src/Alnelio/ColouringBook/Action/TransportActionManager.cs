/*
 * Keeps an Inspector list pairing each TransportsNames value with a parent GameObject, and turns
 * it into a name-keyed lookup each time Unity deserializes the component. OnBeforeSerialize seeds
 * one entry per enum name into an empty list. OnAfterDeserialize rebuilds mTransportsDictionary
 * from that list. Awake publishes the component through the static instance field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Alnelio.ColouringBook.Action
{
    public class TransportActionManager : MonoBehaviour , ISerializationCallbackReceiver
    {
        public enum TransportsNames 
        {
            Helicopter,
            Aeroplane,
            Ship,
            Boat,
            Bus,
            Train
        }

        [System.Serializable]
        public class TransportNameGameObjectPair
        {
            [HideInInspector] 
            public string name;
            public GameObject parent;
        }

        public Camera sceneCamera;
        public static TransportActionManager instance;

        public Button Walk_Button;
        public Button Fly_Button;
        public Button Sound_Button;

        [SerializeField]
        private List<TransportNameGameObjectPair> transports = new List<TransportNameGameObjectPair>();

        private Dictionary<string, GameObject> mTransportsDictionary = new Dictionary<string, GameObject>();

        void Awake()
        {
            // Each Awake overwrites instance, so with several managers the last one awakened is
            // kept.
            instance = this;
        }

        public void OnBeforeSerialize()
        {
            // Seeding happens only while the list is empty, so an enum value added later gets no
            // list entry, though OnAfterDeserialize still gives it a key mapped to null.
            if (transports.Count == 0)
            {
                string[] transportNames = Enum.GetNames(typeof(TransportsNames));

                foreach (var transportName in transportNames)
                {
                    transports.Add(new TransportNameGameObjectPair() { name = transportName });
                }
            }
        }

        public void OnAfterSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            // Every enum name is then written again, so the dictionary ends with one key per enum
            // name.
            mTransportsDictionary.Clear();

            string[] transportNames = Enum.GetNames(typeof(TransportsNames));

            foreach (var transportName in transportNames)
            {
                // With duplicate names Find returns the first match, and entries whose name is not
                // an enum name are never read.
                TransportNameGameObjectPair pair = transports.Find(
                    delegate (TransportNameGameObjectPair transport)
                    {
                        return transport.name == transportName;
                    }
                );

                // Find returns null for an enum name with no matching entry, which maps to no
                // object, as an empty slot does.
                mTransportsDictionary[transportName] =  pair?.parent;
            }
        }
    }
}
