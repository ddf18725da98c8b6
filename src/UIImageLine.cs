/*
 * Stretches the Image into a line from its own position to a target Transform whenever Set is
 * called. It puts the pivot at the near end, rotates toward the target and sets the length to the
 * distance in canvas units.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIImageLine : MonoBehaviour
{
	public enum Direction : int
	{
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// ターゲットとなるTransform
	/// </summary>
	[SerializeField]
	public Transform m_Target;

	/// <summary>
	/// ライン太さ
	/// </summary>
	[SerializeField]
	private float m_LineSize;

	/// <summary>
	/// 線の方向
	/// </summary>
	[SerializeField]
	private Direction m_LineDirection;

	/// <summary>
	/// 所属しているCanvasのTransform
	/// </summary>
	protected Canvas m_Canvas;

	void Start()
	{
		m_Canvas = this.transform.GetComponentInParent<Canvas>();
	}

	void Update()
	{

	}

	/// <summary>
	/// 設定
	/// </summary>
	public void Set( Transform target = null )
	{
		if (!this.enabled)
			return;

		m_Target = target;
		if (m_Target != null && m_Target.gameObject.activeSelf)
		{
			float distance = 0f;
			RectTransform rectTransform = this.transform as RectTransform;

			// Distance ignores z, and dividing by the canvas scale turns world units into canvas
			// units; this step is skipped if Set runs before Start has found the canvas.
			distance = Vector2.Distance( m_Target.position, this.transform.position );

			if (m_Canvas != null)
			{
				if (m_LineDirection == Direction.Horizontal)
				{
					distance /= m_Canvas.transform.localScale.x;
				}
				else
				{
					distance /= m_Canvas.transform.localScale.y;
				}
			}

			Vector2 pivot = rectTransform.pivot;
			pivot.x = m_LineDirection == Direction.Horizontal ? 0f : 0.5f;
			pivot.y = m_LineDirection == Direction.Horizontal ? 0.5f : 0f;

			rectTransform.pivot = pivot;

			// 角度を出す
			float deltaX = (float)(this.transform.position.x - m_Target.position.x);
			float deltaY = (float)(this.transform.position.y - m_Target.position.y);

			float radian = Mathf.Atan2(deltaY, deltaX);
			float angle = radian * Mathf.Rad2Deg;

			// Atan2 of self minus target points away from the target, so a horizontal line adds
			// 180 and a vertical line, which grows along local y, adds 90. A target straight to
			// the right gives 180 + 180 = 360.
			angle += (m_LineDirection == Direction.Horizontal) ? 180f : 90f;

			rectTransform.localRotation = Quaternion.Euler(0f,0f,angle);

			// サイズを設定
			Vector2 sizeDelta = rectTransform.sizeDelta;
			sizeDelta.x = m_LineDirection == Direction.Horizontal ? distance : m_LineSize;
			sizeDelta.y = m_LineDirection == Direction.Horizontal ? m_LineSize : distance;
			rectTransform.sizeDelta = sizeDelta;
		}
		else
		{
			// A null or inactive target hides the line by zeroing its size and deactivating its
			// own GameObject.
			RectTransform rectTransform = this.transform as RectTransform;
			rectTransform.sizeDelta = Vector2.zero;
			rectTransform.gameObject.SetActive(false);
		}
	}
}
