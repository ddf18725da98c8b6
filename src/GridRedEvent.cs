/*
 * Reward roulette tile. On a pass outside extra movement, it starts the roulette request, waits
 * 0.4 s and then waits for the response. It then opens the slot dialog chosen by SlotDialogId with
 * the tile's slot id plus the returned reels and hit key. The close callback marks the route event
 * ended and repaints the tile magenta, and Execute returns only after that callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グリッドレッドイベントクラス.
/// </summary>
public class GridRedEvent : GridEvent
{
	public GridRedEvent()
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
		if (App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.state == GameSugorokuPartController.State.PlayerExtMove)
		{
			yield break;
		}

		bool isNowDisp = true;

		// ごほうびルーレット開始APIのリクエスト
		int mapId = GridData.pos.x * 1000 + GridData.pos.y;
		// Sent before the delay so the request runs during the 0.4 s wait instead of after it.
		int reqId = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestRoulette(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, mapId));

		float timer = 0.4f;
		while (timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		SlotWindowParam customParam = new SlotWindowParam();
		customParam.SlotId = GridData.eventParamId;

		// ここでAPIのレスポンスを待つ
		if (reqId != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(reqId))
			{
				yield return null;
			}
			NetworkRequestRoulette request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(reqId) as NetworkRequestRoulette;
			// On a zero request id or a failed result, ReelInfo and HitKey stay unset, but the
			// dialog still opens with the slot id.
			if (request != null && request.response.result_code == 0)
			{
				// レスポンスをSlotWindowParamに変換する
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
		// Clearing the flag and the magenta change both happen here, so the tile changes only once
		// the dialog has closed.
		MenuDialogManager.OnDialogClose callback = delegate (object arg)
		{
			isNowDisp = false;
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.SetEventEndToRouteData(GridData.routeId);
			App.SingletonMonoBehaviour<FieldMapController>.Instance.ChangeGrid(GridData.pos.x, GridData.pos.y, MasterData.GridType.Magenta);
		};
		App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenDialog(
			SlotDialogId,
			callback,
			openParam,
			true
		);

		while (isNowDisp)
		{
			yield return null;
		}
	}

	/// <summary>The slot this tile opens.</summary>
	protected virtual MenuDialogId SlotDialogId { get { return MenuDialogId.RedSlot; } }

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
