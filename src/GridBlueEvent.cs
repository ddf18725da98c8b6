using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グリッドブルーイベントクラス.
/// The blue slot's reel and hit come from the server, as on the red tile, since the coins won must
/// be on the server's record when the turn end hands the coins back.
/// </summary>
public class GridBlueEvent : GridEvent
{
	public GridBlueEvent()
	{ }

	public override void Initialize(MasterData.MasterMapGridData gridData)
	{
		base.Initialize(gridData);
	}

	/// <summary>
	/// マス通過時の処理.
	/// </summary>
	public override IEnumerator Execute()
	{
		// Extra movement skips the roulette, and the tile stays unchanged.
		if (App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.state == GameSugorokuPartController.State.PlayerExtMove)
		{
			yield break;
		}

		bool isNowDisp = true;

		int mapId = GridData.pos.x * 1000 + GridData.pos.y;
		int reqId = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestRoulette(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, mapId));

		float timer = 0.4f;
		while (timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		SlotWindowParam customParam = new SlotWindowParam();
		customParam.SlotId = GridData.eventParamId;

		if (reqId != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(reqId))
			{
				yield return null;
			}
			NetworkRequestRoulette request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(reqId) as NetworkRequestRoulette;
			if (request != null && request.response.result_code == 0)
			{
				customParam.ReelInfo = request.response.reel_info;
				customParam.HitKey = request.response.hit_key;
			}
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(reqId);
		}

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			customParam,
			TextAnchor.UpperCenter
		);
		// The tile turns magenta when the slot closes, as on the red tile.
		MenuDialogManager.OnDialogClose callback = delegate (object arg)
		{
			isNowDisp = false;
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.SetEventEndToRouteData(GridData.routeId);
			App.SingletonMonoBehaviour<FieldMapController>.Instance.ChangeGrid(GridData.pos.x, GridData.pos.y, MasterData.GridType.Magenta);
		};
		App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenDialog(
			MenuDialogId.BlueSlot,
			callback,
			openParam,
			true
		);

		while (isNowDisp)
		{
			yield return null;
		}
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

	public override IEnumerator ExecuteNPC(CharacterPieceBase charcterPiece)
	{
		yield return null;
	}
}
