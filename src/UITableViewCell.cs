/*
 * Base for a table-view cell bound to data of type T, holding its data index and exposing its size
 * and edge positions in anchored space. Each edge getter adds that edge's local corner offset to
 * anchoredPosition and the setter subtracts it, so assigning an edge moves the cell until that
 * edge is at the given value.
 */
using UnityEngine;

public class UITableViewCell<T> : UIViewController
{
	public int DataIndex { get; set; }

	/// <summary>
	/// Overridden by cells to show itemData; the base does nothing.
	/// </summary>
	public virtual void UpdateContent(T itemData) { }
	
	/// <summary>
	/// Height and Width read and write sizeDelta, which equals the actual size only when the
	/// anchors coincide.
	/// </summary>
	public float Height { get { return CachedRectTransform.sizeDelta.y; } set { var v = CachedRectTransform.sizeDelta; v.y = value; CachedRectTransform.sizeDelta = v; } }
	
	public float Width { get { return CachedRectTransform.sizeDelta.x; } set { var v = CachedRectTransform.sizeDelta; v.x = value; CachedRectTransform.sizeDelta = v; } }
	
	/// <summary>
	/// GetLocalCorners fills bottom-left, top-left, top-right and bottom-right, so index 1 gives
	/// the top; with pivot 0.5 and height 100 the top is anchoredPosition plus 50 on y, and x is
	/// unchanged.
	/// </summary>
	public Vector2 Top { get { var v = CachedRectTransform.anchoredPosition; Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); return v + new Vector2(0, vertices[1].y); } set { Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); CachedRectTransform.anchoredPosition = value - new Vector2(0, vertices[1].y); } }
	
	public Vector2 Bottom { get { var v = CachedRectTransform.anchoredPosition; Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); return v + new Vector2(0, vertices[3].y); } set { Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); CachedRectTransform.anchoredPosition = value - new Vector2(0, vertices[3].y); } }
	
	public Vector2 Left { get { var v = CachedRectTransform.anchoredPosition; Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); return v + new Vector2(vertices[0].x, 0); } set { Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); CachedRectTransform.anchoredPosition = value - new Vector2(vertices[0].x, 0); } }
	
	public Vector2 Right { get { var v = CachedRectTransform.anchoredPosition; Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); return v + new Vector2(vertices[2].x, 0); } set { Vector3[] vertices = new Vector3[4]; CachedRectTransform.GetLocalCorners(vertices); CachedRectTransform.anchoredPosition = value - new Vector2(vertices[2].x, 0); } }
}
