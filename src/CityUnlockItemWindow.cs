/*
 * Shows a newly unlocked shop item. It plays a character message and then closes itself through
 * Flow.
 */
using System.Collections;
using UnityEngine;

public class CityUnlockItemWindow : MenuDialogBaseEx
{
    [SerializeField]
    private ShopItemInfoDisplay m_ItemDisplay;

	public override void Open(object arg)
	{
        base.Open( arg );
		StartCoroutine( Flow() );
	}

	public override object Close()
	{
        base.Close();

		return null;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam( arg );

		MasterData.ShopItemData openParam = arg as MasterData.ShopItemData;

        // The board item is built from the master item's Id alone; every other constructor
        // argument is fixed.
        BoardShopItemData boardShopItemData = new BoardShopItemData(openParam.Id, -1, -1, null, true);
        if (m_ItemDisplay != null)
        {
            m_ItemDisplay.Setup(boardShopItemData, 1);
        }
	}

	//通信後
	public IEnumerator Flow()
	{
        //会長の台詞出力
        MasterData.MasterCharacterMessageData messageData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData( 300401 );
        // The dialog closes once this message finishes; the close button does nothing.
        yield return StartCoroutine( App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.ChangeMessage( messageData, true ) );

		//ダイアログを閉じる
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}

	//ボタン
	public void OnCloseButton()
	{
	}
}
