using UnityEngine;

/// <summary>
/// セパレーター管理クラス
/// </summary>
public class UIValiableScrollRectSeparater : MonoBehaviour
{
	/// <summary>
	/// セパレーターが含まれるインサート先のコンテンツインデックス
	/// </summary>
	/// <value>The index of the insert content.</value>
	public int InsertContentIndex { get; protected set; }
	/// <summary>
	/// 仮想空間上の座標
	/// </summary>
	protected Vector2 m_VirtualLocalPosition;
	/// <summary>
	/// セパレータアイテムの数
	/// </summary>
	/// <value>The item count.</value>
	public int ItemCount { get; protected set; }

	/// <summary>
	/// セパレーターに各情報を設定する
	/// </summary>
	/// <param name="insertContentIndex">Insert content index.</param>
	/// <param name="itemCount">Item count.</param>
	public void Initialize(int insertContentIndex, int itemCount)
	{
		// The separator becomes visible only through this call.
		this.InsertContentIndex = insertContentIndex;
		this.ItemCount = itemCount;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 削除
	/// </summary>
	public void Destroy()
	{
		// Resolves to Object.Destroy because this method takes no arguments. Unity destroys the
		// object at the end of the frame.
		Destroy(gameObject);
	}

	/// <summary>
	/// 仮想座標値を設定する
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public void SetVirtualLocalPosition(float x, float y)
	{
		// Stored apart from the transform. Nothing moves until UpdatePostion is called.
		m_VirtualLocalPosition.x = x;
		m_VirtualLocalPosition.y = y;
	}

	/// <summary>
	/// 仮想座標上のローカル座標を取得する
	/// </summary>
	/// <returns>The virtual local position.</returns>
	public Vector2 GetVirtualLocalPosition()
	{
		return m_VirtualLocalPosition;
	}

	/// <summary>
	/// 座標を設定する
	/// </summary>
	public void UpdatePostion()
	{
		// Only x and y are copied, so the transform's z stays as it was.
		Vector3 nextPosition = transform.localPosition;
		nextPosition.x = m_VirtualLocalPosition.x;
		nextPosition.y = m_VirtualLocalPosition.y;
		transform.localPosition = nextPosition;
	}
}
