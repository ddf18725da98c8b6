/*
 * Lays out a horizontally scrolling list of data items in a ScrollRect, keeping only enough cell
 * objects alive to cover the visible area. Subclasses fill m_TableData and call an
 * InitializeContents overload to take the default cell width from the prefab. They then call
 * UpdateContents to size the content and place or rebind cells. m_Cells holds the live cells from
 * left to right with consecutive DataIndex values. After Start registers OnScrollPosChanged, each
 * scroll refreshes the visible rectangle, and ReuseCells moves cells that have left the view from
 * one end of the list to the other instead of creating new ones.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollRect))]
public class UITableViewHorizontalController<T> : UIViewController
{
	[SerializeField] private RectOffset m_Padding;
	private bool m_AdjustScaleFlag = false;
	
	private ScrollRect cachedScrollRect;
	public ScrollRect CachedScrollrect
	{
		get
		{
			if (cachedScrollRect == null)
			{
				cachedScrollRect = GetComponent<ScrollRect>();
			}
			
			return cachedScrollRect;
		}
	}
	
	[SerializeField] protected GameObject m_CellPrefab;
	[SerializeField] protected GameObject m_ScrollContent;
	[SerializeField] protected float m_SpacingWidth = 4.0f;
	[SerializeField] private float m_DefaultWidth = 5.0f;
	private float m_AdjustScaleRatio = 1.0f;

	protected List<T> m_TableData = new List<T>();

	private LinkedList<UITableViewCell<T>> m_Cells = new LinkedList<UITableViewCell<T>>();
	private Rect m_VisibleRect;
	[SerializeField] private RectOffset m_VisibleRectPadding;
	
	private Vector2 m_PrevScrollPos;
	
	protected virtual void Awake()
	{
	}
	
	protected virtual void Start()
	{
		CachedScrollrect.onValueChanged.AddListener(OnScrollPosChanged);
	}
	
	protected virtual float CellWidthAtIndex(int index)
	{
		return m_DefaultWidth;
	}
	
	/// <summary>
	/// Sums the cell widths plus one spacing between each neighbouring pair, then adds left and
	/// right padding. For example, three 100-wide cells at spacing 4 with padding 10 on each side
	/// give 10 + 308 + 10 = 328.
	/// </summary>
	protected void UpdateContentSize()
	{
		float contentWith = 0.0f;
		
		for (int i = 0; i < m_TableData.Count; i++)
		{
			contentWith += CellWidthAtIndex(i);
			
			if (i > 0)
			{
				contentWith += m_SpacingWidth;
			}
		}

		Vector2 sizeDelta = CachedScrollrect.content.sizeDelta;
		sizeDelta.x = m_Padding.left + contentWith + m_Padding.right;
		CachedScrollrect.content.sizeDelta = sizeDelta;
	}

	protected float TotalContentSize()
	{
		float contentWidth = 0.0f;

		for (int i = 0; i < m_TableData.Count; i++)
		{
			contentWidth += CellWidthAtIndex(i);

			if (i > 0)
			{
				contentWidth += m_SpacingWidth;
			}
		}

		return contentWidth;
	}
	
	/// <summary>
	/// The new cell is appended to the end of m_Cells, so callers must create cells in ascending
	/// index order to keep the list ordered.
	/// </summary>
	private UITableViewCell<T> CreateCellForIndex(int index)
	{
		GameObject cellObj = Instantiate(m_CellPrefab, Vector3.zero, Quaternion.identity);
		
		cellObj.SetActive(true);
		UITableViewCell<T> cell = cellObj.GetComponent<UITableViewCell<T>>();

		// Scale, size and offsets are saved before reparenting and restored afterwards so the new
		// parent does not change the cell's layout. With InitializeContents(ratio), the x and y
		// scale are then multiplied by the ratio.
		Vector3 scale = cell.transform.localScale;
		Vector2 sizeDeltaBak = cell.CachedRectTransform.sizeDelta;
		Vector2 offsetMinBak = cell.CachedRectTransform.offsetMin;
		Vector2 offsetMaxBak = cell.CachedRectTransform.offsetMax;
		
		cell.transform.SetParent(m_ScrollContent.transform, false);
		cell.transform.localScale = scale;
		if (m_AdjustScaleFlag == true)
		{
			cell.transform.localScale = new Vector3(scale.x* m_AdjustScaleRatio, scale.y * m_AdjustScaleRatio, scale.z);
		}
		cell.CachedRectTransform.sizeDelta = sizeDeltaBak;
		cell.CachedRectTransform.offsetMin = offsetMinBak;
		cell.CachedRectTransform.offsetMax = offsetMaxBak;

		UpdateCellForIndex(cell, index);
		
		m_Cells.AddLast(cell);
		
		return cell;
	}

	/// <summary>
	/// An index outside 0..Count-1 hides the cell but leaves it in m_Cells, which is how cells
	/// pushed past either end of the data are parked.
	/// </summary>
	private void UpdateCellForIndex(UITableViewCell<T> cell, int index)
	{
		cell.DataIndex = index;

		if (cell.DataIndex >= 0 && cell.DataIndex <= m_TableData.Count - 1)
		{
			cell.gameObject.SetActive(true);
			cell.UpdateContent(m_TableData[cell.DataIndex]);
			cell.Width = CellWidthAtIndex(cell.DataIndex);
		}
		else
		{
			cell.gameObject.SetActive(false);
		}
	}

	private void UpdateVisibleRect()
	{
		m_VisibleRect.x = CachedScrollrect.content.anchoredPosition.x + m_VisibleRectPadding.left;
		m_VisibleRect.y = -CachedScrollrect.content.anchoredPosition.y + m_VisibleRectPadding.top;
		m_VisibleRect.width = CachedRectTransform.rect.width + m_VisibleRectPadding.left + m_VisibleRectPadding.right;
		m_VisibleRect.height = CachedRectTransform.rect.height + m_VisibleRectPadding.top + m_VisibleRectPadding.bottom;
	}

	/// <summary>
	/// Takes the default width from the prefab's RectTransform at scale 1. Call this before
	/// UpdateContents so layout uses the prefab width instead of the serialized fallback.
	/// </summary>
	protected void InitializeContents()
	{
		m_AdjustScaleFlag = false;
		m_AdjustScaleRatio = 1.0f;
		RectTransform cellRect = m_CellPrefab.GetComponent<RectTransform>();
		if (cellRect != null)
		{
			m_DefaultWidth = cellRect.sizeDelta.x;
		}	
	}

	/// <summary>
	/// Like the overload above, but it scales both the default width and every new cell. For
	/// example, a 200-wide prefab at ratio 0.5 gives 100-wide cells.
	/// </summary>
	protected void InitializeContents(float ratio)
	{
		m_AdjustScaleFlag = true;
		m_AdjustScaleRatio = ratio;
		RectTransform cellRect = m_CellPrefab.GetComponent<RectTransform>();
		if (cellRect != null)
		{
			m_DefaultWidth = cellRect.sizeDelta.x * m_AdjustScaleRatio;
		}	
	}

	protected void UpdateContents()
	{
		UpdateContentSize();
		UpdateVisibleRect();
		
		// On the first layout, this walks the data from the left padding and creates only the
		// first cell with an edge inside the visible rectangle. FillVisibleRectWithCells then
		// appends the rest. If no cell qualifies, nothing is created.
		if (m_Cells.Count < 1)
		{
			Vector2 cellLeftPosition = new Vector2(m_Padding.left, 0);
			
			for (int i = 0; i < m_TableData.Count; i++)
			{
				float cellWidth = CellWidthAtIndex(i);
				Vector2 cellRightPosition = cellLeftPosition + new Vector2(cellWidth, 0);
				
				if ((cellLeftPosition.x >= m_VisibleRect.x && cellLeftPosition.x <= m_VisibleRect.x + m_VisibleRect.width) ||
				    (cellRightPosition.x >= m_VisibleRect.x && cellRightPosition.x <= m_VisibleRect.x + m_VisibleRect.width))
				{
					UITableViewCell<T> newCell = CreateCellForIndex(i);
					newCell.Left = cellLeftPosition;
					break;
				}
				
				cellLeftPosition = cellRightPosition + new Vector2(m_SpacingWidth, 0);
			}
			
			FillVisibleRectWithCells();
		}
		else
		{
			// Later updates keep the existing objects and the first cell's index. They rebind the
			// following cells to consecutive indices and pack them edge to edge, so cells whose
			// index now falls past the data are hidden.
			LinkedListNode<UITableViewCell<T>> node = m_Cells.First;
			
			UpdateCellForIndex(node.Value, node.Value.DataIndex);
			
			node = node.Next;
			while (node != null)
			{
				UpdateCellForIndex(node.Value, node.Previous.Value.DataIndex + 1);
				node.Value.Left = node.Previous.Value.Right + new Vector2(m_SpacingWidth, 0);
				
				node = node.Next;
			}
			
			FillVisibleRectWithCells();
		}
	}
	
	/// <summary>
	/// Only grows the right end: it appends cells while data remains and the next left edge is
	/// still within -x + width of the visible rectangle.
	/// </summary>
	private void FillVisibleRectWithCells()
	{
		if (m_Cells.Count < 1)
		{
			return;
		}

		UITableViewCell<T> lastCell = m_Cells.Last.Value;
		int nextIndex = lastCell.DataIndex + 1;
		Vector2 nextLeftPosition = lastCell.Right + new Vector2(m_SpacingWidth, 0);

		while (nextIndex < m_TableData.Count &&  nextLeftPosition.x <= -m_VisibleRect.x + m_VisibleRect.width)
		{
			UITableViewCell<T> cell = CreateCellForIndex(nextIndex);
			cell.Left = nextLeftPosition;

			lastCell = cell;
			nextIndex = lastCell.DataIndex + 1;
			nextLeftPosition = lastCell.Right + new Vector2(m_SpacingWidth, 0);
		}
	}

	public void OnScrollPosChanged(Vector2 scrollPos)
	{
		UpdateVisibleRect();
		
		// A smaller x than last time is direction 1, which moves trailing cells to the front.
		// Anything else, including no change, is -1, which moves leading cells to the back.
		ReuseCells(scrollPos.x < m_PrevScrollPos.x ? 1 : -1);
		
		m_PrevScrollPos = scrollPos;
	}
	
	public void ReuseCells(int scrollDirection)
	{
		if (m_Cells.Count < 1)
		{
			return;
		}
		
		// When the view is wider than all cells together, nothing is recycled.
		if (m_VisibleRect.width > TotalContentSize())
		{
			return;
		}

		if (scrollDirection < 0)
		{
			UITableViewCell<T> cell = m_Cells.First.Value;
			// Each cell whose right edge has passed the left of the view is rebound to the index
			// after the current last cell and moved to the end. An index past the data hides it.
			while (cell.Right.x < -m_VisibleRect.x)
			{
				UITableViewCell<T> lastCell = m_Cells.Last.Value;
				UpdateCellForIndex(cell, lastCell.DataIndex + 1);
				cell.Left = lastCell.Right + new Vector2(m_SpacingWidth, 0);
				
				m_Cells.AddLast(cell);
				m_Cells.RemoveFirst();
				
				cell = m_Cells.First.Value;
			}
			
			FillVisibleRectWithCells();
		}
		else if (scrollDirection > 0)
		{
			UITableViewCell<T> cell = m_Cells.Last.Value;
			// Mirrors the loop above: a cell whose left edge lies beyond the right of the view is
			// rebound to the index before the first cell and moved to the front. No fill step
			// follows in this direction.
			while (cell.Left.x > -m_VisibleRect.x + m_VisibleRect.width)
			{
				UITableViewCell<T> firstCell = m_Cells.First.Value;
				UpdateCellForIndex(cell, firstCell.DataIndex - 1);
				cell.Right = firstCell.Left + new Vector2(-m_SpacingWidth, 0);
				
				m_Cells.AddFirst(cell);
				m_Cells.RemoveLast();
				
				cell = m_Cells.Last.Value;
			}
		}
	}
}
