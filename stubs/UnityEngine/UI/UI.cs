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
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
		public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) { color = c; }
		public void SetAllDirty() { }
	}
	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }

	public enum TextAnchorAlias { }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class Font : Object { }
	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public Font font;
		public bool resizeTextForBestFit;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		Sprite m_overrideSprite;
		/// <summary>As in Unity: reads the override when one is set, else the sprite.</summary>
		public Sprite overrideSprite { get => m_overrideSprite != null ? m_overrideSprite : sprite; set => m_overrideSprite = value; }
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1f;
		public bool preserveAspect, fillClockwise = true;
		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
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

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool m_isOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn { get => m_isOn; set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float m_value;
		public float minValue, maxValue = 1f;
		public bool wholeNumbers;
		public SliderEvent onValueChanged = new SliderEvent();
		public float value { get => m_value; set { float v = Mathf.Clamp(value, minValue, maxValue); if (m_value == v) return; m_value = v; onValueChanged.Invoke(v); } }
		public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		public float horizontalNormalizedPosition, verticalNormalizedPosition;
		public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		public string text = "";
		public int characterLimit;
		public Text textComponent;
		public Graphic placeholder;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public bool isFocused { get; private set; }
		public override void Select() { isFocused = true; }
		public void ActivateInputField() { isFocused = true; }
	}

	public class Dropdown : Selectable
	{
		public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string text) { this.text = text; } }
		public class DropdownEvent : UnityEvent<int> { }
		public Text captionText;
		public List<OptionData> options = new List<OptionData>();
		public int value;
		public DropdownEvent onValueChanged = new DropdownEvent();
		public bool IsExpanded { get; private set; }
		public void Show() { IsExpanded = true; }
		public void Hide() { IsExpanded = false; }
	}

	public class Outline : UIBehaviour { public Color effectColor; }
	public class Mask : UIBehaviour { }
	public class CanvasScaler : UIBehaviour { }
	public class GraphicRaycaster : UIBehaviour { }
	public class LayoutElement : UIBehaviour { }
	public class HorizontalLayoutGroup : UIBehaviour { }
	public class VerticalLayoutGroup : UIBehaviour { }
	public class ContentSizeFitter : UIBehaviour { }
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour { public RenderMode renderMode; public Camera worldCamera; public int sortingOrder; public bool overrideSorting; }
}
