/*
 * Passes a rope animation event on to LearnScreen3.instance.UI_FallingBear.
 */
using UnityEngine;

namespace com.alnelio.edge
{
    public class LearnScreen3Rope : MonoBehaviour
    {
        public void UI_ShowPingPongerGO()
        {
            LearnScreen3.instance.UI_FallingBear();
        }
    }
}
