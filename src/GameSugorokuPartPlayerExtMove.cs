//----------------------------------
// GameSugorokuPartPlayerExtMove.cs
// ゲームシーン　プレイヤー移動演出　双六パート用
//----------------------------------

using UnityEngine;
using System.Collections;
using SoundControl;

/// <summary>
/// プレイヤー移動演出
/// 
/// 
/// </summary>
public class GameSugorokuPartPlayerExtMove : MonoBehaviour, IGameSceneTask, ISugorokuSelectGridHandler
{
	//----------------------------------
	// IGameSceneTask
	//----------------------------------
	public IEnumerator ExecuteUpdater()
	{
        // ズームする
        GameCameraController.Instance.ZoomToTarget(8, 1.0f);
        // Gives one frame after starting the zoom before checking the route movement.
        yield return null;

        GameSugorokuPlayerRouteMoveController moveController = GetComponent<GameSugorokuPlayerRouteMoveController>();
        // The task stays active until the route move controller on the same object stops moving.
        while (moveController.IsMoveing)
        {
            yield return null;
        }
	}

	//----------------------------------
	// マス選択ハンドラ
	// マス選択されたとき呼ばれる。
	//----------------------------------
	public void OnSelectGrid(GridPanel panel,float interval)
	{
            // マス選択音
            SoundManager.Instance.SePlay("SE_decide_grid");

            // 次へ
            if (panel.childButton.isReserve)
            {
                // Only reserved panels react; the selected panel is passed to the route
                // controller, and its updater is then pushed as a new scene task.
                GameSugorokuPlayerRouteMoveController routeMove = GetComponent<GameSugorokuPlayerRouteMoveController>();
                if (routeMove != null)
                {
                    routeMove.SetSelectedPanel(panel);
					App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(routeMove.ExecuteUpdater());
                }
            }
	}


}
