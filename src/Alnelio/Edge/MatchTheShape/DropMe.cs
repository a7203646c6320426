using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Alnelio.Edge.MatchTheShape
{
    /// <summary>
    /// A drop target of Match the Shape, on a UI Image. A picture dropped on it that matches its
    /// shape plays the match effect and counts once per round; any other picture plays the wrong
    /// sound.
    /// </summary>
    public class DropMe : MonoBehaviour, IDropHandler
    {
        /// <summary>
        /// Set by the first match of the round; MatchTheShape clears it when the round is won.
        /// </summary>
        public bool matched;

        public void OnDrop(PointerEventData data)
        {
            Image draggedImage = data.pointerDrag.GetComponent<Image>();
            Image target = GetComponent<Image>();

            if (MatchTheShape.Instance.GC_GetResult(target, draggedImage.sprite.name))
            {
                if (matched)
                    return;
                matched = true;
                MatchTheShape.Instance.StartCoroutine(MatchTheShape.Instance.GC_SuccessEffect(target, draggedImage));
                MatchTheShape.Instance.IncrementMatches();
            }
            else
            {
                MatchTheShape.Instance.UI_PlayLooseSound();
            }
        }
    }
}
