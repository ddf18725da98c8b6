/*
 * Small treasure tile. On a pass outside extra movement, it waits briefly, gives any OnPetitGrid
 * tutorial a chance to run, then shows the item get dialog for the tile's item id and amount.
 * After that dialog closes it pauses again, marks the route event ended and repaints the tile
 * magenta. OpenItemGetDialog only finishes once its own dialog closes, so Execute can chain it
 * directly. PresentItem is a separate step that credits the item to the user's data and mission
 * counts; Execute itself credits nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プチ宝箱.
/// </summary>
public class GridPetitEvent : GridEvent
{
	public GridPetitEvent()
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
		// During extra movement the tile is skipped, so no dialog opens and it does not turn
		// magenta.
		if (App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.state == GameSugorokuPartController.State.PlayerExtMove)
		{
			yield break;
		}

		// アイテム獲得ダイアログオープンを少し遅らせる
		float timer = 0.2f;
		// Loops while the timer is not negative, so at 60 fps (about 0.0167 s per frame) it runs
		// for roughly 12 to 13 frames.
		while (timer >= 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		// When the tutorial plays, one extra frame passes before the dialog opens.
		if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.OnPetitGrid, true))
		{
			yield return null;
		}

		yield return StartCoroutine(this.OpenItemGetDialog());

		// 次のターンに進めるのを少し遅らせる
		timer = 0.5f;
		while (timer >= 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.SetEventEndToRouteData(GridData.routeId);
		App.SingletonMonoBehaviour<FieldMapController>.Instance.ChangeGrid(GridData.pos.x, GridData.pos.y, MasterData.GridType.Magenta);
	}

	public IEnumerator OpenItemGetDialog()
	{
		// A local captured by the close callback, so each call waits only on its own dialog rather
		// than on shared state.
		bool isWaiting = true;
		MenuDialogManager.OnDialogClose endCallback = delegate (object arg)
		{
			isWaiting = false;
		};

		ItemGetDialog.OpenParameter customParam = new ItemGetDialog.OpenParameter();
		// The dialog gets a method for the player's current screen position instead of a fixed
		// point.
		customParam.TargetPos2DCallback = GameCameraControllerUtil.GetPlayerScreenPosition;
		customParam.ItemId = GridData.eventParamId;
		customParam.ItemValue = GridData.eventParamValue;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(
			string.Empty,
			string.Empty,
			null,
			customParam,
			TextAnchor.UpperCenter
		);

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
			MenuDialogId.ItemGet,
			endCallback,
			openParam,
			false
		);

		while (isWaiting)
		{
			yield return null;
		}
	}

	/// <summary>
	/// アイテムを付与する.
	/// </summary>
	public void PresentItem()
	{
		int itemId = GridData.eventParamId;
		int value = GridData.eventParamValue;
		// Coins, apples and gems are matched by fixed ids; every other id is sorted by range, and
		// an id outside all three ranges credits nothing but still plays the generic sound.
		switch (itemId)
		{
			case MenuDefs.IdCoin: 
				//コイン.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, value);
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_get_coin");
				break;
			case MenuDefs.IdApple:
				//リンゴ.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, value);
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_get_other");
				break;
			case MenuDefs.IdGem:
				// ジェム.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DiamondFree, 0, value);
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_get_diamond");
				break;
			default:
				if (itemId >= 100011 && itemId <= 199999)
				{
					//盤面アイテム.
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(itemId, value);
					App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Board, itemId, value);
				}
				else if (itemId >= 400001 && itemId <= 499999)
				{
					//クリスタルパーツ.
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(itemId, value);
					App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, itemId, value);
				}
				else if (itemId >= 50000001 && itemId <= 79999999)
				{
					//デコパーツ.
					for (int i = 0; i < value; i++)
					{
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddUserDecopartsData(itemId, 1);
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DecoParts, itemId, 1);
					}
				}
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_get_other");
				break;
		}
	}

	/// <summary>
	/// マスタッチ時の処理.
	/// </summary>
	public override System.Collections.IEnumerator ExecuteTouch(bool isNowStop, float tapInterval)
	{
		yield return null;
	}

	public override IEnumerator ExecuteTrap()
	{
		yield return null;
	}

	public override IEnumerator ExecuteNPC(CharacterPieceBase charcterPiece)
	{
		yield return null;
	}
}
