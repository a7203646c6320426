/*
 * Holds scan-target settings across scenes and loads image target prefabs from Resources by a path
 * built from the scene, sheet style and UI module.
 */
using UnityEngine;

public class ImageTargetManager : Manager<ImageTargetManager>
{
    public ImageTargetName[] currentImageTarget;
    [HideInInspector]
    public bool isBorderedColoringSheet;
    public bool isOldTransport;

    [HideInInspector]
    public GameObject[] activeGameplayTargets;

    void Awake() {
        if(Instance != null && Instance != this) {
            DestroyImmediate(this);
        } else {
            DontDestroyOnLoad(this);
        }
    }

    public GameObject getImageTarget(ImageTargetName _target)
    {
        // E.g. in Puzzles with isBorderedColoringSheet set, the path is
        // ImageTargets/Puzzle/Bordered/<uiModule>/<target>; the result is null when no GameObject
        // is at that path.
        string path = "ImageTargets/";
        if (Manager<GameManager>.Instance.currentScene == Scenes.Puzzles)
        {
            path = path + "Puzzle/";
        }
        else
        {
            path = path + "Coloring/";
        }
        if (isBorderedColoringSheet)
        {
            path = path + "Bordered/";
        }
        if (isOldTransport)
        {
            path = path + "Old/";
        }
        path = path + Manager<GameManager>.Instance.uiModule .ToString()+ "/";
        path = path + _target.ToString();
        return Resources.Load(path) as GameObject;
    }
}
