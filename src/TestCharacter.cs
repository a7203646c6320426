/*
 * Wires a button to the eat action of the first ABirdAction under birdParent while this object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Alnelio.ColouringBook.Action;

public class TestCharacter : MonoBehaviour
{
    public GameObject birdParent;
    public Button eatButton;
    private ABirdAction birdAction;

    private void OnEnable()
    {
        if (birdAction == null)
            birdAction = birdParent.GetComponentInChildren<ABirdAction>();
        eatButton.onClick.AddListener(birdAction.UI_Eat);
    }

    private void OnDisable()
    {
        // Clears every script-added listener on the button, not only this one.
        eatButton.onClick.RemoveAllListeners();
    }
}
