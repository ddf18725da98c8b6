//----------------------------------
// GameSugorokuPartPlayerMove.cs
//----------------------------------

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤー移動演出
/// 
/// 
/// </summary>
public class GameSugorokuPartPlayerMove : MonoBehaviour, IGameSceneTask
    , IFriendArrivedMultiDistination
{
    // マルチ加入
    private List<FriendArrivedData> m_arrivedFriend;
    /// <summary>
    /// Holds a friend's piece and grid position, queued by OnFriendArrivedMultiDist and played
    /// later by ExecuteUpdater.
    /// </summary>
    private class FriendArrivedData
    {
        public CharacterPieceBase m_characterPiece;
        public App.Vector2i m_panelPos;

        public FriendArrivedData(CharacterPieceBase piece,App.Vector2i panelPos)
        {
            m_characterPiece = piece;
            m_panelPos = panelPos;
        }
    }

	//----------------------------------
	// IGameSceneTask
	//----------------------------------
	public IEnumerator ExecuteUpdater()
	{
        GameSugorokuPlayerRouteMoveController moveController = GetComponent<GameSugorokuPlayerRouteMoveController>();
        if (moveController != null)
        {
            App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(moveController.ExecuteUpdater());
			// Gives one frame after pushing the route move task.
			yield return null;
        }
        // Waits for friend players to finish moving, whether or not a route move controller was
        // found.
        while (!App.SingletonMonoBehaviour<FriendPlayerController>.Instance.IsMoveEnd())
        {
            yield return null;
        }

        // 待ち多目的地開放イベント演出
        if (m_arrivedFriend != null)
        {
            IEnumerator enumerator = PlayFriendArrivedAll();
            // The nested enumerator is stepped by hand with one frame per step; its yielded values
            // are dropped, which does not matter here because all of them are null.
            while (enumerator.MoveNext())
            {
                yield return null;
            }
        }
	}

    //----------------------------------
    // マルチ目的地に止まった仲間
    //----------------------------------
    public void OnFriendArrivedMultiDist(CharacterPieceBase piece, App.Vector2i pos)
    {
        if (m_arrivedFriend == null)
        {
            // The list is created on the first arrival and set back to null after playback, so
            // each batch starts empty.
            m_arrivedFriend = new List<FriendArrivedData>();
        }
        m_arrivedFriend.Add(new FriendArrivedData(piece,pos));
    }


    //----------------------------------
    // 仲間にせまる
    //----------------------------------
    private IEnumerator PlayFriendArrivedAll()
    {
        // Each friend takes about 1.3 seconds: a 0.5 second camera move, then the happy motion
        // held for 0.8 seconds.
        for (int i = 0; i < m_arrivedFriend.Count; ++i)
        {
            IEnumerator enumerator = FriendArrived(m_arrivedFriend[i]);
            while (enumerator.MoveNext())
            {
                yield return null;
            }
        }

        // プレイヤー戻す
        GameCameraControllerUtil.GotoMyPlayer(0.5f);

        // Waits the same 0.5 seconds as the camera's return move to the player.
        float timer = 0.5f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        // Cleared so arrivals are not played again on the next turn.
        m_arrivedFriend = null;
    }


    //----------------------------------
    // 仲間にせまる
    //----------------------------------
    private IEnumerator FriendArrived(FriendArrivedData data)
    {
        // A null piece is skipped with no camera move or wait.
        if (data.m_characterPiece == null)
        {
            yield break;
        }

        CharacterPieceBase characterPiece = data.m_characterPiece;

        // 移動
        float timer = 0.5f;

        GameCameraControllerUtil.GotoGrid(data.m_panelPos, 0.5f);

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }


        // 喜ぶ
        characterPiece.ChangeAnimation(CharacterPieceBase.MotionType.Happy);


        timer = 0.8f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
    }

}
