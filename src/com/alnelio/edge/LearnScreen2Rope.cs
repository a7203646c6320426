/*
 * Passes a rope animation event on to LearnScreen2.instance.UI_FallingBear.
 */
using UnityEngine;

namespace com.alnelio.edge
{
    public class LearnScreen2Rope : MonoBehaviour
    {
        public void UI_ShowPingPongerGO()
        {
            LearnScreen2.instance.UI_FallingBear();
        }
    }
}
