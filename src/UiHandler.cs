/*
 * Base for scene UI handlers: subclasses supply back navigation, may react to a finished minigame,
 * and share a stack of open panels.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class UiHandler : MonoBehaviour
{
    public Stack<Panels> PanelList = new Stack<Panels>();

    public abstract void OnBackBtnClicked();

    public virtual void MinigameCompleted()
    {
    }

    public virtual Stack<Panels> GetPanelList()
    {
        return PanelList;
    }

}
