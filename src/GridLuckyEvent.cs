/*
 * Handles a lucky tile. When a piece passes it outside extra movement, it asks the server for a
 * draw keyed by world and tile position and shows the lucky event window with the returned cards
 * and hit key. Once that window closes, it marks the route event finished and repaints the tile
 * magenta. OpenLuckeyEventWindow returns at once, so Execute waits on the shared m_isNowDisp field
 * until the close callback clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridLuckyEvent :GridEvent
{
	/// <summary>
	/// True from the moment the lucky window is opened until its close callback runs; Execute polls
	/// it every frame.
	/// </summary>
	private bool m_isNowDisp;

	public GridLuckyEvent()
	{
	}

	public override void Initialize(MasterData.MasterMapGridData gridData)
	{
		base.Initialize(gridData);
	}

	/// <summary>
	/// マス通過時の処理.
	/// </summary>
	public override IEnumerator Execute()
	{
		// During extra movement the tile is skipped entirely, so no request is sent and the tile
		// keeps its type.
		if (App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.state == GameSugorokuPartController.State.PlayerExtMove)
		{
			yield break;
		}

		// Packs the position into one id, e.g. pos (3, 12) gives 3 * 1000 + 12 = 3012.
		int mapId = GridData.pos.x * 1000 + GridData.pos.y;
		int reqId = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestLuckey(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, mapId));

		// 抽選結果取得
		LuckeyEventWindow.OpenParameter customParam = new LuckeyEventWindow.OpenParameter();
		// A zero request id skips the wait, and a failed or non-zero result leaves CardList and
		// HitKey unset, yet the window still opens.
		if (reqId != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(reqId))
			{
				yield return null;
			}
			NetworkRequestLuckey request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(reqId) as NetworkRequestLuckey;
			if (request != null && request.response.result_code == 0)
			{
				customParam.CardList = request.response.card_info;
				customParam.HitKey = request.response.hit_key;
			}
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(reqId);
		}

		yield return StartCoroutine(OpenLuckeyEventWindow(customParam));
		while (m_isNowDisp)
		{
			yield return null;
		}

		// マゼンタマスに変更
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.SetEventEndToRouteData(GridData.routeId);
		App.SingletonMonoBehaviour<FieldMapController>.Instance.ChangeGrid(GridData.pos.x, GridData.pos.y, MasterData.GridType.Magenta);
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
		yield return null;
	}

	public override System.Collections.IEnumerator ExecuteNPC(CharacterPieceBase charcterPiece)
	{
		yield return null;
	}

	public IEnumerator OpenLuckeyEventWindow(LuckeyEventWindow.OpenParameter customParam)
	{
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			customParam,
			TextAnchor.UpperCenter
		);
		MenuDialogManager.OnDialogClose endCallback = delegate (object arg)
		{
			m_isNowDisp = false;
		};

		// Set before OpenDialog so that Execute's wait loop, which starts right after this
		// coroutine ends, sees true.
		m_isNowDisp = true;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
			MenuDialogId.LuckeyEvent,
			endCallback,
			openParam,
			false
		);
		yield break;
	}
}
