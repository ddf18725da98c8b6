/*
 * A UI Graphic that takes part in raycasts but draws nothing. Every dirty, rebuild and mesh hook
 * is overridden empty, and the rendering material is null. Awake tells the CanvasRenderer to cull
 * before the base setup runs. The RectTransform can therefore catch pointer events without
 * producing geometry.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsRectCollider : Graphic
{
	public override bool Raycast(Vector2 sp, Camera eventCamera)
	{
		return base.Raycast(sp, eventCamera);
	}

	protected override void Awake()
	{
		CanvasRenderer cr = GetComponent<CanvasRenderer>();
		cr.cull = true;

		base.Awake();
	}

	/// <summary>
	/// These empty overrides keep the base Graphic from ever queuing a layout, vertex or material
	/// rebuild.
	/// </summary>
	public override void SetAllDirty() { }
	public override void SetLayoutDirty() { }
	public override void SetVerticesDirty() { }
	public override void SetMaterialDirty() { }
	protected override void OnRectTransformDimensionsChange() { }
	protected override void OnBeforeTransformParentChanged() { }
	protected override void OnTransformParentChanged() { }
	public override Material materialForRendering { get { return null; } }
	public override void Rebuild(CanvasUpdate update) { }
	protected override void UpdateMaterial() { }
	protected override void UpdateGeometry() { }
	protected override void OnPopulateMesh(VertexHelper vh) { }
}
