// Engine stand-in (not Unity): UnityEngine.UI - components hold their state; Button, Toggle, InputField, Slider... invoke their listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender, MaxUpdateValue }
    public interface ICanvasElement { void Rebuild(CanvasUpdate executing); Transform transform { get; } void LayoutComplete(); void GraphicUpdateComplete(); bool IsDestroyed(); }
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal(); void CalculateLayoutInputVertical();
        float minWidth { get; } float preferredWidth { get; } float flexibleWidth { get; }
        float minHeight { get; } float preferredHeight { get; } float flexibleHeight { get; } int layoutPriority { get; }
    }
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }
    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable { void RecalculateClipping(); }
    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }
    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }

    public partial struct UIVertex
    {
        public Vector3 position; public Vector3 normal; public Vector4 tangent; public Color32 color; public Vector2 uv0; public Vector2 uv1; public Vector2 uv2; public Vector2 uv3;
        public static UIVertex simpleVert { get { return new UIVertex { color = Color.white, normal = Vector3.back }; } }
    }
    public partial class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_verts = new List<UIVertex>();
        readonly List<int> m_indices = new List<int>();
        public VertexHelper() { }
        /// <summary>
        /// The mesh is ignored here, and FillMesh writes nothing; Unity's VertexHelper reads its
        /// starting vertices from the mesh and writes them back into it.
        /// </summary>
        public VertexHelper(Mesh m) { }
        public int currentVertCount { get { return m_verts.Count; } }
        public int currentIndexCount { get { return m_indices.Count; } }
        public void Clear() { m_verts.Clear(); m_indices.Clear(); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_verts[i] = vertex; }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { m_verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }
        public void AddVert(UIVertex v) { m_verts.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { m_indices.Add(idx0); m_indices.Add(idx1); m_indices.Add(idx2); }
        public void AddUIVertexQuad(UIVertex[] verts) { int s = m_verts.Count; m_verts.AddRange(verts); AddTriangle(s, s + 1, s + 2); AddTriangle(s + 2, s + 3, s); }
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices) { m_verts.AddRange(verts); m_indices.AddRange(indices); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { int s = m_verts.Count; m_verts.AddRange(verts); for (int i = 0; i < verts.Count; i++) m_indices.Add(s + i); }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); foreach (var i in m_indices) stream.Add(m_verts[i]); }
        public void FillMesh(Mesh mesh) { }
        public void Dispose() { }
    }

    public abstract partial class Graphic : UIBehaviour, ICanvasElement
    {
        protected Color m_Color = Color.white;
        protected Material m_Material;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material ?? defaultMaterial; } set { m_Material = value; } }
        public virtual Material materialForRendering { get { return material; } }
        public virtual Material defaultMaterial { get { return s_default ?? (s_default = new Material((Shader)null)); } }
        static Material s_default;
        public static Material defaultGraphicMaterial { get { return s_default ?? (s_default = new Material((Shader)null)); } }
        public virtual Texture mainTexture { get { return null; } }
        public bool raycastTarget { get; set; } = true;
        public virtual Vector4 raycastPadding { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
        /// <summary>
        /// Always 0 here; Unity returns the canvas renderer's absolute depth, or -1 when the
        /// graphic is not drawn.
        /// </summary>
        public int depth { get { return 0; } }
        public virtual void SetAllDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void SetNativeSize() { }
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return true; }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
        protected virtual void UpdateGeometry() { }
        protected virtual void UpdateMaterial() { }
        /// <summary>
        /// The color is applied at once to the whole color; duration, ignoreTimeScale, useAlpha and
        /// useRGB are ignored. Unity tweens over the duration, and it keeps the channels that
        /// useAlpha or useRGB leave out.
        /// </summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { canvasRenderer.SetColor(targetColor); }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB) { canvasRenderer.SetColor(targetColor); }
        /// <summary>
        /// Applied at once, where Unity fades the alpha over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
        public void RegisterDirtyLayoutCallback(UnityAction action) { }
        public void UnregisterDirtyLayoutCallback(UnityAction action) { }
        public void RegisterDirtyVerticesCallback(UnityAction action) { }
        public void UnregisterDirtyVerticesCallback(UnityAction action) { }
        public void RegisterDirtyMaterialCallback(UnityAction action) { }
        public void UnregisterDirtyMaterialCallback(UnityAction action) { }
        public Vector2 PixelAdjustPoint(Vector2 point) { return point; }
        public Rect GetPixelAdjustedRect() { return rectTransform.rect; }
        Transform ICanvasElement.transform { get { return transform; } }
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }
    }
    public abstract partial class MaskableGraphic : Graphic, IMaskable, IClippable
    {
        [Serializable] public partial class CullStateChangedEvent : UnityEvent<bool> { }
        public bool maskable { get; set; } = true;
        public CullStateChangedEvent onCullStateChanged { get; set; } = new CullStateChangedEvent();
        public virtual void RecalculateMasking() { }
        public virtual void RecalculateClipping() { }
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
        public virtual void SetClipRect(Rect clipRect, bool validRect) { }
        public virtual void Cull(Rect clipRect, bool validRect) { }
    }

    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public partial class TextGenerator
    {
        public int characterCount { get; set; }
        public int characterCountVisible { get { return characterCount; } }
        public int lineCount { get; set; } = 1;
        public float GetPreferredWidth(string str, TextGenerationSettings settings) { return (str ?? "").Length * settings.fontSize * 0.6f; }
        public float GetPreferredHeight(string str, TextGenerationSettings settings) { return settings.fontSize * 1.2f * Math.Max(1, (str ?? "").Split('\n').Length); }
        public bool Populate(string str, TextGenerationSettings settings) { characterCount = (str ?? "").Length; lineCount = Math.Max(1, (str ?? "").Split('\n').Length); return true; }
        /// <summary>
        /// The entries are all default values, built anew on each read; Unity fills them with the
        /// measured line and character data.
        /// </summary>
        public IList<UILineInfo> lines { get { return new UILineInfo[lineCount]; } }
        public IList<UICharInfo> characters { get { return new UICharInfo[characterCount]; } }
    }
    public partial struct UILineInfo { public int startCharIdx; public int height; public float topY; public float leading; }
    public partial struct UICharInfo { public Vector2 cursorPos; public float charWidth; }
    public partial struct TextGenerationSettings
    {
        public Font font; public Color color; public int fontSize; public float lineSpacing; public bool richText; public float scaleFactor; public FontStyle fontStyle;
        public TextAnchor textAnchor; public bool alignByGeometry; public bool resizeTextForBestFit; public int resizeTextMinSize; public int resizeTextMaxSize;
        public bool updateBounds; public VerticalWrapMode verticalOverflow; public HorizontalWrapMode horizontalOverflow; public Vector2 generationExtents; public Vector2 pivot; public bool generateOutOfBounds;
    }

    public partial class Text : MaskableGraphic, ILayoutElement
    {
        protected string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public TextAnchor alignment { get; set; }
        public bool alignByGeometry { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float pixelsPerUnit { get { return 1f; } }
        /// <summary>
        /// A new generator is built on every read, so nothing is cached between calls, unlike
        /// Unity's Text.
        /// </summary>
        public TextGenerator cachedTextGenerator { get { var g = new TextGenerator(); g.Populate(text, GetGenerationSettings(Vector2.zero)); return g; } }
        public TextGenerator cachedTextGeneratorForLayout { get { return cachedTextGenerator; } }
        public override Texture mainTexture { get { return null; } }
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) { return new TextGenerationSettings { font = font, fontSize = fontSize, fontStyle = fontStyle, color = color, lineSpacing = lineSpacing, richText = supportRichText, textAnchor = alignment, generationExtents = extents }; }
        public void FontTextureChanged() { }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        // An estimate (no font here): the longest line's characters at about 0.6 em each.
        public virtual float preferredWidth { get { return text.Split('\n').Max(l => l.Length) * fontSize * 0.6f; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        /// <summary>
        /// An estimate that has no font behind it: each line counts as 1.2 em times lineSpacing, so
        /// 3 lines at fontSize 14 give 50.4. Unity measures with the font.
        /// </summary>
        public virtual float preferredHeight { get { return text.Split('\n').Length * fontSize * lineSpacing * 1.2f; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }
        public static Vector2 GetTextAnchorPivot(TextAnchor anchor) { int i = (int)anchor; return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f); }
        public override string ToString() { return text; }
    }

    public partial class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return m_override ?? sprite; } set { m_override = value; } }
        Sprite m_override;
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
        public bool fillCenter { get; set; } = true;
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get { return m_fill; } set { m_fill = Mathf.Clamp01(value); } }
        float m_fill = 1f;
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public bool useSpriteMesh { get; set; }
        public float pixelsPerUnitMultiplier { get; set; } = 1f;
        public bool hasBorder { get { return sprite != null && sprite.border.sqrMagnitude() > 0; } }
        public override Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
        /// <summary>
        /// Fixed at 1 here, so preferredWidth and preferredHeight are the sprite's pixel size;
        /// Unity divides the sprite's pixels per unit by the canvas's reference pixels per unit.
        /// </summary>
        public float pixelsPerUnit { get { return 1f; } }
        public override void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.rect.size; }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        public virtual float preferredWidth { get { return sprite != null ? sprite.rect.width : 0; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        public virtual float preferredHeight { get { return sprite != null ? sprite.rect.height : 0; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }
    }
    internal static class Vector4Ext { public static float sqrMagnitude(this Vector4 v) { return v.x * v.x + v.y * v.y + v.z * v.z + v.w * v.w; } }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override Texture mainTexture { get { return texture; } }
        public override void SetNativeSize() { if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
    }

    // ---- selectables ----
    public partial struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = new Color(0.78f, 0.78f, 0.78f), selectedColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f }; } }
    }
    public partial struct SpriteState { public Sprite highlightedSprite { get; set; } public Sprite pressedSprite { get; set; } public Sprite selectedSprite { get; set; } public Sprite disabledSprite { get; set; } }
    public partial class AnimationTriggers { public string normalTrigger { get; set; } = "Normal"; public string highlightedTrigger { get; set; } = "Highlighted"; public string pressedTrigger { get; set; } = "Pressed"; public string disabledTrigger { get; set; } = "Disabled"; }
    public partial struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }
        bool m_interactable = true;
        public bool interactable { get { return m_interactable; } set { m_interactable = value; } }
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; }
        public AnimationTriggers animationTriggers { get; set; } = new AnimationTriggers();
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public Animator animator { get { return GetComponent<Animator>(); } }
        public static List<Selectable> allSelectables { get { return Object.FindObjectsOfType<Selectable>().ToList(); } }
        protected SelectionState currentSelectionState { get { return IsInteractable() ? SelectionState.Normal : SelectionState.Disabled; } }
        /// <summary>Interactable unless it or a parent CanvasGroup says no.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                var g = t.gameObject.GetComponentNoPlaceholder(typeof(CanvasGroup)) as CanvasGroup;
                if (g != null && g.enabled) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
            }
            return true;
        }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnMove(AxisEventData eventData) { }
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
        protected virtual void InstantClearState() { }
        /// <summary>
        /// Always false here, as is FindSelectableOnUp and the like further down, since pointer
        /// state and navigation are not tracked; Unity tracks both.
        /// </summary>
        protected bool IsHighlighted() { return false; }
        protected bool IsPressed() { return false; }
        public virtual Selectable FindSelectableOnUp() { return null; }
        public virtual Selectable FindSelectableOnDown() { return null; }
        public virtual Selectable FindSelectableOnLeft() { return null; }
        public virtual Selectable FindSelectableOnRight() { return null; }
    }

    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public partial class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // A null eventData counts as a left click here, whereas Unity's Button reads its
            // button and would throw.
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public partial class Toggle : Selectable, IPointerClickHandler, ISubmitHandler, ICanvasElement
    {
        public enum ToggleTransition { None, Fade }
        [Serializable] public partial class ToggleEvent : UnityEvent<bool> { }
        public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;
        public Graphic graphic { get; set; }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;
        public ToggleGroup group
        {
            get { return m_Group; }
            set { if (m_Group != null) m_Group.UnregisterToggle(this); m_Group = value; if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); } }
        }
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
        void Set(bool value, bool send)
        {
            if (m_IsOn == value) return;
            bool old = m_IsOn;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, send);
                }
            }
            // A toggle forced back on by its group changes nothing, so onValueChanged is not sent;
            // Unity's Toggle still invokes it with true.
            if (m_IsOn == old) return;
            // The checkmark's alpha is set at once; Unity cross-fades it when toggleTransition is
            // Fade.
            if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            if (send) onValueChanged.Invoke(m_IsOn);
        }
        void InternalToggle() { if (!IsActive() || !IsInteractable()) return; isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return; InternalToggle(); }
        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        Transform ICanvasElement.transform { get { return transform; } }
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }
    }
    public partial class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            // The toggle passed in is not checked against the group here; Unity throws an
            // ArgumentException when it does not belong.
            foreach (var t in m_Toggles.ToArray()) if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public bool AnyTogglesOn() { return m_Toggles.Any(t => t != null && t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.Where(t => t != null && t.isOn); }
        public Toggle GetFirstActiveToggle() { return ActiveToggles().FirstOrDefault(); }
        public void SetAllTogglesOff() { SetAllTogglesOff(true); }
        public void SetAllTogglesOff(bool sendCallback) { bool old = allowSwitchOff; allowSwitchOff = true; foreach (var t in m_Toggles.ToArray()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); } allowSwitchOff = old; }
        /// <summary>
        /// Empty here; Unity turns the first toggle on when none is on and allowSwitchOff is false.
        /// </summary>
        public void EnsureValidState() { }
    }

    public partial class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, ICanvasElement
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public partial class SubmitEvent : UnityEvent<string> { }
        [Serializable] public partial class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public partial class EndEditEvent : UnityEvent<string> { }
        string m_Text = "";
        Text m_TextComponent;
        /// <summary>The Text showing what is typed: its child "Text" unless set (Unity's input field holds that child as its text).</summary>
        public Text textComponent
        {
            get { return m_TextComponent ? m_TextComponent : (m_TextComponent = gameObject != null ? transform.Find("Text")?.gameObject.GetComponentNoPlaceholder(typeof(Text)) as Text : null); }
            set { m_TextComponent = value; }
        }
        public Graphic placeholder { get; set; }
        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public LineType lineType { get; set; }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public int characterLimit { get; set; }
        public bool readOnly { get; set; }
        public bool multiLine { get { return lineType != LineType.SingleLine; } }
        public char asteriskChar { get; set; } = '*';
        public bool shouldHideMobileInput { get; set; }
        public bool isFocused { get; private set; }
        public int caretPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public float caretBlinkRate { get; set; } = 0.85f;
        public int caretWidth { get; set; } = 1;
        public Color selectionColor { get; set; }
        public bool wasCanceled { get; private set; }
        public TouchScreenKeyboard touchScreenKeyboard { get { return null; } }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnChangeEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }
        public OnValidateInput onValidateInput { get; set; }
        public string text { get { return m_Text; } set { SetText(value, true); } }
        public void SetTextWithoutNotify(string value) { SetText(value, false); }
        void SetText(string value, bool send)
        {
            value = value ?? "";
            // Only the limit applies here: characterValidation and the stripping of line breaks in
            // single-line fields are skipped, where Unity's setter applies them.
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string(asteriskChar, value.Length) : value;
            if (placeholder != null) placeholder.enabled = value.Length == 0;
            if (send) onValueChanged.Invoke(m_Text);
        }
        /// <summary>What a person typing does: each character through onValidateInput and the limit, then the end of editing.</summary>
        public void TypeText(string typed)
        {
            if (readOnly || !IsInteractable()) return;
            ActivateInputField();
            string t = "";
            foreach (char c in typed ?? "")
            {
                char ch = onValidateInput != null ? onValidateInput(t, t.Length, c) : c;
                if (ch == '\0') continue;
                if (characterLimit > 0 && t.Length >= characterLimit) break;
                t += ch;
            }
            text = t;
            DeactivateInputField();
            onEndEdit.Invoke(m_Text);
        }
        /// <summary>
        /// Focus is set at once; Unity activates the field on its next update.
        /// </summary>
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
        public void DeactivateInputField(bool clearSelection) { isFocused = false; }
        public void ForceLabelUpdate() { }
        public void MoveTextEnd(bool shift) { caretPosition = m_Text.Length; }
        public void MoveTextStart(bool shift) { caretPosition = 0; }
        public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }
        public virtual void OnSubmit(BaseEventData eventData) { ActivateInputField(); }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        Transform ICanvasElement.transform { get { return transform; } }
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }
    }

    public partial class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public partial class SliderEvent : UnityEvent<float> { }
        float m_Value;
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        /// <summary>
        /// Changing minValue or maxValue here does not re-clamp the current value, and Set moves
        /// neither fillRect nor handleRect; Unity's Slider does both.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public virtual float value { get { return m_Value; } set { Set(value, true); } }
        public float normalizedValue { get { return Mathf.Approximately(minValue, maxValue) ? 0 : Mathf.InverseLerp(minValue, maxValue, value); } set { value = Mathf.Lerp(minValue, maxValue, value); this.value = value; } }
        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }
        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        Transform ICanvasElement.transform { get { return transform; } }
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }
    }

    public partial class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public partial class ScrollEvent : UnityEvent<float> { }
        float m_Value, m_Size = 0.2f;
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public int numberOfSteps { get; set; }
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value { get { return m_Value; } set { Set(value, true); } }
        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }
        void Set(float input, bool send)
        {
            float v = Mathf.Clamp01(input);
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (m_Value == v) return;
            m_Value = v;
            if (send) onValueChanged.Invoke(v);
        }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        Transform ICanvasElement.transform { get { return transform; } }
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }
    }

    public partial class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable] public partial class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        [Serializable] public partial class OptionDataList { public List<OptionData> options { get; set; } = new List<OptionData>(); }
        [Serializable] public partial class DropdownEvent : UnityEvent<int> { }
        int m_Value;
        public RectTransform template { get; set; }
        Text m_CaptionText, m_ItemText;
        /// <summary>The Texts of the chosen option and of the list's items: its children "Label" and "Item Label" unless set, as
        /// Unity's dropdown holds them (a blank one where the file holds none).</summary>
        public Text captionText { get { return m_CaptionText ? m_CaptionText : (m_CaptionText = childText("Label")); } set { m_CaptionText = value; } }
        public Image captionImage { get; set; }
        public Text itemText { get { return m_ItemText ? m_ItemText : (m_ItemText = childText("Item Label")); } set { m_ItemText = value; } }
        Text childText(string name)
        {
            GameObject at = (transform.Find(name) ?? Engine.PlaceholderChild(gameObject, name).transform).gameObject;
            return (Text)(at.GetComponentNoPlaceholder(typeof(Text)) ?? at.AddComponent(typeof(Text)));
        }
        public Image itemImage { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value { get { return m_Value; } set { Set(value, true); } }
        public void SetValueWithoutNotify(int input) { Set(input, false); }
        void Set(int v, bool send)
        {
            // With no options, any value is stored unclamped and still reported; Unity's Dropdown
            // ignores the change while playing.
            if (options.Count > 0) v = Mathf.Clamp(v, 0, options.Count - 1);
            if (m_Value == v) return;
            m_Value = v; RefreshShownValue();
            if (send) onValueChanged.Invoke(v);
        }
        public void RefreshShownValue() { if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text : ""; }
        public void AddOptions(List<OptionData> opts) { options.AddRange(opts); RefreshShownValue(); }
        public void AddOptions(List<string> opts) { options.AddRange(opts.Select(o => new OptionData(o))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> opts) { options.AddRange(opts.Select(o => new OptionData(o))); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        /// <summary>
        /// Show and Hide do nothing, so no option list is built from template; Unity creates and
        /// destroys that list.
        /// </summary>
        public void Show() { }
        public void Hide() { }
        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { Show(); }
        public virtual void OnCancel(BaseEventData eventData) { Hide(); }
    }

    public partial class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, ICanvasElement, ILayoutElement, ILayoutGroup
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public partial class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 m_Normalized = new Vector2(0, 1);
        RectTransform m_content;
        // on a blank placeholder, the content the scene file would have set is its child "Content" (a blank one where none is)
        public RectTransform content { get { if (m_content == null && gameObject.m_placeholder) m_content = (RectTransform)transform.Find("Content"); return m_content; } set { m_content = value; } }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        // a placeholder scroll view, as its scene file would hold it, has its scroll bars as children
        Scrollbar m_horizontalScrollbar, m_verticalScrollbar;
        public Scrollbar horizontalScrollbar { get { if (m_horizontalScrollbar == null && gameObject.m_placeholder) m_horizontalScrollbar = Engine.PlaceholderChild(gameObject, "Scrollbar Horizontal").GetComponent<Scrollbar>(); return m_horizontalScrollbar; } set { m_horizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { if (m_verticalScrollbar == null && gameObject.m_placeholder) m_verticalScrollbar = Engine.PlaceholderChild(gameObject, "Scrollbar Vertical").GetComponent<Scrollbar>(); return m_verticalScrollbar; } set { m_verticalScrollbar = value; } }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public float verticalScrollbarSpacing { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 velocity { get; set; }
        public Vector2 normalizedPosition { get { return m_Normalized; } set { Set(value); } }
        public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { Set(new Vector2(value, m_Normalized.y)); } }
        public float verticalNormalizedPosition { get { return m_Normalized.y; } set { Set(new Vector2(m_Normalized.x, value)); } }
        public RectTransform viewRect { get { return viewport ?? transform as RectTransform; } }
        void Set(Vector2 v)
        {
            // Only the stored position and the scroll bars change here, and the content is not
            // moved; Unity places the content from the normalized position.
            if (m_Normalized == v) return;
            m_Normalized = v;
            if (horizontalScrollbar != null) horizontalScrollbar.SetValueWithoutNotify(v.x);
            if (verticalScrollbar != null) verticalScrollbar.SetValueWithoutNotify(v.y);
            onValueChanged.Invoke(v);
        }
        public virtual void StopMovement() { velocity = Vector2.zero; }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
        // a finger's drag moves the content with it, in the view's units, and the position shown by as much of its range
        // (kept within it unless unrestricted, as the elastic springs back at the lift)
        Vector2 m_PointerStartLocalCursor, m_ContentStartPosition, m_NormalizedStart;
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (content == null) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = content.anchoredPosition;
            m_NormalizedStart = m_Normalized;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out Vector2 cursor);
            Vector2 delta = cursor - m_PointerStartLocalCursor, range = content.rect.size - viewRect.rect.size, normalized = m_NormalizedStart;
            for (int axis = 0; axis < 2; axis++)
            {
                if (!(axis == 0 ? horizontal : vertical) || range[axis] <= 0) { delta[axis] = 0; continue; }
                normalized[axis] = m_NormalizedStart[axis] - delta[axis] / range[axis];
                if (movementType != MovementType.Unrestricted) normalized[axis] = Mathf.Clamp01(normalized[axis]);
                delta[axis] = (m_NormalizedStart[axis] - normalized[axis]) * range[axis];
            }
            SetContentAnchoredPosition(m_ContentStartPosition + delta);
            Set(normalized);
        }
        /// <summary>
        /// Wheel scrolling, inertia and elastic spring-back are all left out here because OnScroll
        /// and LateUpdate do nothing; Unity's ScrollRect does all three.
        /// </summary>
        public virtual void OnScroll(PointerEventData data) { }
        protected virtual void SetContentAnchoredPosition(Vector2 position) { if (content != null) content.anchoredPosition = position; }
        protected virtual void LateUpdate() { }
        protected void UpdateBounds() { }
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return -1; } }
        public virtual float preferredWidth { get { return -1; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return -1; } }
        public virtual float preferredHeight { get { return -1; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return -1; } }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
        Transform ICanvasElement.transform { get { return transform; } }
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }
    }

    // ---- masks, effects, layout ----
    public partial class Mask : UIBehaviour, IMaterialModifier
    {
        public bool showMaskGraphic { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        public virtual bool MaskEnabled() { return IsActive(); }
        /// <summary>
        /// Returns the material unchanged; Unity's Mask builds a stencil material from it.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }
    public partial class RectMask2D : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Rect canvasRect { get { return rectTransform.rect; } }
        public Vector4 padding { get; set; }
        public Vector2Int softness { get; set; }
    }
    public abstract partial class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
        public abstract void ModifyMesh(VertexHelper vh);
        public virtual void ModifyMesh(Mesh mesh) { }
    }
    public partial class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
        /// <summary>
        /// No shadow or outline vertices are added here, so neither effect draws; Unity's Shadow
        /// and Outline add them.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }
    public partial class Outline : Shadow { }
    public partial class PositionAsUV1 : BaseMeshEffect { public override void ModifyMesh(VertexHelper vh) { } }

    public partial class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }
    }
    public partial class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        /// <summary>
        /// These settings are only held; here, unlike Unity, nothing applies them to the canvas's
        /// scale factor.
        /// </summary>
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
    }
    public partial class AspectRatioFitter : UIBehaviour, ILayoutSelfController
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1f;
        /// <summary>
        /// Nothing is resized here whatever the aspectMode; Unity's fitter sets the width or height
        /// from aspectRatio.
        /// </summary>
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }
    public partial class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        public virtual bool ignoreLayout { get; set; }
        public virtual float minWidth { get; set; } = -1;
        public virtual float minHeight { get; set; } = -1;
        public virtual float preferredWidth { get; set; } = -1;
        public virtual float preferredHeight { get; set; } = -1;
        public virtual float flexibleWidth { get; set; } = -1;
        public virtual float flexibleHeight { get; set; } = -1;
        public virtual int layoutPriority { get; set; } = 1;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }
    public abstract partial class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        protected RectTransform rectTransform { get { return transform as RectTransform; } }
        protected List<RectTransform> rectChildren
        {
            get
            {
                var l = new List<RectTransform>();
                foreach (Transform t in transform) if (t.gameObject.activeInHierarchy && t is RectTransform r) { var ig = t.GetComponent<ILayoutIgnorer>(); if (ig == null || !ig.ignoreLayout) l.Add(r); }
                return l;
            }
        }
        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
        public virtual float minWidth { get { return padding.horizontal; } }
        public virtual float preferredWidth { get { return padding.horizontal; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return padding.vertical; } }
        public virtual float preferredHeight { get { return padding.vertical; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();
        protected void SetDirty() { }
    }
    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        public bool childScaleWidth { get; set; }
        public bool childScaleHeight { get; set; }
        public bool reverseArrangement { get; set; }
        protected abstract bool IsVertical { get; }
        float Size(RectTransform r, bool v) { return v ? LayoutUtility.GetPreferredHeight(r) : LayoutUtility.GetPreferredWidth(r); }
        float Total(bool v) { var ch = rectChildren; float s = 0; foreach (var c in ch) s += Size(c, v); return s + Math.Max(0, ch.Count - 1) * spacing + (v ? padding.vertical : padding.horizontal); }
        public override float preferredWidth { get { return IsVertical ? padding.horizontal + rectChildren.Select(c => Size(c, false)).DefaultIfEmpty(0).Max() : Total(false); } }
        public override float preferredHeight { get { return IsVertical ? Total(true) : padding.vertical + rectChildren.Select(c => Size(c, true)).DefaultIfEmpty(0).Max(); } }
        public override void CalculateLayoutInputVertical() { }
        /// <summary>Places the children one after another along the axis, as the layout pass does.</summary>
        void Arrange()
        {
            // Only positions are set, from preferred sizes. Child sizes, childAlignment,
            // childForceExpand, childControl, childScale and reverseArrangement are all ignored.
            // Unity's layout group sizes children and applies those settings.
            float pos = IsVertical ? padding.top : padding.left;
            foreach (var c in rectChildren)
            {
                float size = Size(c, IsVertical);
                if (IsVertical) c.anchoredPosition = new Vector2(c.anchoredPosition.x, -(pos + size * (1 - c.pivot.y)));
                else c.anchoredPosition = new Vector2(pos + size * c.pivot.x, c.anchoredPosition.y);
                pos += size + spacing;
            }
        }
        public override void SetLayoutHorizontal() { if (!IsVertical) Arrange(); }
        public override void SetLayoutVertical() { if (IsVertical) Arrange(); }
    }
    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override bool IsVertical { get { return false; } } }
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override bool IsVertical { get { return true; } } }
    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
        /// <summary>
        /// The Flexible constraint takes the square root of the child count here, so 10 children
        /// give 3 columns. Unity fits as many columns as the width allows. startCorner and
        /// childAlignment are ignored.
        /// </summary>
        int Columns { get { int n = rectChildren.Count; return constraint == Constraint.FixedColumnCount ? constraintCount : constraint == Constraint.FixedRowCount ? (n + constraintCount - 1) / Math.Max(1, constraintCount) : Math.Max(1, (int)Math.Sqrt(n)); } }
        public override float preferredWidth { get { int c = Columns; return padding.horizontal + c * cellSize.x + Math.Max(0, c - 1) * spacing.x; } }
        public override float preferredHeight { get { int n = rectChildren.Count, c = Math.Max(1, Columns), r = (n + c - 1) / c; return padding.vertical + r * cellSize.y + Math.Max(0, r - 1) * spacing.y; } }
        public override void CalculateLayoutInputVertical() { }
        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical()
        {
            var ch = rectChildren; int cols = Math.Max(1, Columns);
            for (int i = 0; i < ch.Count; i++)
            {
                int x = startAxis == Axis.Horizontal ? i % cols : i / cols, y = startAxis == Axis.Horizontal ? i / cols : i % cols;
                ch[i].sizeDelta = cellSize;
                ch[i].anchoredPosition = new Vector2(padding.left + x * (cellSize.x + spacing.x) + cellSize.x * ch[i].pivot.x, -(padding.top + y * (cellSize.y + spacing.y) + cellSize.y * (1 - ch[i].pivot.y)));
            }
        }
    }
    public partial class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
        protected RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// MinSize fits nothing here; only PreferredSize is applied, while Unity's fitter supports
        /// both.
        /// </summary>
        public virtual void SetLayoutHorizontal() { if (horizontalFit == FitMode.PreferredSize) rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LayoutUtility.GetPreferredWidth(rectTransform)); }
        public virtual void SetLayoutVertical() { if (verticalFit == FitMode.PreferredSize) rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LayoutUtility.GetPreferredHeight(rectTransform)); }
    }
    public static partial class LayoutUtility
    {
        static float Get(RectTransform rect, Func<ILayoutElement, float> f, float fallback)
        {
            if (rect == null) return 0;
            float best = -1; int prio = int.MinValue;
            foreach (var c in rect.gameObject.GetComponents<Component>())
            {
                if (!(c is ILayoutElement e) || (c is Behaviour b && !b.enabled)) continue;
                float v = f(e);
                if (v < 0) continue;
                if (e.layoutPriority > prio || (e.layoutPriority == prio && v > best)) { best = v; prio = e.layoutPriority; }
            }
            return best >= 0 ? best : fallback;
        }
        /// <summary>
        /// With no layout element, the rect's own width is returned, and minWidth is not taken into
        /// account; Unity returns the larger of the min and preferred widths, falling back to 0.
        /// </summary>
        public static float GetPreferredWidth(RectTransform rect) { return Get(rect, e => e.preferredWidth, rect != null ? rect.rect.width : 0); }
        public static float GetPreferredHeight(RectTransform rect) { return Get(rect, e => e.preferredHeight, rect != null ? rect.rect.height : 0); }
        public static float GetMinWidth(RectTransform rect) { return Get(rect, e => e.minWidth, 0); }
        public static float GetMinHeight(RectTransform rect) { return Get(rect, e => e.minHeight, 0); }
        public static float GetFlexibleWidth(RectTransform rect) { return Get(rect, e => e.flexibleWidth, 0); }
        public static float GetFlexibleHeight(RectTransform rect) { return Get(rect, e => e.flexibleHeight, 0); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
    }
    /// <summary>Runs the layout pass at once: fitters and layout groups under the object set their children's sizes and places.</summary>
    public partial class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            foreach (Transform c in layoutRoot) if (c is RectTransform rc && c.gameObject.activeInHierarchy) ForceRebuildLayoutImmediate(rc);
            foreach (var comp in layoutRoot.gameObject.GetComponents<Component>())
                if (comp is ILayoutController lc && (!(comp is Behaviour b) || b.enabled)) { lc.SetLayoutHorizontal(); lc.SetLayoutVertical(); }
        }
        public static void MarkLayoutForRebuild(RectTransform rect) { if (rect != null) Engine.s_endOfFrame.Add(() => { if (rect) ForceRebuildLayoutImmediate(rect); }); }
    }
    public partial class CanvasUpdateRegistry
    {
        public static CanvasUpdateRegistry instance { get; } = new CanvasUpdateRegistry();
        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element) { }
        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element) { }
        public static bool IsRebuildingLayout() { return false; }
        public static bool IsRebuildingGraphics() { return false; }
    }
    public partial class FontData
    {
        public static FontData defaultFontData { get { return new FontData(); } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool richText { get; set; } = true;
        public float lineSpacing { get; set; } = 1f;
    }
}
