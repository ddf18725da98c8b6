/*
 * Plays an arrival dialog that shows a ranking. SetCustomParam looks the city up by id, fills the
 * city name and rank texts, and spawns the player's avatar in the selected wear set. Open starts
 * Flow, which sets the avatar's HappyLoop flag and plays the open animation. It then moves a talk
 * character in and starts the looping board animation without waiting for it. Half a second later
 * it clears the flag, shows character message 300501 with the rank, plays the close animation and
 * closes through the dialog manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ArrivalEffectMultiWindow : MenuDialogBaseEx
{
	public class OpenParameter
	{
		public int CityId;
		public int RankingNo;
	}

	[SerializeField]
	private GameObject m_AvatarPrefab;
	[SerializeField]
	private GameObject m_AvatarRoot;
	[SerializeField]
	private Text m_CityNameText;
	[SerializeField]
	private Text m_PlayerRankText;

	private Animator m_AvatarAnimator;

	/// <summary>
	/// Stays empty unless a city was found and the rank text exists; Flow passes it into the
	/// character message.
	/// </summary>
	private string m_PlayerRank = string.Empty;

	public override void Open(object arg)
	{
		base.Open(arg);
		StartCoroutine(Flow());
	}

	public override object Close()
	{
		return base.Close();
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

		// An unknown city returns before the rank and avatar are set, so Flow runs with no avatar
		// animator and an empty rank.
		if (masterCityData == null)
		{
			return;
		}

		if (m_CityNameText != null)
		{
			m_CityNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, masterCityData.NameId);
		}

		if (m_PlayerRankText != null)
		{
			// The rank number is followed by a fixed suffix; for example, 2 becomes "2着".
			m_PlayerRankText.text = customParam.RankingNo.ToString() + "着";
			m_PlayerRank = customParam.RankingNo.ToString();
		}

		// プレイヤーアバターの作成
		if (m_AvatarPrefab != null)
		{
			// The avatar is created under the avatar root, and its whole hierarchy is then moved
			// to the root's layer.
			GameObject avatar = MenuUtility.CreateObject(m_AvatarPrefab, m_AvatarRoot.transform, Vector3.zero);
			UserProfileData profile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
			int selectedWear = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear;
			AvatarCordeSelector selector = avatar.GetComponent<AvatarCordeSelector>();
			// The profile's selected-wear index picks which wear set to apply, and the default
			// wears go in as the second argument.
			selector.Initialize(profile.m_Wears[selectedWear].m_Wears, profile.m_DefaultWears.m_Wears);
			// Layer変更
			MenuUtility.SetLayerChildren(avatar, m_AvatarRoot.layer);

			// アニメーター参照
			m_AvatarAnimator = avatar.GetComponent<Animator>();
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
		// This is not awaited, so the board loop keeps playing while the flow continues.
		StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, hash));

		yield return new WaitForSeconds(0.5f);

		// ループアニメ終了
		if (m_AvatarAnimator != null)
		{
			m_AvatarAnimator.SetBool(hashHappyLoop, false);
		}

		// 吹き出し再生
		// メッセージの取得
		MasterData.MasterCharacterMessageData messageData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData(300501);
	
		// The stored rank string is passed along with the message data.
		yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.OpenMessageEx(messageData, m_PlayerRank, true));

		// クローズ
		yield return StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, MenuDefs.HashClose));

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
