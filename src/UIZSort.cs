using UnityEngine;

/// <summary>
/// 手動での表示順を管理するためのクラス
/// </summary>
public class UIZSort : MonoBehaviour
{
	/// <summary>
	/// 手動での表示順タイプ
	/// </summary>
	public enum SortType
	{
		//UIZSortRootに登録されている中での表示順変更をしない
		Normal = 0,
		//常に先頭に来る
		First,
		//常に最後尾に来る
		Last
	}

	/// <summary>
	/// 表示順タイプを設定
	/// </summary>
	[SerializeField]
	private SortType m_SortType;
	/// <summary>
	/// Read-only at runtime. The value comes from the serialized field set in the Inspector.
	/// </summary>
	public UIZSort.SortType sortType
	{
		get
		{
			return m_SortType;
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
	}
}
