/*
 * Shows the costume part name for each configured part slot. Setup reads the wear set chosen in
 * the profile, UpdatePartsName reads the parts currently applied to the avatar selector, and
 * GetPartsName reads back the text already shown.
 */
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

public class WearPartsListDisplay : MonoBehaviour 
{
	[SerializeField]
	private WearParts[] m_WearPartsList;

	public void Setup() {
		//選択しているスロット番号から着用セットを取得
		int wearIndex = UserDataManager.Instance.Profile.m_SelectedWear;
		// The selected slot number indexes the profile's wear list directly, so it must be within
		// that list.
		UserAvatarWearSetData wearSetData = UserDataManager.Instance.Profile.m_Wears [wearIndex];

		//パーツの名称を表示
		//先頭：index0以降
		foreach (WearParts parts in m_WearPartsList) {
			// Each part type is cast to int to index the parts list, so every configured type must
			// fall inside that list.
			SetPartsName (parts, wearSetData.PartsList [(int)parts.Type]);
		}
	}

	/// <summary>セットアイテムが変わったときに表示を更新する</summary>
	public void UpdatePartsName(AvatarCordeSelector avatar) {
		foreach (WearParts parts in m_WearPartsList) {
			//アバターセレクタで反映されているパーツ情報を参照
			SetPartsName (parts, avatar.nowSetparts[(int)parts.Type]);
		}
	}

	/// <summary>名称を取得</summary>
	public string GetPartsName(AvatarDefs.Parts partsType) {
		// Returns the text of the first slot with a matching type, or "Unkown" when no slot
		// matches.
		foreach (WearParts parts in m_WearPartsList) {
			if (parts.Type == partsType) {
				return parts.PartsNameText.text;
			}
		}
		return "Unkown";
	}

	/// <summary>名称を取得して表示</summary>
	private void SetPartsName(WearParts parts, int id) {
		//名称を取得
		string name = "なし";

		// An id of 0 or below, or a missing master entry, keeps the default "なし" label.
		if (id > 0) {
			MasterData.MasterCordeData masterCordeData = MasterDataManager.Instance.GetMasterCordeData (id);
			if (masterCordeData != null) {
				name = MasterDataManager.Instance.GetText (MasterDataManager.TextCategory.CordeName, masterCordeData.NameId);
			}
		}
			
		if (parts.PartsNameText != null) {
			parts.PartsNameText.text = name;
		}
	}

	//========================================================
	[System.Serializable]
	private class WearParts
	{
		public Text PartsNameText;

		public AvatarDefs.Parts Type = AvatarDefs.Parts.Head;
	}
}
