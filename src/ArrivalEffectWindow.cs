/*
 * Plays a city arrival dialog. SetCustomParam looks the city up by id, sets its name, and shows
 * both speech balloons only when IsMulti is true. It also spawns the player's avatar and a
 * building prefab chosen from the level of the route at that city's station. Flow then runs the
 * same sequence as the ranking variant: avatar loop flag, open animation, talk character move-in
 * and board loop, then character message 300101 and the close animation. It finishes by closing
 * through the dialog manager.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class ArrivalEffectWindow : MenuDialogBaseEx
{
	public class OpenParameter
	{
		public int CityId;
		public bool IsMulti;
	}

	//プレハブ
	[SerializeField]
	private GameObject m_AvatarPrefab;
	[SerializeField]
	private GameObject m_AvatarRoot;
	[SerializeField]
	private Text m_CityNameText;
	[SerializeField]
	private GameObject m_Balloon1;
	[SerializeField]
	private GameObject m_Balloon2;
	[SerializeField]
	private GameObject m_BuildingRoot;
	[SerializeField]
	private GameObject[] m_BuildingPrefabList;

	//情報
	private Animator m_AvatarAnimator;

	/// <summary>
	/// Adds nothing beyond the base initialization; Open calls it again after base.Open.
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();
	}

	public override void Open(object arg)
	{
		base.Open(arg);

		//初期化する
		Initialize();

		StartCoroutine(Flow());
	}

	public override object Close()
	{
		base.Close();

		// Discards base.Close's result and always returns null.
		return null;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		var customParam = arg as OpenParameter;
		if (customParam == null)
		{
			return;
		}
		MasterData.MasterCityData masterCityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(customParam.CityId);
		if (masterCityData == null)
		{
			return;
		}

		if (m_CityNameText != null)
		{
			m_CityNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, masterCityData.NameId);
		}

		//フキダシ
		if (customParam.IsMulti)
		{
			// IsMulti true activates both balloons; otherwise both are deactivated.
			if (m_Balloon1 != null)
			{
				m_Balloon1.SetActive(true);
			}
			if (m_Balloon2 != null)
			{
				m_Balloon2.SetActive(true);
			}
		}
		else
		{
			if (m_Balloon1 != null)
			{
				m_Balloon1.SetActive(false);
			}
			if (m_Balloon2 != null)
			{
				m_Balloon2.SetActive(false);
			}
		}

		// プレイヤーアバターの作成
		if (m_AvatarPrefab != null)
		{
			// The avatar is spawned under the avatar root and its hierarchy takes the root's
			// layer.
			GameObject avatar = MenuUtility.CreateObject(m_AvatarPrefab, m_AvatarRoot.transform, Vector3.zero);

			UserProfileData profile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
			int selectedWear = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear;

			AvatarCordeSelector selector = avatar.GetComponent<AvatarCordeSelector>();
			selector.Initialize(profile.m_Wears[selectedWear].m_Wears,profile.m_DefaultWears.m_Wears);
			// Layer変更
			MenuUtility.SetLayerChildren(avatar, m_AvatarRoot.layer);

			// アニメーター参照
			m_AvatarAnimator = avatar.GetComponent<Animator>();
		}

		//建造物作成
		GameObject effectPrefab = GetBuildingEffectPrefab(customParam.CityId);
		// The building is spawned only when a prefab was found, and its hierarchy takes the
		// building root's layer.
		if (effectPrefab != null)
		{
			GameObject building = MenuUtility.CreateObject(effectPrefab, m_BuildingRoot.transform, Vector3.zero);
			MenuUtility.SetLayerChildren(building, m_BuildingRoot.layer);
		}
	}

	private IEnumerator Flow()
	{

		// ループアニメ開始
		int hashHappyLoop = Animator.StringToHash("HappyLoop");
		if (m_AvatarAnimator != null)
		{
			m_AvatarAnimator.SetBool(hashHappyLoop, true);
		}

		yield return StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, MenuDefs.HashOpen));

		yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.MoveIn(300002));

		// ループボードアニメ
		int hash = Animator.StringToHash("Window_Arrival_LP");
		StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, hash));

		yield return new WaitForSeconds(0.5f);

		// ループアニメ終了
		if (m_AvatarAnimator != null)
		{
			m_AvatarAnimator.SetBool(hashHappyLoop, false);
		}

		// 吹き出し再生
		MasterData.MasterCharacterMessageData messageData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData(300101);
		// Unlike the ranking variant, no extra string is passed to the message.
		yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.OpenMessageEx(messageData, true));

		// クローズ
		yield return StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, MenuDefs.HashClose));
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// 演出に表示する建物プレハブの取得
	/// </summary>
	/// <returns></returns>
	private GameObject GetBuildingEffectPrefab(int cityId)
	{
		// Returns null when no prefab list is set, no station grid exists for the city, or the
		// board has no route data for that grid's route.
		if (m_BuildingPrefabList == null)
		{
			return null;
		}

		GridPanel gp = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(cityId);
		if (gp == null)
		{
			return null;
		}

		UserBoardRouteData routeData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.FindRouteData(gp.Data.routeId);
		if (routeData == null)
		{
			return null;
		}
		// Higher route levels pick lower indices: level 3 or less gives 3, 4 to 6 gives 2, 7 to 9
		// gives 1 and 10 or more gives 0. For example, level 5 selects index 2.
		int type = 0;
		if (routeData.Level <= 3)
		{
			type = 3;
		}
		else if (routeData.Level <= 6)
		{
			type = 2;
		}
		else if (routeData.Level <= 9)
		{
			type = 1;
		}
		else
		{
			type = 0;
		}

		// Clamps to the last index. For example, with two prefabs and level 2, type 3 becomes 1.
		if (type >= m_BuildingPrefabList.Length)
		{
			type = m_BuildingPrefabList.Length - 1;
		}

		return m_BuildingPrefabList[type];
	}
}
