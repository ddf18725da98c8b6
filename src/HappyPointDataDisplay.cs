/*
 * Shows a region's name and happy point count, either filled from the profile on Awake or given a
 * value through Setup.
 */
using App;
using MasterData;
using UnityEngine;
using UnityEngine.UI;

public class HappyPointDataDisplay : MonoBehaviour
{
	[SerializeField]
	private bool m_UpdateOnAwake;

	[SerializeField]
	private AreaDefs.Region m_Region;

	[SerializeField]
	private Text m_RegionNameText;

	[SerializeField]
	private Text m_HappyPointText;

	public AreaDefs.Region Region
	{
		get
		{
			return this.m_Region;
		}
	}

	private void Awake()
	{
		if (!this.m_UpdateOnAwake)
		{
			return;
		}
		int point = 0;
		// A region index beyond the profile's point array shows 0 points.
		if ((int)this.m_Region < SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint.Length)
		{
			point = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[(int)this.m_Region];
		}
		this.Setup(point);
	}

	public void Setup(int point)
	{
		if (this.m_RegionNameText != null)
		{
			// The default region (value 0) shows the play world's name; any other region shows an
			// area name.
			if (this.m_Region == default(AreaDefs.Region))
			{
				this.m_RegionNameText.text = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.WorldName, SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, true);
			}
			else
			{
				// The area id joins the decimal digits of world and region: world 2 and region 3
				// give "23", parsed as 23.
				int masterId = int.Parse(SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString() + ((int)this.m_Region).ToString());
				this.m_RegionNameText.text = SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.AreaName, masterId, true);
			}
		}
		if (this.m_HappyPointText != null)
		{
			this.m_HappyPointText.text = point.ToString();
		}
	}
}
