/*
 * Switches on the page indicator for each page whose centre lies inside the visible span of a
 * ScrollRect. Start collects every UIScrollPagePointerChild below this object, including inactive
 * ones, and turns them all off. Each frame Update measures the viewport span along the scroll
 * axis, computes each indicator's page centre from its order, the page size and the start offset,
 * and turns it on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollPagePointer : MonoBehaviour
{
	/// <summary>
	/// スクロールの表示元
	/// </summary>
	[SerializeField]
	private ScrollRect m_ScrollRect = null;

	/// <summary>
	/// ひとページのサイズ（単位は子オブジェクトのサイズ, 内部で１ページの中央位置の座標を算出したいので、アンカーが両端を指定している場合のサイズにして教えて欲しい。）
	/// 例：数字が書いてあるアニメーションがあった場合、それの１ページ文のサイズで
	/// </summary>
	[SerializeField]
	private float m_PageSize = default(float);

	/// <summary>
	/// 最初のページのオフセット位置
	/// 汎用化するならなんらかのポジション座標列挙するべきだが、今回は指定位置で良いことにしておく
	/// </summary>
	[SerializeField]
	private float m_StartOffset = default(float);

	protected UIScrollPagePointerChild[] m_ChildList = null;

	// Use this for initialization
	void Start ()
	{
		m_ChildList = GetComponentsInChildren<UIScrollPagePointerChild>(true);
		// とりあえず全部off状態にしておく
		foreach (var pointerChild in m_ChildList)
		{
			pointerChild.SetPointerState(UIScrollPagePointerChild.State.Off);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A missing ScrollRect or a page size of zero or less stops all updates, leaving the
		// indicators in their last state.
		if (m_ScrollRect != null && m_ChildList != null && m_PageSize > 0)
		{
			int count = 0;
			var posi = 0.0f;		// ViewPointのどの位置にいるか
			var area = 0.0f;		// ViewPointのオブジェクトサイズ
			var viewRect = m_ScrollRect.GetComponent<RectTransform>();
			// スクロールの向きによってサイズを取る場所変える
			if (m_ScrollRect.horizontal)
			{
				area = viewRect.sizeDelta.x;
				// アンカー位置の影響を加味
				var centerY = (viewRect.anchorMax.x + viewRect.anchorMin.x) * 0.5f;
				// posi is the start of the visible span in content coordinates: the content's
				// negated offset, shifted by the viewport size times its anchor centre.
				posi = -m_ScrollRect.content.localPosition.x - area * centerY;
			}
			else
			{
				area = viewRect.sizeDelta.y;
				// アンカー位置の影響を加味
				var centerY = (viewRect.anchorMax.y + viewRect.anchorMin.y) * 0.5f;
				posi = -m_ScrollRect.content.localPosition.y - area * centerY;
			}

			foreach (var pointerChild in m_ChildList)
			{
				var state = UIScrollPagePointerChild.State.Off;

				// 自分の座標計算
				var childRect = pointerChild.GetComponent<RectTransform>();
				var itemCenter = 0.0f;
				// ViewPointのサイズ位置に合わせて中心点を算出
				if (m_ScrollRect.horizontal)
				{
					var centerY = (childRect.anchorMax.x + childRect.anchorMin.x) * 0.5f;
					// The indicator's own anchor centre picks the point within its page; anchors 0
					// and 1 give 0.5, the middle of the page.
					itemCenter = m_PageSize * centerY;
				}
				else
				{
					var centerY = (childRect.anchorMax.y + childRect.anchorMin.y) * 0.5f;
					itemCenter = m_PageSize * centerY;
				}

				// ※子供UIがページのサイズより大きい（それぞれ重なり合うように設計されている）場合は誤差が出てくることに注意。
				var pos = m_StartOffset + (m_PageSize * count) + itemCenter;
				// Example: offset 0, page size 100 and the second indicator with a centre of 50
				// give 150, which is On while the visible span covers 150.
				if (pos >= posi && pos <= posi + area)
				{
					// frame内
					state = UIScrollPagePointerChild.State.On;
				}

				// 状態設定
				pointerChild.SetPointerState(state);
				count++;
			}
		}
	}
}
