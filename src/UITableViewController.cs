using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Vertical table view: the counterpart of UITableViewHorizontalController. Cells are laid out
/// from the top of the content downwards and reused as they scroll out of view.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class UITableViewController<T> : UIViewController
{
	[SerializeField] private RectOffset m_Padding = new RectOffset();
	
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
	[SerializeField] protected float m_SpacingHeight = 4.0f;
	[SerializeField] private float m_DefaultHeight = 5.0f;

	protected List<T> m_TableData = new List<T>();

	private LinkedList<UITableViewCell<T>> m_Cells = new LinkedList<UITableViewCell<T>>();
	/// <summary>
	/// y is the scrolled distance from the top of the content; the visible band in content
	/// coordinates runs from -y down to -(y + height).
	/// </summary>
	private Rect m_VisibleRect;
	[SerializeField] private RectOffset m_VisibleRectPadding = new RectOffset();
	
	private Vector2 m_PrevScrollPos;
	
	protected virtual void Awake()
	{
	}
	
	protected virtual void Start()
	{
		CachedScrollrect.onValueChanged.AddListener(OnScrollPosChanged);
	}
	
	protected virtual float CellHeightAtIndex(int index)
	{
		return m_DefaultHeight;
	}
	
	/// <summary>
	/// Spacing is added only between cells, plus the top and bottom padding.
	/// </summary>
	protected void UpdateContentSize()
	{
		Vector2 sizeDelta = CachedScrollrect.content.sizeDelta;
		sizeDelta.y = m_Padding.top + TotalContentSize() + m_Padding.bottom;
		CachedScrollrect.content.sizeDelta = sizeDelta;
	}

	protected float TotalContentSize()
	{
		float contentHeight = 0.0f;

		for (int i = 0; i < m_TableData.Count; i++)
		{
			contentHeight += CellHeightAtIndex(i);

			if (i > 0)
			{
				contentHeight += m_SpacingHeight;
			}
		}

		return contentHeight;
	}
	
	private UITableViewCell<T> CreateCellForIndex(int index)
	{
		GameObject cellObj = Instantiate(m_CellPrefab, Vector3.zero, Quaternion.identity);
		
		cellObj.SetActive(true);
		UITableViewCell<T> cell = cellObj.GetComponent<UITableViewCell<T>>();

		// The prefab's layout is kept under the content, as in the horizontal table.
		Vector3 scale = cell.transform.localScale;
		Vector2 sizeDeltaBak = cell.CachedRectTransform.sizeDelta;
		Vector2 offsetMinBak = cell.CachedRectTransform.offsetMin;
		Vector2 offsetMaxBak = cell.CachedRectTransform.offsetMax;
		
		cell.transform.SetParent(m_ScrollContent.transform, false);
		cell.transform.localScale = scale;
		cell.CachedRectTransform.sizeDelta = sizeDeltaBak;
		cell.CachedRectTransform.offsetMin = offsetMinBak;
		cell.CachedRectTransform.offsetMax = offsetMaxBak;

		UpdateCellForIndex(cell, index);
		
		m_Cells.AddLast(cell);
		
		return cell;
	}

	private void UpdateCellForIndex(UITableViewCell<T> cell, int index)
	{
		cell.DataIndex = index;

		// An index outside the data hides the cell; it stays in the list for later reuse.
		if (cell.DataIndex >= 0 && cell.DataIndex <= m_TableData.Count - 1)
		{
			cell.gameObject.SetActive(true);
			cell.UpdateContent(m_TableData[cell.DataIndex]);
			cell.Height = CellHeightAtIndex(cell.DataIndex);
		}
		else
		{
			cell.gameObject.SetActive(false);
		}
	}

	private void UpdateVisibleRect()
	{
		m_VisibleRect.x = -CachedScrollrect.content.anchoredPosition.x + m_VisibleRectPadding.left;
		m_VisibleRect.y = CachedScrollrect.content.anchoredPosition.y - m_VisibleRectPadding.top;
		m_VisibleRect.width = CachedRectTransform.rect.width + m_VisibleRectPadding.left + m_VisibleRectPadding.right;
		m_VisibleRect.height = CachedRectTransform.rect.height + m_VisibleRectPadding.top + m_VisibleRectPadding.bottom;
	}

	protected void InitializeContents()
	{
		RectTransform cellRect = m_CellPrefab.GetComponent<RectTransform>();
		if (cellRect != null)
		{
			m_DefaultHeight = cellRect.sizeDelta.y;
		}	
	}

	protected void UpdateContents()
	{
		UpdateContentSize();
		UpdateVisibleRect();
		
		// On the first call, only the first cell that overlaps the visible band is created.
		// FillVisibleRectWithCells then adds the cells below it.
		if (m_Cells.Count < 1)
		{
			Vector2 cellTopPosition = new Vector2(0, -m_Padding.top);
			
			for (int i = 0; i < m_TableData.Count; i++)
			{
				float cellHeight = CellHeightAtIndex(i);
				Vector2 cellBottomPosition = cellTopPosition - new Vector2(0, cellHeight);
				
				if ((cellTopPosition.y <= -m_VisibleRect.y && cellTopPosition.y >= -m_VisibleRect.y - m_VisibleRect.height) ||
				    (cellBottomPosition.y <= -m_VisibleRect.y && cellBottomPosition.y >= -m_VisibleRect.y - m_VisibleRect.height))
				{
					UITableViewCell<T> newCell = CreateCellForIndex(i);
					newCell.Top = cellTopPosition;
					break;
				}
				
				cellTopPosition = cellBottomPosition - new Vector2(0, m_SpacingHeight);
			}
			
			FillVisibleRectWithCells();
		}
		else
		{
			// Later calls keep the first cell's index and renumber the rest consecutively.
			LinkedListNode<UITableViewCell<T>> node = m_Cells.First;
			
			UpdateCellForIndex(node.Value, node.Value.DataIndex);
			
			node = node.Next;
			while (node != null)
			{
				UpdateCellForIndex(node.Value, node.Previous.Value.DataIndex + 1);
				node.Value.Top = node.Previous.Value.Bottom - new Vector2(0, m_SpacingHeight);
				
				node = node.Next;
			}
			
			FillVisibleRectWithCells();
		}
	}
	
	private void FillVisibleRectWithCells()
	{
		if (m_Cells.Count < 1)
		{
			return;
		}

		UITableViewCell<T> lastCell = m_Cells.Last.Value;
		int nextIndex = lastCell.DataIndex + 1;
		Vector2 nextTopPosition = lastCell.Bottom - new Vector2(0, m_SpacingHeight);

		while (nextIndex < m_TableData.Count && nextTopPosition.y >= -m_VisibleRect.y - m_VisibleRect.height)
		{
			UITableViewCell<T> cell = CreateCellForIndex(nextIndex);
			cell.Top = nextTopPosition;

			lastCell = cell;
			nextIndex = lastCell.DataIndex + 1;
			nextTopPosition = lastCell.Bottom - new Vector2(0, m_SpacingHeight);
		}
	}

	public void OnScrollPosChanged(Vector2 scrollPos)
	{
		UpdateVisibleRect();
		
		// A rising y (towards the top) gives 1: cells are recycled from the bottom to the front.
		ReuseCells(scrollPos.y > m_PrevScrollPos.y ? 1 : -1);
		
		m_PrevScrollPos = scrollPos;
	}
	
	public void ReuseCells(int scrollDirection)
	{
		if (m_Cells.Count < 1)
		{
			return;
		}
		
		if (m_VisibleRect.height > TotalContentSize())
		{
			return;
		}

		if (scrollDirection < 0)
		{
			UITableViewCell<T> cell = m_Cells.First.Value;
			// Cells that have left at the top take the index after the last cell and go to the end.
			while (cell.Bottom.y > -m_VisibleRect.y)
			{
				UITableViewCell<T> lastCell = m_Cells.Last.Value;
				UpdateCellForIndex(cell, lastCell.DataIndex + 1);
				cell.Top = lastCell.Bottom - new Vector2(0, m_SpacingHeight);
				
				m_Cells.AddLast(cell);
				m_Cells.RemoveFirst();
				
				cell = m_Cells.First.Value;
			}
			
			FillVisibleRectWithCells();
		}
		else if (scrollDirection > 0)
		{
			UITableViewCell<T> cell = m_Cells.Last.Value;
			// Cells below the bottom edge take the index before the first cell and go to the front.
			while (cell.Top.y < -m_VisibleRect.y - m_VisibleRect.height)
			{
				UITableViewCell<T> firstCell = m_Cells.First.Value;
				UpdateCellForIndex(cell, firstCell.DataIndex - 1);
				cell.Bottom = firstCell.Top + new Vector2(0, m_SpacingHeight);
				
				m_Cells.AddFirst(cell);
				m_Cells.RemoveLast();
				
				cell = m_Cells.Last.Value;
			}
		}
	}
}
