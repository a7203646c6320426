// Stand-in for UnityEngine.UI: the widgets hold their state (text, sprite, colour, fill, interactable); nothing is drawn.
// The player clicks a Button by invoking its onClick, as a finger on it would.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
	}
	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		Sprite m_overrideSprite;
		/// <summary>As in Unity: reads the override when one is set, else the sprite.</summary>
		public Sprite overrideSprite { get => m_overrideSprite != null ? m_overrideSprite : sprite; set => m_overrideSprite = value; }
		public float fillAmount = 1f;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, selectedColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f };
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
		public virtual void Select() { }
		public bool IsInteractable() => interactable && isActiveAndEnabled;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>A click reaches onClick only while the button is interactable and active.</summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
	}

	public class ScrollRect : UIBehaviour
	{
		public float horizontalNormalizedPosition;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Dropdown : Selectable
	{
		public Text captionText;
		public void Show() { }
	}

}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Canvas : Behaviour { }
}
