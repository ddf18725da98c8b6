/*
 * Fills one present's slot: the title is the item name plus " x " and the count, the message is
 * master text when TextId is above 0 and the raw Message otherwise, the icon loads from the
 * DecoParts source for Category 8 and from Cache for any other category, and the expiry line is
 * hidden when LimitDate is null or empty. Null data hides the whole slot. The click action carried
 * by the data is stored, and OnClickButton passes that same data back to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PresentBoxItemDisplay : MonoBehaviour
{

	[SerializeField]
	private Text m_TitleText;
	[SerializeField]
	private MultiImageSelector m_IconSelector;
	[SerializeField]
	private Text m_MessageText;
	[SerializeField]
	private Text m_WarningText;
	[SerializeField]
	private Text m_LimitDateText;
	
	private PresentItemData m_PresentData;
	private Action<PresentItemData> m_ClickAction;

	public void Setup(PresentItemData data)
	{
		if(data == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		m_PresentData = data;

		//プレゼント名
		if(m_TitleText != null)
		{
			//プレゼント名を取得
			string presentName = MenuUtility.GetRewardItemName(data.Category, data.ItemId);

			m_TitleText.text = presentName + " x " + data.ItemNum;
		}

		//メッセージ
		if(m_MessageText != null)
		{
			if(data.TextId > 0)
			{
				m_MessageText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Present,data.TextId);
			}
			else
			{
				m_MessageText.text = data.Message;
			}
		}

		//画像の設定
		if(m_IconSelector != null)
		{
			Image image = m_IconSelector.GetComponent<Image>();
			// Clears any material left on the Image before the new icon is applied.
			image.material = null;
			//画像ファイル名を返す
			string imageFileName = MenuUtility.GetRewardItemImageName(data.Category, data.ItemId);
			MultiImageSelector.DataType DataType= (data.Category == 8) ? MultiImageSelector.DataType.DecoParts : MultiImageSelector.DataType.Cache;
			m_IconSelector.Apply(DataType, imageFileName);
		}

		//警告文の設定
		SetWarningText(data);

		//有効期限の設定
		if(m_LimitDateText != null)
		{
			//有効期限がない場合は非表示
			bool enable = !string.IsNullOrEmpty(data.LimitDate);
			if(enable)
			{
				string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2700001);
				m_LimitDateText.text = string.Format(format,data.LimitDate);
			}
			m_LimitDateText.gameObject.SetActive(enable);
		}

		//clickイベントの設定
		m_ClickAction = data.ClickAction;
	}

	//アイテムが受け取れない場合の警告文設定
	private void SetWarningText(PresentItemData data)
	{
		if(m_WarningText == null || data == null) return;

		// Hidden by default; only Status 0 and 4 show it, each with its own master text, while
		// Status 1 to 3 and unknown values leave it hidden.
		m_WarningText.gameObject.SetActive(false);

		switch(data.Status)
		{
			//未受取り
			case 0:
				m_WarningText.gameObject.SetActive(true);
				m_WarningText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2700002);
			break;
			//受取り可
			case 1:
			//上限オーバー
			case 2:
			//期限切れ
			case 3:
			break;
			case 4:
				m_WarningText.gameObject.SetActive(true);
				m_WarningText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2700003);
			break;
			default:
			break;
		}
	}

	//受取りボタン
	public void OnClickButton()
	{
		// Nothing happens when the data carried no click action.
		if(m_ClickAction != null)
		{
			m_ClickAction(m_PresentData);
		}
	}
}
