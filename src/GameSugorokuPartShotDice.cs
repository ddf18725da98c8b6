//----------------------------------
// GameSugorokuPartShotDice.cs
// ゲームシーン　ダイスロール演出　双六パート用
//----------------------------------

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲームシーン　ダイスロール演出　双六パート用
/// </summary>
public class GameSugorokuPartShotDice : MonoBehaviour, IGameSceneTask , ISugorokuDiceEventDecide
{
    //----------------------------------
    // 開始
    //----------------------------------
    public System.Collections.IEnumerator ExecuteUpdater()
    {
        // プレイヤーに注目
        GameCameraControllerUtil.GotoMyPlayer(1.0f);

        // Yields once and ends; the next state comes from OnDecide, not from this task.
        yield return null;
    }


    //----------------------------------
    // ダイスロール結果確定
    //----------------------------------
    public void OnDecide(List<int> values)
    {

       // The dice values are not read; this only moves on from the ShotDice state.
       App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.NextState(GameSugorokuPartController.State.ShotDice);
    }


}
