/*
 * Shows its own panel when opened and hides it on the okay button.
 */
using UnityEngine;

public class contactUsPanel : MonoBehaviour
{
    public void OnOkayButtonClicked()
    {
        gameObject.SetActive(false);
    }

    public void enablePanel()
    {
        gameObject.SetActive(true);
    }
}
