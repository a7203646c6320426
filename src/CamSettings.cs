/*
 * Once at start, enables every listed effect component when the game manager's UI module is
 * Underwater, and disables them all otherwise; later changes to the module are not picked up.
 */
using UnityEngine;
using Alnelio.Edge;
using Watermarkcamera.Core;

public class CamSettings : MonoBehaviour {

    public MonoBehaviour[] m_underwaterEffects;

    void Start () {
        bool underwaterEffectEnabled = false;
        if (Manager <GameManager> .Instance.uiModule == UImoduleName.Underwater)
        {
            underwaterEffectEnabled = true;
        }
        for(int i=0;i< m_underwaterEffects.Length;i++)
        {
            m_underwaterEffects[i].enabled = underwaterEffectEnabled;
        }
    }
}
