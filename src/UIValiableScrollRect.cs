using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UIスクロールを管理する拡張機能
/// </summary>
public class UIValiableScrollRect : ScrollRect
{
	//ドラッグした時に呼ばれるデリゲート登録
	public delegate void OnBeginDragDelegate();
	/// <summary>
	/// Receives the direction and distance of the last drag step only, not of the whole gesture.
	/// </summary>
	public delegate void OnEndDragDelegate(Vector2 dragDir, float distance);
	public delegate void OnDragDelegate(PointerEventData pointerEventData);
	public OnBeginDragDelegate onBeginDrag;
	public OnEndDragDelegate onEndDrag;
	public OnDragDelegate onDrag;

	//ドラッグ中か
	protected bool m_IsDrag;
	//ドラッグをしている距離
	protected float m_DragDist;
	//ドラッグの方向
	protected Vector2 m_DragDir = Vector2.zero;
	/// <summary>
	/// Start and end are the previous and current pointer positions of one OnDrag step, not the
	/// ends of the whole drag.
	/// </summary>
	protected Vector2 m_DragStartPosition = Vector2.zero;
	protected Vector2 m_DragEndPosition = Vector2.zero;


	public UIValiableScrollRect() : base()
	{
	}


	//If you override this method, please call 'base.OnInitializePotentialDrag(pointerEventData);' in inheritance class.
	public override void OnInitializePotentialDrag(PointerEventData pointerEventData)
	{
		base.OnInitializePotentialDrag(pointerEventData);
	}
	//If you override this method, please call 'base.OnBeginDrag(pointerEventData);' in inheritance class.
	public override void OnBeginDrag(PointerEventData pointerEventData)
	{
		base.OnBeginDrag(pointerEventData);
		//情報をリセット
		m_IsDrag = true;
		// Both ends start at the press point, so the first OnDrag measures from where the drag
		// began. Direction and distance are not cleared, so they keep the previous gesture's
		// values until the first OnDrag.
		m_DragStartPosition = m_DragEndPosition = pointerEventData.position;
		if (onBeginDrag != null)
		{
			//スクロール操作開始
			onBeginDrag();
		}
	}
	//If you override this method, please call 'base.OnDrag(pointerEventData);' in inheritance class.
	public override void OnDrag(PointerEventData pointerEventData)
	{
		base.OnDrag(pointerEventData);
		//ドラッグ距離保持
		m_DragStartPosition = m_DragEndPosition;
		m_DragEndPosition = pointerEventData.position;
		m_DragDir = m_DragEndPosition - m_DragStartPosition;
		m_DragDir = m_DragDir.normalized;
		m_DragDist = Vector2.Distance(m_DragEndPosition, m_DragStartPosition);

		//ドラッグ操作中
		if (onDrag != null)
		{
			//スクロール操作中
			onDrag(pointerEventData);
		}
	}
	//If you override this method, please call 'base.OnEndDrag(pointerEventData);' in inheritance class.
	public override void OnEndDrag(PointerEventData pointerEventData)
	{
		base.OnEndDrag(pointerEventData);
		if (onEndDrag != null)
		{
			//スクロール操作終了
			onEndDrag(m_DragDir, m_DragDist);
		}
		// Cleared after the callback, so onEndDrag still sees the drag as active.
		m_IsDrag = false;
	}
}
