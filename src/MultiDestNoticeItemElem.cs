using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 多人数目標報酬表示エレメント.
/// </summary>
public class MultiDestNoticeItemElem : MonoBehaviour
{
	/// <summary>
	/// 都市名称.
	/// </summary>
	public Text CityName;


}
