/*
 * Confirmation dialog for one exchange: setup draws the item panel and defaults the result to No,
 * and the execute button either opens a shortage or excess notice and leaves the dialog open, or
 * sets Yes and closes. Close returns the same CloseParameter instance, carrying the item and the
 * result.
 */
using UnityEngine;

public class RecyclingShopBuyWindow : MenuDialogBase 
{	
	public class OpenParameter
	{
		public RecycleShopItemData     ItemData;
	}

	public class CloseParameter : DialogParameter.CloseParameter
	{
		public RecycleShopItemData ItemData;
		public int BuyNum = 1;
	}

	[SerializeField]
	private RecyclingItemInfoDisplay         m_ItemInfoDisplay    = null;

	private RecyclingShopBuyWindow.OpenParameter  m_CustomParam  = null;
	/// <summary>
	/// Created once and reused across opens; SetCustomParam resets Result, and BuyNum keeps its
	/// initial value of 1 in this class.
	/// </summary>
	private RecyclingShopBuyWindow.CloseParameter m_CloseParam   = new RecyclingShopBuyWindow.CloseParameter();

	/// <summary>
	/// OpenParameterを渡す
	/// </summary>
	public override void Open( object arg )
	{
		base.Open(arg);
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
	}

	public override object Close()
	{
		base.Close();
		return m_CloseParam;
	}

	protected override void SetCustomParam(object arg)
	{		
		base.SetCustomParam(arg);

		m_CustomParam = arg as RecyclingShopBuyWindow.OpenParameter;
		if ( m_CustomParam == null)
		{
			return;
		}

		m_ItemInfoDisplay.Setup(m_CustomParam.ItemData);

		m_CloseParam.ItemData = m_CustomParam.ItemData;
		m_CloseParam.Result = DialogParameter.ResultType.No;
	}
		
	public void OnCancelButton()
	{
		m_CloseParam.Result = DialogParameter.ResultType.No;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnExecuteButton()
	{
		// 所持数が足りなかったら足りない旨を表示する
		if( m_ItemInfoDisplay.IsShortage )
		{
			ShopInstantDialog.OpenShotageDialog();
		} 
		// 所持上限数を超えた場合は、上限値を超える旨を表示する
		else if ( m_CustomParam.ItemData.IsExcess ) 
		{
			ShopInstantDialog.OpenExcessDialog(m_CustomParam.ItemData.Id);
		}
		//チュートリアル中に交換モーダルの交換ボタンがタップされた時にチュートリアルを終了する
		else 
		{
			TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapVerifyBuy);

			m_CloseParam.Result = DialogParameter.ResultType.Yes;
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		}
	}
}
