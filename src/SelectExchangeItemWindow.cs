/*
 * Dialog for using a selectable ticket. SetCustomParam builds the title and explanation, the end
 * of the open animation fills the scroll, and a click opens a yes/no confirmation. Confirming
 * writes Yes and the chosen ids into m_CloseParam. When the window is on top with Yes it closes
 * itself, and Close returns m_CloseParam. Open starts the result at No, so closing by the button
 * reports No.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 選択交換アイテム使用ウィンドウ
/// </summary>
public class SelectExchangeItemWindow : MenuDialogBase
{
	// テキスト取得用
	private class WindowTextInfo
    {
        // タイトル
        public string Title { get; private set; }

        // 説明
        public string Explain { get; private set; }

        /// <summary>
        /// テキストを作成
        /// </summary>
        public void Create(int itemId)
        {
            // 対象アイテム名を取得
            string itemName = MenuUtility.GetRewardItemName(itemId);

            // アイテムIDからテキスト作成
            string titleFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3201001);
            // Ids other than these four leave Title and Explain null. The three exchange tickets
            // share one title format and differ only in explanation; the removal ticket has its
            // own title format.
            switch (itemId)
            {
                case 100201: // 発掘アイテムセレクトガチャ券
					Title = string.Format(titleFormat, itemName);
					Explain = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3201002);
                    break;
                case 100202: // 幻席アイテムセレクトガチャ券
					Title = string.Format(titleFormat, itemName);
					Explain = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3201003);
                    break;
                case 100203: // オブジェアイテムセレクトガチャ券
					Title = string.Format(titleFormat, itemName);
					Explain = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3201004);
                    break;
                case 100204: // エリアの装飾アイテム撤去チケット
					string titleFormat4 = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3201005);
					Title = string.Format(titleFormat4, itemName);
					Explain = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3201006);
                    break;
            }
        }
    }

	/// <summary>
	/// 開くパラメータ
	/// </summary>
	public class OpenParameter : DialogParameter.OpenParameter
	{
		// 使用するアイテムのID
		public int UseItemId = 0;

		public OpenParameter()
			: base( string.Empty, string.Empty , null, null, UnityEngine.TextAnchor.MiddleCenter)
		{
		}
	}

	// ウィンドウタイトル
	[SerializeField]
	private Text m_WindowTitleText = null;

	// 説明文
	[SerializeField]
	private Text m_ExplainText = null;

	// スクロール
	[SerializeField]
	private SelectExchangeItemScroll m_Scroll = null;

	// 開く時に設定されたパラメータ
	private OpenParameter m_CustomParam = null;

	/// <summary>
	/// 閉じる時のパラメータ
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
		/// <summary>
		/// For an exchange this holds the chosen item id; for an area removal it holds the region's
		/// enum value.
		/// </summary>
		public int UseItemId = 0;
		public int GetItemId = 0;
	}
	private CloseParameter m_CloseParam = null;

	// オープンアニメーション終了済みか
	private bool m_IsOpened = false;
	
	/// <summary>
	/// 開く
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);

		// Created after base.Open; OnForeground and both confirmation callbacks use this object,
		// so they rely on Open having run.
		m_CloseParam = new CloseParameter();
		m_CloseParam.Result = DialogParameter.ResultType.No;
	}

	/// <summary>
	/// オープンアニメーション終了
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		if (m_IsOpened == true)
		{
			return;
		}

		base.OnOpenAnimEnd();

		CreateScrollDisplay();

		m_IsOpened = false;
	}

	/// <summary>
	/// フォアグラウンドになったとき
	/// </summary>
	public override void OnForeground()
	{
		// Only a confirmed choice sets Yes, so after a declined confirmation this window stays
		// open.
		base.OnForeground();

		// 選択で使用された場合は閉じる
		if (m_CloseParam.Result == DialogParameter.ResultType.Yes)
		{
			CloseDialog();
		}
	}
	
	/// <summary>
	/// 閉じる直前
	/// </summary>
	public override object Close()
	{
		// The base close runs first, then the result prepared in Open and possibly set by a
		// confirmation is handed back.
		base.Close();

		return m_CloseParam;
	}

	/// <summary>
	/// オプションパラメータを読み込む
	/// </summary>
	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam(arg);

		// Any other argument type leaves the labels and the stored parameter unchanged.
		var openParam = arg as OpenParameter;
		if (openParam == null)
        {
			return;
        }
		
		var info = new WindowTextInfo();
        info.Create(openParam.UseItemId);

        if (m_WindowTitleText != null)
		{
			m_WindowTitleText.text = info.Title;
		}
		if (m_ExplainText != null)
		{
			m_ExplainText.text = info.Explain;
		}

		// Stored after the labels are set; CreateScrollDisplay and ItemClickAction return early
		// while this is null.
		m_CustomParam = openParam;
	}

	/// <summary>
	/// スクロールの表示を作る
	/// </summary>
	private void CreateScrollDisplay()
	{
		if (m_CustomParam == null)
        {
			return;
        }

		if (m_Scroll != null)
        {
			// Each row's click comes back to ItemClickAction with that row's data object.
			m_Scroll.LoadData(m_CustomParam.UseItemId, ItemClickAction);
		}	
	}

	/// <summary>
	/// アイテムをクリックした時のアクション
	/// </summary>
	private void ItemClickAction(object arg)
    {
		if (m_CustomParam == null)
        {
			return;
        }

		// アイテムの交換画面を開く
		var exChangeData = arg as ExchangeItemData;
		// An exchange choice opens the exchange confirmation with the ticket id and the chosen
		// item id.
		if (exChangeData != null)
        {
			OpenExchangardeZoWindow(m_CustomParam.UseItemId, exChangeData.ItemId);
        }

		var removeAreaData = arg as RemoveAreaData;
		if (removeAreaData != null)
        {
            // The profile value at the region's enum index decides the path. Above zero opens the
            // removal confirmation; zero or less shows the one-button notice instead.
            if (UserDataManager.Instance.Profile.m_HappyPoint[(int)removeAreaData.AreaID] > 0)
			{
				OpenRemoveCheckWindow(removeAreaData.AreaID);
			}
			else
			{
				MyItemInstantDialog.OpenRemoveDecoAreaFalse(m_CustomParam.UseItemId);
			}
        }
    }

	/// <summary>
	/// 自分のダイアログを閉じる
	/// </summary>
	private void CloseDialog()
    {
		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// 確認ダイアログを開く
	/// </summary>
	public void OpenExchangardeZoWindow(int useItemId, int getItemId)
    {
        MenuDialogTwoButtons.OpenParameter parameter = new MenuDialogTwoButtons.OpenParameter();

        // メッセージの作成
        var useItemName = MenuUtility.GetRewardItemName(useItemId);
		var getItemName = MenuUtility.GetRewardItemName(getItemId);		
		var titleFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3202001);
		var title = string.Format(titleFormat, useItemName);

		var msgFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3202002);
		var msg = string.Format(msgFormat, useItemName, getItemName);

		DialogParameter.OpenParameter readyDialogParam = new DialogParameter.OpenParameter(
			title,
			msg,
			null,
			parameter, UnityEngine.TextAnchor.MiddleCenter);

		// Runs when the yes/no dialog closes; any result other than Yes leaves m_CloseParam as it
		// was.
		MenuDialogManager.OnDialogClose closeFunc = (object arg) =>
		{
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if (closeParam.Result != DialogParameter.ResultType.Yes)
			{
				// はいを押さなかったら何もしない
				return;
			}

			m_CloseParam.Result = DialogParameter.ResultType.Yes;
			m_CloseParam.UseItemId = useItemId;
			m_CloseParam.GetItemId = getItemId;
		};

		// ダイアログを開く
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.YesNo, closeFunc, readyDialogParam);
	}

	/// <summary>
	/// 確認ダイアログを開く
	/// </summary>
	public void OpenRemoveCheckWindow(AreaDefs.Region region)
	{
		MenuDialogTwoButtons.OpenParameter parameter = new MenuDialogTwoButtons.OpenParameter();

		// メッセージの作成
		int areaID = int.Parse(UserDataManager.Instance.Profile.m_PlayWorld.ToString() + ((int)region).ToString());

		var areaName = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaID);
		var titleFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3203001);
		var msgFormat = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3203002);
		var msg = string.Format(msgFormat, areaName);

		// The title text is passed as is with no placeholder filled; only the message takes the
		// area name.
		DialogParameter.OpenParameter readyDialogParam = new DialogParameter.OpenParameter(
			titleFormat,
			msg,
			null,
			parameter, UnityEngine.TextAnchor.MiddleCenter);

		MenuDialogManager.OnDialogClose closeFunc = (object arg) =>
		{
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if (closeParam.Result != DialogParameter.ResultType.Yes)
			{
				// はいを押さなかったら何もしない
				return;
			}

			m_CloseParam.Result = DialogParameter.ResultType.Yes;
			m_CloseParam.UseItemId = m_CustomParam.UseItemId;
			// The region's enum value goes in the item id slot here.
			m_CloseParam.GetItemId = (int)region;
		};

		// ダイアログを開く
		MenuDialogManager.Instance.OpenDialog(MenuDialogId.YesNo, closeFunc, readyDialogParam);
	}

	/// <summary>
	/// 閉じるボタンを押したとき
	/// </summary>
	public void OnCloseButton()
    {
		CloseDialog();
	}
}
