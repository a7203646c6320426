/*
 * Pairs a scene value with the panel stack passed in, storing that stack reference itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneBox
{
    public Scenes SceneName;
    public Stack<Panels> Panels;

    public SceneBox(Scenes p_sceneName, Stack<Panels> p_panels)
    {
        SceneName = p_sceneName;
        Panels = p_panels;
    }
}
