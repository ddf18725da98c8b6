//----------------------------------
// GameSugorokuPartSelectGrid.cs
// ゲームシーン　マス選択　双六パート用
//----------------------------------

using UnityEngine;
using System.Collections;
using SoundControl;

/// <summary>
/// マス選択
/// </summary>
public class GameSugorokuPartSelectGrid : MonoBehaviour, IGameSceneTask, ISugorokuSelectGridHandler
{
	//----------------------------------
	// IGameSceneTask
	//----------------------------------
	public System.Collections.IEnumerator ExecuteUpdater()
	{
        // A half-second pause before zooming in and checking for the tutorial.
        float timer = 0.5f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;

        }

        // ズームする
        GameCameraController.Instance.ZoomToTarget(8, 1.0f);

        // チュートリアル
        TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.DecideDice);

        yield return null;
	}

	//----------------------------------
	// マス選択ハンドラ
	// マス選択されたとき呼ばれる。
	//----------------------------------
	public void OnSelectGrid(GridPanel panel,float interval)
	{
		// マス選択音
        SoundManager.Instance.SePlay("SE_decide_grid");

        // The tutorial stop check runs on every grid tap, before the reserved check below.
        TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.SelectGrid);

        // 予約済みのパネルを押した場合は次へ。
        if(panel.childButton.isReserve)
        {
            GameSugorokuPlayerRouteMoveController routeMove = GetComponent<GameSugorokuPlayerRouteMoveController>();
            if (routeMove != null)
            {
                // Without the route controller no panel is stored, but the state still advances
                // below.
                routeMove.SetSelectedPanel(panel);
            }
            // Advances the SelectGrid state only when the tapped panel is reserved.
            App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.NextState(GameSugorokuPartController.State.SelectGrid);
        }

	}


}
