// Stand-in for Unity's UnityEngine.UI: components hold their values and their UnityEvents invoke listeners; nothing is drawn or laid out.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender, MaxUpdateValue }

	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : UIBehaviour
	{
		[SerializeField] protected Material m_Material;
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		/// <summary>
		/// Returns the material field as is, so it is null when none is set; Unity's material falls
		/// back to the default UI material, and its materialForRendering lets IMaterialModifier
		/// components such as masks change it.
		/// </summary>
		public virtual Material materialForRendering { get { return material; } }
		/// <summary>
		/// Null here; Unity's Graphic gives its white texture.
		/// </summary>
		public virtual Texture mainTexture { get { return null; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual void SetAllDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void Rebuild(CanvasUpdate update) { }
		protected virtual void UpdateMaterial() { }
		protected virtual void UpdateGeometry() { }
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
		/// <summary>
		/// Only checks that the component is active and enabled; Unity's also consults
		/// ICanvasRaycastFilter components and CanvasGroups up the hierarchy.
		/// </summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled; }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Type m_Type = Type.Simple;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool hasBorder { get { if (m_Sprite == null) return false; var b = m_Sprite.border; return b.x != 0f || b.y != 0f || b.z != 0f || b.w != 0f; } }
		public override Texture mainTexture { get { return m_Sprite != null ? m_Sprite.texture : null; } }
		/// <summary>
		/// Gives the sprite's rect width as is; Unity's divides by pixelsPerUnit and uses the
		/// border-based minimum size for sliced and tiled images.
		/// </summary>
		public float preferredWidth { get { return m_Sprite != null ? m_Sprite.rect.width : 0f; } }
		public float preferredHeight { get { return m_Sprite != null ? m_Sprite.rect.height : 0f; } }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;
		[SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
		public override Texture mainTexture { get { return m_Texture; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = String.Empty;
		[SerializeField] private int m_FontSize = 14;
		[SerializeField] private float m_LineSpacing = 1f;
		[SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? String.Empty; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }

		// No font is measured: a character is taken as fontSize wide and a line as fontSize * lineSpacing high.
		public float preferredWidth
		{
			get { float w = 0f; foreach (var line in m_Text.Split('\n')) w = Mathf.Max(w, line.Length * m_FontSize); return w; }
		}
		public float preferredHeight { get { return m_Text.Split('\n').Length * m_FontSize * m_LineSpacing; } }
	}

	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;
		[SerializeField] private ColorBlock m_Colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white };

		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

		// As in Unity, the target graphic defaults to the Graphic on the same object.
		protected override void Awake()
		{
			if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
		}

		// As in Unity, an enabled CanvasGroup above that is not interactable makes it not interactable too.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			foreach (var g in GetComponentsInParent<CanvasGroup>())
			{
				if (g.enabled && !g.interactable) return false;
				if (g.enabled && g.ignoreParentGroups) break;
			}
			return true;
		}
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private float m_Value;

		/// <summary>
		/// Only clamps; Unity's Slider also rounds when wholeNumbers is on and invokes
		/// onValueChanged on a change.
		/// </summary>
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] private float m_Value;

		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	// Nothing scrolls by itself: settings and velocity are held; onValueChanged runs its listeners when invoked.
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] private bool m_Inertia = true;
		[SerializeField] private Scrollbar m_HorizontalScrollbar;
		[SerializeField] private Scrollbar m_VerticalScrollbar;
		[SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		private Vector2 m_Velocity;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
		public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		/// <summary>
		/// Zeroes the velocity for any button; Unity's does so only for the left button.
		/// </summary>
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { m_Velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = String.Empty;
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public string text
		{
			get { return m_Text; }
			// No character limit, line type or validation is applied, unlike Unity's InputField.
			set { string v = value ?? String.Empty; if (m_Text == v) return; m_Text = v; m_OnValueChanged.Invoke(v); }
		}

		/// <summary>
		/// Does nothing; Unity's makes the field active for editing on its next update.
		/// </summary>
		public void ActivateInputField() { }
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;
			public Sprite image;
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
		}

		[SerializeField] private Text m_CaptionText;
		[SerializeField] private List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] private int m_Value;

		public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; } }
		/// <summary>
		/// Setting the list does not refresh the caption here, whereas Unity's setter calls
		/// RefreshShownValue.
		/// </summary>
		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
		// As in Unity, a value set while there are no options is ignored.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (m_Options.Count == 0 || value == m_Value) return;
				// No onValueChanged fires after a change, unlike Unity's Dropdown.
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
			}
		}

		private void RefreshShownValue()
		{
			if (m_CaptionText != null) m_CaptionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : String.Empty;
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
		[SerializeField] protected float m_MatchWidthOrHeight;

		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
	}

	public class GraphicRaycaster : BaseRaycaster { }

	public class LayoutElement : UIBehaviour
	{
		[SerializeField] private float m_PreferredHeight = -1;
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
	}

	public class LayoutGroup : UIBehaviour { }

	public class GridLayoutGroup : LayoutGroup { }

	public class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }
		public virtual void ModifyMesh(Mesh mesh) { }
		public virtual void ModifyMesh(VertexHelper vh) { }
	}

	// Holds vertices and triangle indices as lists; FillMesh copies them into the Mesh.
	public class VertexHelper : IDisposable
	{
		private readonly List<UIVertex> m_Verts = new List<UIVertex>();
		private readonly List<int> m_Indices = new List<int>();

		public VertexHelper() { }

		public VertexHelper(Mesh m)
		{
			// Copies only positions, 32-bit colors and first UVs, defaulting to white and zero
			// where the mesh has fewer; Unity's also copies the other UV channels, normals and
			// tangents.
			var pos = m.vertices; var col = m.colors32; var uv = m.uv;
			for (int i = 0; i < pos.Length; i++)
				m_Verts.Add(new UIVertex { position = pos[i], color = i < col.Length ? col[i] : (Color32)Color.white, uv0 = i < uv.Length ? uv[i] : Vector2.zero });
			m_Indices.AddRange(m.triangles);
		}

		public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
		public void AddVert(UIVertex v) { m_Verts.Add(v); }
		public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			for (int i = 0; i < verts.Count; i++) { m_Indices.Add(m_Verts.Count); m_Verts.Add(verts[i]); }
		}

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices) stream.Add(m_Verts[i]);
		}

		public void FillMesh(Mesh mesh)
		{
			mesh.Clear();
			// Has no 65000-vertex check, sets no normals, tangents or extra UVs, and skips
			// RecalculateBounds, all of which Unity's FillMesh does.
			var pos = new Vector3[m_Verts.Count]; var col = new Color32[m_Verts.Count]; var uv = new Vector2[m_Verts.Count];
			for (int i = 0; i < m_Verts.Count; i++) { pos[i] = m_Verts[i].position; col[i] = m_Verts[i].color; uv[i] = m_Verts[i].uv0; }
			mesh.vertices = pos; mesh.colors32 = col; mesh.uv = uv; mesh.triangles = m_Indices.ToArray();
		}

		public void Dispose() { }
	}
}
