/*
 * Turns a dressing-point total into a row of rank icons. Initialize collects the ImageSelector
 * children of m_IconRoot once and hides them. Setup must run after it, because it reads
 * m_IconList. It looks up the rank for the points and spends it greedily on 10, 5 and 1 icons, one
 * icon per slot.
 */
using UnityEngine;
using UnityEngine.UI;

using FenreTec;
using MasterData;

public class CordeRankDisplay : MonoBehaviour
{
	//ランクの画像
	private const string OneRankIconName	= "Icon_corderank01";
	private const string FiveRankIconName	= "Icon_corderank02";
	private const string TenRankIconName	= "Icon_corderank03";

	/// <summary>
	/// ランクの画像の親
	/// </summary>
	[SerializeField]
	private GameObject m_IconRoot;

	/// <summary>
	/// ランクの画像
	/// </summary>
	private ImageSelector[] m_IconList;

	/// <summary>
	/// 初期化する
	/// </summary>
	public void Initialize()
	{
		if (m_IconRoot == null)
			return;

		// The list is cached on the first call, so children added to the root later are not picked
		// up.
		if (m_IconList == null)
		{
			//ここから見つける
			m_IconList = m_IconRoot.GetComponentsInChildren<ImageSelector>();
		}

		for (int i = 0; i < m_IconList.Length; ++i)
		{
			if (m_IconList[i] != null)
				m_IconList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// セットアップする
	/// </summary>
	public void Setup(int point)
	{
		//ランク取得
		MasterData.MasterCordeDressPointData data = MasterDataManager.Instance.GetMasterCordeDressPointRangeData(point);
		// For example, rank 17 fills the slots with 10, 5, 1, 1. Once the rank reaches 0 the
		// remaining slots are hidden, and any rank left over after the last slot is not shown.
		int rank = data.Rank;

		//10 > 5 >1の順に表示する
		for (int i = 0; i < m_IconList.Length; ++i)
		{
			//ランク0以下なら無条件で非表示
			if (rank <= 0)
			{
				m_IconList[i].gameObject.SetActive(false);
			}
			else
			{
				m_IconList[i].gameObject.SetActive(true);
				if		(rank >= 10)
				{
					m_IconList[i].Apply(TenRankIconName);
					rank -= 10;
				}
				else if (rank >= 5)
				{
					m_IconList[i].Apply(FiveRankIconName);
					rank -= 5;
				}
				else if (rank >= 1)
				{
					m_IconList[i].Apply(OneRankIconName);
					rank -= 1;
				}
			}
		}
	}
}
