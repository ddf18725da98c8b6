/*
 * Map change tile: its pass, trap and NPC handlers only wait one frame, while touching it opens
 * the header's map change menu. Execute never calls ChangeGrid, so the tile keeps its type after
 * being passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グリッドマップ移動イベントクラス.
/// 通過してもマゼンタに変化しないのが特徴.
/// </summary>
public class GridMapChangeEvent : GridEvent
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public GridMapChangeEvent()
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
        Debug.Log("GridMapChangeEvent Click!");

        // ヘッダーのマップ変更ボタンのメニューを開く
        var header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
        // If no HeaderController header is found, the touch does nothing beyond logging.
        if (header != null)
        {
            header.OpenMapChangeMenu();
        }

        yield return null;
    }

    public override IEnumerator ExecuteNPC(CharacterPieceBase charcterPiece)
    {
        yield return null;
    }
}
