/*
 * Holds one ranking reward (category, count and item ID) copied from a network reward entry, and
 * shows it as an icon with a count. Setup stores the item ID. After a touch guard, OnClickItem
 * uses that ID to open a deco parts or Corde detail dialog through MenuDialogManager. A null entry
 * hides the item instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 試練イベントランキング報酬
/// </summary>
public class LimitedEventRankingRewardData
{
	public int		Category;	//	報酬のアイテムカテゴリ
	public int		Count;		//	報酬のアイテム数
	public int		Item_id;	//	報酬のアイテムID

	/// <summary>
	/// 初期化処理
	/// </summary>
	public LimitedEventRankingRewardData()
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LimitedEventRankingRewardData(NWEventRankingRewardListGet.RewardData data)
	{
		// data must not be null, since its fields are read directly.
		Category	= data.category;	//	報酬のアイテムカテゴリ
		Count		= data.count;		//	報酬のアイテム数
		Item_id		= data.item_id;		//	報酬のアイテムID
	}
}

/// <summary>
/// 試練イベントランキング報酬アイテム
/// </summary>
public class LimitedEventRankingRewardItem : MonoBehaviour
{
	/// <summary>
	/// アイテム画像切替用
	/// </summary>
	[SerializeField]
	MultiImageSelector m_ItemIconSelector = null;

	/// <summary>
	/// アイテム個数テキスト
	/// </summary>
	[SerializeField]
	Text m_ItemCountText = null;

	/// <summary>
	/// 報酬アイテムのID(押下時に詳細表示に使用する)
	/// </summary>
	int m_ItemID;

	/// <summary>
	/// 表示設定
	/// </summary>
	public void Setup(LimitedEventRankingRewardData data)
	{
		// 表示用データがNullの場合は非表示
		if (data == null)
		{
			// A null entry hides the item, so a caller can blank a slot without removing it.
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(true);

		// アイテム画像名・画像選択用
		string iconName = MenuUtility.GetRewardItemImageName(data.Category, data.Item_id);
		// Stamina rewards take their icon from the STAMINA image set; every other category uses
		// MENU.
		MultiImageSelector.DataType dataType = (data.Category == (int)MenuDefs.RewardCategory.STAMINA) ?
			MultiImageSelector.DataType.STAMINA : MultiImageSelector.DataType.MENU;

		if (m_ItemIconSelector != null)
		{
			m_ItemIconSelector.Apply(dataType, iconName);
		}

		// 個数
		if (m_ItemCountText != null)
		{
			// The count is shown as a plain number, with no format text around it.
			m_ItemCountText.text = data.Count.ToString();
		}
	
		// 報酬アイテムのIDを保存しておく
		m_ItemID = data.Item_id;
	}

	/// <summary>
	/// アイテムを押したときの処理
	/// </summary>
	public void OnClickItem()
	{
		// IDが設定されていない場合は処理を抜ける
		// アイテムの種類が不正な場合も処理を抜ける
		if (m_ItemID <= 0)
		{
			// m_ItemID stays 0 until Setup stores an ID, so presses before that do nothing;
			// negative IDs are turned away too.
			return;
		}

		// タッチ回避の設定
		if (GameSceneController.Instance != null)
		{
			// While the controller reports isTouch the press is ignored; otherwise SetNowTouch is
			// called first. Without a controller instance no guard applies.
			if (GameSceneController.Instance.isTouch == true)
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		// タイプに合わせて詳細用ウィンドウを呼び出す
		MenuDefs.ItemType type = MenuUtility.GetItemType(m_ItemID);
		// Only the Building and Corde types open a window; any other type ends the press with no
		// effect.
		switch (type)
		{
			// デコパーツ
			case (MenuDefs.ItemType.Building):
				OpenDecoDetailWindow(m_ItemID);
				break;
			// コード
			case (MenuDefs.ItemType.Corde):
				OpenCordeDetailWindow(m_ItemID);
				break;
		}
	}

	/// <summary>
	/// デコパーツ詳細ウィンドウ表示
	/// </summary>
	public void OpenDecoDetailWindow(int id)
	{
		DecoPartsDetailWindow.OpenParameter customParam = new DecoPartsDetailWindow.OpenParameter();
		customParam.Id    = id;
		// The deco parts detail always opens at level 1, whatever the reward.
		customParam.Level = 1;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.DecoPartsDetial, null, openParam, true);
	}
	
	/// <summary>
	/// コード詳細ウィンドウ表示
	/// </summary>
	public void OpenCordeDetailWindow(int id)
	{
		CordeDetailWindow.OpenParameter customParam = new CordeDetailWindow.OpenParameter();
		customParam.CordeId = id;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
		
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.CordeDetail, null, openParam, true);
	}
}
