using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グリッドブルーイベントクラス.
/// The blue slot's reel comes from the master blue roulette data (SlotWindow reads it by SlotId),
/// so no server request is made here.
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

		float timer = 0.4f;
		while (timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		SlotWindowParam customParam = new SlotWindowParam();
		customParam.SlotId = GridData.eventParamId;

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
