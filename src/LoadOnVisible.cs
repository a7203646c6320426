/*
 * Creates card gameplay objects by name and tracks them in a name-keyed dictionary, which
 * UI_HasValue and UI_UnloadFromResource also use. UI_LoadFromResource instantiates either a
 * Resources prefab under the ARCards folder or an asset from the loaded bundle, caching bundle
 * requests per name. On any failure it stores an empty GameObject with that name instead. Start
 * collects the first child of every ARCardManager in the scene.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

public class LoadOnVisible : MonoBehaviour {

    const string BASE_PATH = "ARCards/";

    Dictionary<String, GameObject> objDict = new Dictionary<String, GameObject>();
    Dictionary<string, AssetBundleRequest> objDictABR = new Dictionary<String, AssetBundleRequest>();

    bool isTesting;
    List<GameObject> cardContents;


    public static LoadOnVisible instance;

    public GameObject UI_LoadFromResource(string gameplayName)
    {
        // Either branch records its result under the given name, replacing any earlier entry.
        if(isTesting)
        {
            try{
                //load from resources
                GameObject gb =  (Instantiate(Resources.Load(BASE_PATH+gameplayName, typeof(GameObject))) as GameObject);

                objDict[gameplayName] = gb;
                return gb;
            }
            catch(Exception)
            {
                // A missing prefab makes Instantiate throw. The empty placeholder keeps the name
                // tracked, so unloading it still works.
                GameObject gb = new GameObject(gameplayName);
                objDict[gameplayName] = gb;

                return gb;
            }
        }
        else
        {
            //load from assetbundle    
            try{
                AssetBundleRequest request;

                // Reusing the stored request means each name is requested from the bundle once.
                if (objDictABR.ContainsKey(gameplayName))
                {
                    request = objDictABR[gameplayName];
                }
                else
                {
                    request = AssetBundleManager.bundleRef.assetBundle.LoadAssetAsync<GameObject>(gameplayName);
                    objDictABR[gameplayName] = request;
                }
                
                // Reading asset before the request is done makes it finish synchronously, so the
                // object is ready here.
                GameObject gb =  (request.asset as GameObject);

                // The stored entry is the instance, and the caller gets that same instance.
                objDict[gameplayName] = GameObject.Instantiate (gb);

                return objDict[gameplayName];
            }
            catch(Exception)
            {
                Debug.LogError("error:" + gameplayName);
                GameObject gb = new GameObject(gameplayName);
                objDict[gameplayName] = gb;

                return gb;

            }
        }
   
    }

    public bool UI_HasValue(string gameplayName) {
        if (objDict.ContainsKey(gameplayName)) {
            return true;
        }

        return false;
    }


    public void UI_UnloadFromResource(string gameplayName) {
        // An unknown name throws KeyNotFoundException here, before anything is removed.
        GameObject gb = objDict[gameplayName];
        objDict.Remove(gameplayName);
        Destroy(gb);
    }

	// Use this for initialization
	void Start () {
        ARCardManager[] targets = FindObjectsOfType<ARCardManager>();
        cardContents = new List<GameObject>();
        foreach(ARCardManager target in targets)
        {
            // Each ARCardManager needs at least one child, or GetChild throws.
            Transform child = target.transform.GetChild(0);
            cardContents.Add(child.gameObject);

        }
	}
	

    void Awake () {
        instance = this;
    }
}
