/*
 * Persistent scene controller. Unless it is going back, switchScene records the scene it leaves on
 * SceneStack. It then loads the target scene by its enum name after a fixed wait and any asset
 * bundle download, optionally reporting load progress. It also holds the current game mode and UI
 * module and sets which Vuforia dataset is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UImodules;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Vuforia;


public class GameManager : Manager<GameManager>
{
    public GameMode gameMode;
	public Scenes currentScene;
	public Stack<SceneBox> SceneStack = new Stack<SceneBox>();
	public UiHandler uiHandler;

    public UImoduleName uiModule;

    public VuforiaDB ActiveDB;

    void Awake() {
        // A second copy removes only its own component, while the first one stays alive across
        // scene loads.
        if(Instance != null && Instance != this) {
            DestroyImmediate(this);
        } else {
            DontDestroyOnLoad(this);
        }
    }

    void Start() {
		StartCoroutine(AssetBundleManager.GetManifest(this));
	}
		
    //Scenes的名稱要跟scene名稱一樣(LookCase Sensetive)
    public void switchScene(Scenes sceneName, bool _isBack = false, System.Action<float> _progress = null)
    {
		// Must run before currentScene is overwritten, since SaveCurrentScene pushes the scene
		// being left together with its open panels.
		if (!_isBack) SaveCurrentScene(sceneName);
		currentScene = sceneName;
        try
        {
            GC.Collect();
        }
        catch (Exception)
        {
        }

		StartCoroutine(LoadScene(_progress));
    }

	IEnumerator LoadScene(System.Action<float> _progress = null)
	{
		yield return new WaitForSeconds(2.0f);
		while (AssetBundleManager.downloading)
		{
			yield return new WaitForEndOfFrame();
		}

		AsyncOperation opr = SceneManager.LoadSceneAsync(currentScene.ToString());

		// Without a progress callback the coroutine ends as soon as the load starts; with one, it
		// reports opr.progress each frame until isDone.
		if (_progress != null)
		{
			while (!opr.isDone)
			{
				_progress(opr.progress);
				yield return new WaitForEndOfFrame();
			}
		}
	}

	public void GoToPreviousScene()
	{
	 if (SceneStack.Count == 0)
        {
			switchScene(Scenes.MainUI, true);
		}
        else
        {
			// Peek, not Pop: the scene returned to pops its own entry when it starts (MainUiHandler
			// restores its panels from it, SceneUIHandler drops it).
			switchScene(SceneStack.Peek().SceneName, true);
		}
    }

	private void SaveCurrentScene(Scenes sceneName)
	{
		SceneStack.Push(new SceneBox(this.currentScene,uiHandler.GetPanelList()));
    }

    public void LoadDatabase(VuforiaDB db)
    {
        Debug.Log(" Loading db : " + db.ToString());

        var dataset = new String[1] { db.ToString() };

        // Replaces any previous lists, so exactly this one dataset is loaded and activated.
        VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToLoad = dataset;
        VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToActivate = dataset;
    }

}
