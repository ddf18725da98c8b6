/*
 * Recycle shop tile: its pass, trap and NPC handlers only wait one frame. Touching it opens the
 * recycling shop if the player is on any world other than 1 or IsAreaOpened reports Region.Non as
 * opened, and otherwise shows the shop-closed notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グリッドリサイクルイベントクラス.
/// </summary>
public class GridRecycleCEvent : GridEvent
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public GridRecycleCEvent()
    {

    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public override void Initialize(MasterData.MasterMapGridData gridData)
    {
        base.Initialize(gridData);
    }

    /// <summary>
    /// マス通過時の処理.
    /// </summary>
    public override System.Collections.IEnumerator Execute()
    {
        yield return null;
    }

    public override IEnumerator ExecuteTrap()
    {
        yield return null;
    }

    /// <summary>
    /// マスタッチ時の処理.
    /// </summary>
    public override System.Collections.IEnumerator ExecuteTouch(bool isNowStop, float tapInterval)
    {
        Debug.Log("GridRecycleEvent Click!");

        // Any world id other than 1 counts as an event map, where the shop opens regardless of
        // area progress.
        bool isEventMap = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != 1;
        bool allOpened = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaOpened(AreaDefs.Region.Non);
        bool isOpen = isEventMap || allOpened;
        if (isOpen)
        {
            // リサイクルショップメニュー
            RecyclingShopWindow.OpenParameter customParam = new RecyclingShopWindow.OpenParameter();
            DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
                string.Empty,
                string.Empty,
                null,
                customParam,
                TextAnchor.UpperCenter
            );
            // No close callback is passed, so the touch coroutine finishes right after opening and
            // does not wait for the shop to close.
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
                MenuDialogId.RecyclingShop,
                null,
                openParam,
                true
            );
        }
        else
        {
            ShopInstantDialog.OpenRecycleShopClosed(null);
        }
        yield return null;
    }

    public override IEnumerator ExecuteNPC(CharacterPieceBase charcterPiece)
    {
        yield return null;
    }
}
