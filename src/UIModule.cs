using UnityEngine;

/// <summary>
/// abstract class UIModule
/// </summary>
public abstract class UIModule : MonoBehaviour {

    /// <summary>
    /// Every concrete UI module supplies its own click response.
    /// </summary>
    public abstract void OnClicked();

}
