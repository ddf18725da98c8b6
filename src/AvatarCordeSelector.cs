using UnityEngine;

/// <summary>
/// Dresses an avatar model in outfit (corde) parts: one corde id per AvatarDefs.Parts slot
/// (0 = nothing worn there), over the default wear (hair and face) of its owner. Nothing is drawn
/// here; the selector keeps the worn ids, the default ids and the facing.
/// </summary>
public class AvatarCordeSelector : MonoBehaviour
{
	/// <summary>
	/// A whole outfit: one corde id per part slot, in AvatarDefs.Parts order.
	/// </summary>
	public class AvatarCustomParam
	{
		public int[] PartsList = new int[(int)AvatarDefs.Parts.Num];

		public AvatarCustomParam(UserAvatarWearSetData wearSet) : this(wearSet.PartsList)
		{
		}

		/// <summary>
		/// Extra ids past the part slots are ignored; missing ones stay 0.
		/// </summary>
		public AvatarCustomParam(int[] partsList)
		{
			for (int i = 0; i < PartsList.Length && i < partsList.Length; i++)
			{
				PartsList[i] = partsList[i];
			}
		}

		public AvatarCustomParam(int hair, int head, int face, int eyeware, int tops, int bottom, int hand, int accessary, int reserve1, int reserve2)
			: this(new int[] { hair, head, face, eyeware, tops, bottom, hand, accessary, reserve1, reserve2 })
		{
		}
	}

	/// <summary>
	/// The point above the avatar's head where balloons are shown.
	/// </summary>
	[SerializeField]
	private Transform m_OverheadPoint;

	private int[] m_NowSetparts = new int[(int)AvatarDefs.Parts.Num];
	private int[] m_DefaultSetparts = new int[(int)AvatarDefs.Parts.Num];
	private bool m_IsRight;

	/// <summary>
	/// The corde ids worn now, per part slot.
	/// </summary>
	public int[] nowSetparts { get { return m_NowSetparts; } }

	/// <summary>
	/// The default wear ids, per part slot (hair at 0, face at 2).
	/// </summary>
	public int[] defaultSetparts { get { return m_DefaultSetparts; } }

	public Vector3 overheadPosition { get { return m_OverheadPoint.position; } }

	/// <summary>
	/// Wears the wear set over the default wear.
	/// </summary>
	public void Initialize(UserAvatarWearData[] wears, UserAvatarWearData[] defaultWears)
	{
		for (int i = 0; i < m_NowSetparts.Length; i++)
		{
			m_NowSetparts[i] = wears[i].MasterId;
			m_DefaultSetparts[i] = defaultWears[i].MasterId;
		}
	}

	/// <summary>
	/// Wears the whole outfit of the parameter; the default wear stays.
	/// </summary>
	public void CustomSelector(AvatarCustomParam param)
	{
		param.PartsList.CopyTo(m_NowSetparts, 0);
	}

	/// <summary>
	/// Wears the corde in the slot of its category; an id without master data changes nothing.
	/// </summary>
	public void PartsSet(int cordeId)
	{
		MasterData.MasterCordeData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(cordeId);
		if (data == null)
		{
			return;
		}
		m_NowSetparts[(int)data.CategoryId] = cordeId;
	}

	/// <summary>
	/// Takes the corde off wherever it is worn.
	/// </summary>
	public void PartsRemove(int cordeId)
	{
		for (int i = 0; i < m_NowSetparts.Length; i++)
		{
			if (m_NowSetparts[i] == cordeId)
			{
				m_NowSetparts[i] = 0;
			}
		}
	}

	/// <summary>
	/// Wears a random preset outfit of the master data (for board friends without data).
	/// </summary>
	public void RandomSelect()
	{
		MasterData.MasterCordePresetData preset = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordePresetData(
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordePresetIdRandom());
		if (preset == null)
		{
			return;
		}
		CustomSelector(new AvatarCustomParam(preset.CategoryElementId));
	}

	/// <summary>
	/// True turns the avatar to walk right; false gives its other poses (walking left, happy, sad).
	/// </summary>
	public void DirectionSet(bool isRight)
	{
		m_IsRight = isRight;
	}
}
