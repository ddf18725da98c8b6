/*
 * Runs the part of the board game that waits for a dice throw. It reacts to taps, item use, area
 * openings, world changes, destination shuffles and review prompts. Each handler either pushes a
 * coroutine onto the GameSceneController task queue or starts one directly on this MonoBehaviour.
 * Most coroutines disable the menu and camera scrolling first and restore both before they finish.
 * OnWorldChange sets IsWaitWorldChange, and ExecuteAreaOpen reads it, so a pending world change
 * cancels a later area-open sequence. Server calls go through NetworkManager handles: the
 * coroutine polls RequestIsDone every frame, reads the response and destroys the handle.
 */
using SoundControl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Acts as the scene task for this phase and as the receiver of board events; every public On*
/// method is an entry point called from outside this class.
/// </summary>
public class GameSugorokuPartWaitDice : MonoBehaviour, IGameSceneTask, ISugorokuDiceEventShot, ISugorokuSelectGridHandler, ISugorokuTapGridHandler, ISugorokuSelectUseItemEvent, ISugorokuSelectUseWarpItemEvent, ISugorokuAreaOpenEvent, ISugorokuWorldChangeEvent, ISugorokuDistinationShuffle, IAppReviewInvite
{
	/// <summary>
	/// Set to true by OnWorldChange and never cleared in this class, so after the first world
	/// change later OnWorldChange calls return at once and ExecuteAreaOpen stops before its
	/// animation.
	/// </summary>
	private bool IsWaitWorldChange;


	/// <summary>
	/// Task body run by the scene task system. It re-enables the menu, opens the additional link,
	/// then yields two frames when the BeforeShotDice tutorial check returns true and one frame
	/// otherwise.
	/// </summary>
	public IEnumerator ExecuteUpdater()
	{
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
			App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenMenuAdditionalLinkDelay();
		}
		if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.BeforeShotDice, false))
		{
			yield return null;
		}
		yield return null;
		yield break;
	}

	/// <summary>
	/// Ends the wait: the menu is locked and its link and rotation banner closed, the DecideDice
	/// tutorial check runs, then the part controller is asked for the next state via NextState with
	/// State.WaitDice.
	/// </summary>
	public void OnShot()
	{
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
			App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseMenuAdditionalLink();
			App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseRotationBanner();
		}
		TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.DecideDice, false);
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.NextState(GameSugorokuPartController.State.WaitDice);
	}

	/// <summary>
	/// Works out whether the selected panel is the one under the local player's piece and passes
	/// that flag, with the tap interval, to the panel's touch task.
	/// </summary>
	public void OnSelectGrid(GridPanel panel, float tapInterval)
	{
		// Stays false when no object is found with the "Player"/"MyPlayer" tags, when it has no
		// PlayerPiece, or when the piece stands on a different panel; the comparison is by
		// reference.
		bool isMyPlayerPanel = false;
		GameObject playerObject = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");
		if (playerObject != null)
		{
			PlayerPiece playerPiece = playerObject.GetComponent<PlayerPiece>();
			if (playerPiece != null)
			{
				GridPanel gridPanel = playerPiece.GetGridPanel();
				if (gridPanel == panel)
				{
					isMyPlayerPanel = true;
				}
			}
		}
		// Panels without a gridEvent are ignored; the touch is queued as a scene task rather than
		// run inline.
		if (panel.gridEvent != null)
		{
			App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(panel.gridEvent.ExecuteTouch(isMyPlayerPanel, tapInterval));
		}
	}

	/// <summary>
	/// Button taps always report false for the own-panel flag, unlike OnSelectGrid.
	/// </summary>
	public void OnTapGrid(GridPanelButton panelButton, float tapInterval)
	{
		if (panelButton.gridEvent != null)
		{
			App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(panelButton.gridEvent.ExecuteTouch(false, tapInterval));
		}
	}

	public void OnUseItem(MasterData.MasterBoardItemData itemData)
	{
		App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(ExecuteOnUseItem(itemData));
	}

	/// <summary>
	/// Item use sequence: lock input, wait half a second, play the happy motion and the fly-to-icon
	/// effect, refresh the item icon, show the dice, unlock, then run the UseItem tutorial check.
	/// </summary>
	private IEnumerator ExecuteOnUseItem(MasterData.MasterBoardItemData itemData)
	{
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
		}
		// Countdown by frame time, used throughout this class: the loop ends on the first frame
		// where the summed deltaTime reaches 0.5 s, about 30 frames at 60 fps.
		float timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		PlayerPiece player = GameObjectUtil.FindGameObjectComponentWithTag<PlayerPiece>("Player", "MyPlayer");
		if (player != null)
		{
			player.ChangeAnimation(CharacterPieceBase.MotionType.Happy);
		}
		Vector3 playerScreen = GameCameraControllerUtil.GetPlayerScreenPosition();
		Vector3 targetPos = App.SingletonMonoBehaviour<GameMenuController>.Instance.MyItemPos2D;
		// The effect travels from the player's screen position to the menu's item slot position.
		ItemUseEffect itemUse = ItemUseEffect.Create(playerScreen, targetPos);
		// The effect runs as its own task; this coroutine yields only one frame and does not wait
		// for it to finish.
		App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(itemUse.ExecuteUpdater());
		yield return null;
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateItemIcon();
		}
		// The dice are shown only after the icon refresh, while input is still locked.
		App.SingletonMonoBehaviour<BoardItemManager>.Instance.ShowDice();
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
		}
		if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.UseItem, false))
		{
			yield return null;
		}
		yield return null;
		yield break;
	}

	public void OnUseWarpItem(SelectCityData selectCityData)
	{
		Debug.Log("OnUseWarpItemEvent!!!");
		App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(ExecuteOnUseWarpItem(selectCityData));
	}

	/// <summary>
	/// Warp sequence: effect and sound, camera to the player, hide dice, begin the stamina display,
	/// send the dice-use request, then lift the piece, teleport it to the chosen station and drop
	/// it. The turn ends with TurnEnd on every path that reaches the end.
	/// </summary>
	private IEnumerator ExecuteOnUseWarpItem(SelectCityData selectCityData)
	{
		Debug.Log("ExcuteOnUseWarpItem Event!!!");
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
		}
		PlayerPiece player = GameObjectUtil.FindGameObjectComponentWithTag<PlayerPiece>("Player", "MyPlayer");
		if (player != null)
		{
			player.ChangeAnimation(CharacterPieceBase.MotionType.Happy);
		}
		Vector3 playerScreen = GameCameraControllerUtil.GetPlayerScreenPosition();
		Vector3 targetPos = App.SingletonMonoBehaviour<GameMenuController>.Instance.MyItemPos2D;
		ItemUseEffect itemUse = ItemUseEffect.Create(playerScreen, targetPos);
		App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(itemUse.ExecuteUpdater());
		SoundUtil.PlaySE("SE_item_set");
		yield return null;
		// The camera move and the following wait both last 0.2 s, so the dice are hidden once the
		// camera has reached the player.
		GameCameraControllerUtil.GotoMyPlayer(0.2f);
		float timer = 0.2f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		App.SingletonMonoBehaviour<BoardItemManager>.Instance.HideDice();
		// Footer stamina display is started before the request and expanded after it; both calls
		// are skipped when no footer exists.
		FooterController footer = App.SingletonMonoBehaviour<MenuManager>.Instance.GetFooter<FooterController>();
		if (footer != null)
		{
			footer.GamePhaseCtrl.BeginStaminaFromWarp();
		}
		// The request targets the current play world. When the handle is 0 the loop is skipped,
		// and the response is not inspected on either path.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDiceUse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld));
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
		}
		yield return null;
		if (footer != null)
		{
			footer.GamePhaseCtrl.ExpandStaminaFromWarp();
		}
		// Without a player piece the whole move is skipped, but input is still unlocked and the
		// turn still ends.
		if (player != null)
		{
			timer = 0.5f;
			while (timer > 0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}
			SoundUtil.PlaySE("SE_warp");
			timer = 1f;
			while (timer > 0f)
			{
				// Lerp with t = deltaTime × 2 closes a fixed share of the remaining gap toward
				// height 50 each frame. At 60 fps t ≈ 0.033, so after one second the piece has
				// covered roughly 87% of the distance rather than all of it.
				player.transform.localPosition = new Vector3(player.transform.localPosition.x, Mathf.Lerp(player.transform.localPosition.y, 50f, Time.deltaTime * 2f), player.transform.localPosition.z);
				timer -= Time.deltaTime;
				yield return null;
			}
			// The target city comes from master data by the selected city ID.
			MasterData.MasterCityData moveCity = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(selectCityData.SelectCityID);
			if (moveCity != null)
			{
				Debug.Log("moveCity.Id:" + moveCity.Id.ToString());
			}
			else
			{
				// Unknown city: input is restored and the turn ends at once, with the piece left
				// wherever the rise animation put it.
				Debug.Log("moveCity is null! .... selectCityData.SelectCityID: " + selectCityData.SelectCityID.ToString());
				if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
				}
				if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
				}
				App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.SetState(GameSugorokuPartController.State.TurnEnd);
				yield break;
			}
			GridPanel moveGrid = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(moveCity.Id);
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
			{
				// Both the current and the moved board position are set to the station grid before
				// the animation, so user data already holds the destination while the piece is
				// still moving.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.Position = moveGrid.Data.pos;
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.MovedPosition = moveGrid.Data.pos;
			}
			Vector3 movePos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(moveGrid.Data.pos.x, moveGrid.Data.pos.y, 0);
			// Depth is derived from the world y of the grid. For example, a grid at world y = 12
			// gets z = 60.
			movePos.z = movePos.y * 5f;
			// The piece reappears at height 50 above the destination, the same height the rise
			// animation moved toward.
			player.transform.localPosition = new Vector3(movePos.x, 50f, movePos.z);
			GameCameraControllerUtil.GotoGrid(moveGrid.Data.pos, 0.4f);
			timer = 0.4f;
			while (timer > 0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}
			SoundUtil.PlaySE("SE_walk_6");
			timer = 1f;
			while (timer > 0f)
			{
				// The drop uses t = deltaTime × 9: at 60 fps about 15% of the gap per frame, so it
				// settles within a fraction of a second.
				player.transform.localPosition = new Vector3(player.transform.localPosition.x, Mathf.Lerp(player.transform.localPosition.y, movePos.y, Time.deltaTime * 9f), player.transform.localPosition.z);
				timer -= Time.deltaTime;
				yield return null;
			}
			// Lerp never lands exactly on the target, so the height is snapped to movePos.y before
			// the forced move uses the piece.
			player.transform.localPosition = new Vector3(player.transform.localPosition.x, movePos.y, player.transform.localPosition.z);
			player.PlayerForceMoveForWarp(moveGrid);
		}
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
		}
		// Uses SetState directly, unlike OnShot, which calls NextState.
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.SetState(GameSugorokuPartController.State.TurnEnd);
		Debug.Log("Warp Item Task has Excuted");
		yield return null;
		yield break;
	}

	/// <summary>
	/// Started on this component instead of the task queue, so it runs beside scene tasks and Unity
	/// stops it if this GameObject is deactivated or destroyed.
	/// </summary>
	public void OnAreaOpen(int areaLevel, int[] newDist)
	{
		base.StartCoroutine(ExecuteAreaOpen(areaLevel, newDist));
	}

	/// <summary>
	/// Area opening: wait for the Enable phase and for any Mission dialog to close, pan to a border
	/// grid, redraw borders, show a message, present new destinations, then return the camera to
	/// the player and unblock input.
	/// </summary>
	private IEnumerator ExecuteAreaOpen(int areaLevel, int[] newDist)
	{
		while (App.SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase != GameSceneController.GamePhase.Enable)
		{
			yield return null;
		}
		while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.Mission))
		{
			yield return null;
		}
		// Checked after both waits, so a world change that started during them still cancels this
		// sequence before any input blocking.
		if (IsWaitWorldChange)
		{
			yield break;
		}
		App.SingletonMonoBehaviour<GameMenuController>.Instance.InputBlockerON(true, "#00000000");
		App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
		GameCameraController camera = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		GridPanel[] panels = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchAllBorderGrids();
		// With no border grids the camera stays put, but the sound, redraw and dialog still
		// happen.
		if (camera != null && panels.Length > 0)
		{
			// Only the first border grid found is used as the camera target.
			Vector2 target = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(panels[0].Data.pos.x, panels[0].Data.pos.y, 0);
			camera.GotoTarget(target, 0.5f);
		}
		App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay("SE_happy", false);
		float timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		// Border lines and decorations are redrawn after the half-second camera pan, then a 3 s
		// pause leaves the new area on screen.
		App.SingletonMonoBehaviour<FieldMapController>.Instance.BorderLineUpdate();
		App.SingletonMonoBehaviour<FieldMapController>.Instance.DecoGridRedraw();
		timer = 3f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
		customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
		string message = string.Empty;
		int worldId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
		// World 1 gets a formatted message naming the area; other worlds get one fixed text.
		if (worldId == 1)
		{
			int textId = 1000033;
			// Picks the alternate text near the last region. For example, if RegionMaxOnWorld
			// returned 5, area levels 4 and up would use it.
			if (areaLevel >= (int)AreaDefs.RegionMaxOnWorld(worldId) - 1)
			{
				textId = 1000034;
			}
			string messageFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, textId, true);
			// The area name ID is built by joining the decimal digits of the world ID and the area
			// level. World 1, level 3 gives "13", so 13; level 12 gives 112.
			int areaNameId = int.Parse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString() + areaLevel.ToString());
			string areaName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaNameId, true);
			message = string.Format(messageFormat, areaName);
		}
		else
		{
			message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1000041, true);
		}
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, message, null, customParam, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, openParam, true);
		// A fixed half-second pause comes before polling for the dialog to close.
		timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.SysDialogStart))
		{
			yield return null;
		}
		// actEnd is captured by the callback; the loop below only resumes once
		// OnActDistinationInfoForAreaOpen invokes it.
		bool actEnd = false;
		// With an empty destination array the destination presentation is skipped.
		if (newDist.Length > 0)
		{
			Action taskActEnd = delegate ()
			{
				actEnd = true;
			};
			App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.OnActDistinationInfoForAreaOpen(newDist, taskActEnd);
			while (!actEnd)
			{
				yield return null;
			}
		}
		GameCameraControllerUtil.GotoMyPlayer(0.5f);
		timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
		// The review invite is queued only for world 1.
		if (worldId == 1)
		{
			App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(AppReviewInvite());
		}
		App.SingletonMonoBehaviour<GameMenuController>.Instance.InputBlockerOFF();
		yield break;
	}

	/// <summary>
	/// The flag is raised before the coroutine starts, so repeated calls during the transition are
	/// ignored.
	/// </summary>
	public void OnWorldChange(int worldId)
	{
		if (IsWaitWorldChange)
		{
			return;
		}
		IsWaitWorldChange = true;
		base.StartCoroutine(ExecuteWorldChange(worldId));
	}

	/// <summary>
	/// World change: wait for the Enable phase and for Mission dialogs to close, block input, set
	/// the fade to black, count the mission, reload world data and reload the game scene.
	/// </summary>
	private IEnumerator ExecuteWorldChange(int worldId)
	{
		while (App.SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase != GameSceneController.GamePhase.Enable)
		{
			yield return null;
		}
		while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.Mission))
		{
			yield return null;
		}
		App.SingletonMonoBehaviour<GameMenuController>.Instance.InputBlockerON(true, "#00000000");
		App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.Black);
		// The mission count and data reload happen before GoToGameScene, so the reloaded scene is
		// built from the new world's data.
		App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_WorldChange(worldId);
		App.SingletonMonoBehaviour<UserDataManager>.Instance.ReloadWorldData(worldId);
		App.SingletonMonoBehaviour<GameSceneController>.Instance.GoToGameScene();
		// Idles forever after requesting the scene change; it never restores input and ends only
		// if Unity stops it.
		for (; ; )
		{
			yield return null;
		}
	}

	/// <summary>
	/// The isTouch check drops a second request while one touch is already marked; SetNowTouch
	/// marks this one before queuing.
	/// </summary>
	public void OnDistinationShuffle()
	{
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}
		App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(ExecuteDistinationShuffle());
	}

	/// <summary>
	/// Shuffles the destinations of the current region. It is free when the cooldown is at zero and
	/// costs SHUFFLE_PLAY_GEMS otherwise. After server confirmation it charges or resets the
	/// cooldown, removes the old destination markers one by one and presents the new ones.
	/// </summary>
	private IEnumerator ExecuteDistinationShuffle()
	{
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
		}
		float timer = 0f;
		bool useDiamond = false;
		// Free path: the confirmation window shows "00:00" and a world-dependent confirmation
		// text.
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumDistinationShuffleRemainSeconds == 0)
		{
			DistinationShuffleWindow.OpenParameter customParam = new DistinationShuffleWindow.OpenParameter();
			customParam.RemainTime = "00:00";
			int worldId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
			if (worldId == 1)
			{
				customParam.ConfilmMessage = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002003, true);
			}
			else
			{
				customParam.ConfilmMessage = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1003010, true);
			}
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002001, true);
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, null, null, customParam, TextAnchor.UpperCenter);
			// Set only when the close argument is a DistinationShuffleWindow.CloseParameter with
			// an Ok result; any other close counts as cancel.
			bool isDecided = false;
			MenuDialogManager.OnDialogClose closeCallback = delegate (object arg)
			{
				DistinationShuffleWindow.CloseParameter closeParam = arg as DistinationShuffleWindow.CloseParameter;
				if (closeParam != null && closeParam.Result == DialogParameter.ResultType.Ok)
				{
					isDecided = true;
				}
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DistShuffle, closeCallback, openParam, true);
			timer = 0.5f;
			while (timer > 0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}
			while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.DistShuffle))
			{
				yield return null;
			}
			// Cancel restores the menu and scrolling and ends without a request.
			if (!isDecided)
			{
				if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
				}
				if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
				}
				yield break;
			}
		}
		else
		{
			// Paid path: the window shows the remaining cooldown and a text naming the area and
			// the gem cost.
			DistinationShuffleWindow.OpenParameter customParam = new DistinationShuffleWindow.OpenParameter();
			customParam.RemainTime = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.ShuffleRemainTimeToString();
			int worldId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld;
			string message = string.Empty;
			if (worldId == 1)
			{
				message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002004, true);
			}
			else
			{
				message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1003011, true);
			}
			// Same digit-joining as in ExecuteAreaOpen, but with the board's current region as the
			// second part.
			int areaNameId = int.Parse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString() + ((int)App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea).ToString());
			string areaName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.AreaName, areaNameId, true);
			// Format slot {0} receives the area name and {1} the gem cost.
			customParam.ConfilmMessage = string.Format(message, areaName, UserProfileData.SHUFFLE_PLAY_GEMS.ToString());
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002001, true);
			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, string.Empty, null, customParam, TextAnchor.UpperCenter);
			bool isDecided = false;
			MenuDialogManager.OnDialogClose closeCallback = delegate (object arg)
			{
				DistinationShuffleWindow.CloseParameter closeParam = arg as DistinationShuffleWindow.CloseParameter;
				if (closeParam != null && closeParam.Result == DialogParameter.ResultType.Ok)
				{
					isDecided = true;
					// Only this path sets useDiamond, which the request sends and which decides
					// later whether gems are charged or the timer is reset.
					useDiamond = true;
				}
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.DistShuffle, closeCallback, openParam, true);
			timer = 0.5f;
			while (timer > 0f)
			{
				timer -= Time.deltaTime;
				yield return null;
			}
			while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.DistShuffle))
			{
				yield return null;
			}
			if (!isDecided)
			{
				if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
				}
				if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
				}
				yield break;
			}
			// The cooldown may have run out while the window was open. In that case an information
			// dialog is shown and nothing is sent, so the player has to start again to take the
			// free shuffle.
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumDistinationShuffleRemainSeconds == 0f)
			{
				MenuDialogDecide.OpenParameter customParamSub = new MenuDialogDecide.OpenParameter();
				customParamSub.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
				message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002007, true);
				openParam = new DialogParameter.OpenParameter(title, message, null, customParamSub, TextAnchor.UpperCenter);
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, openParam, true);
				if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
				}
				if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
				}
				yield break;
			}
			// With too few gems a yes/no dialog offers the diamond shop; the coroutine restores
			// input at once without waiting for that dialog.
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < UserProfileData.SHUFFLE_PLAY_GEMS)
			{
				message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002006, true);
				openParam = new DialogParameter.OpenParameter(title, message, null, null, TextAnchor.UpperCenter);
				MenuDialogManager.OnDialogClose closeCallbackSub = delegate (object arg)
				{
					DialogParameter.CloseParameter param = arg as DialogParameter.CloseParameter;
					if (param != null && param.Result == DialogParameter.ResultType.Ok)
					{
						App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenGameMoneyShopWindow(ShopTopWindow.ShopSelect.Diamond, null);
					}
				};
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallbackSub, openParam, true);
				if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
				}
				if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
				{
					App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
				}
				yield break;
			}
		}
		// The old destinations are read before the request because ReplaceDistinations overwrites
		// them in board data on success.
		bool isUpdated = false;
		AreaDefs.Region region = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnArea;
		int[] oldDist = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.GetDistinations(region);
		int[] newDist = new int[0];
		// When the handle is 0, isUpdated stays false and the coroutine ends through the
		// not-updated branch.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestDistinationShuffle2(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, region, useDiamond));
		if (handle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			NetworkRequestDistinationShuffle2 req = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestDistinationShuffle2;
			if (req != null && req.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
			{
				isUpdated = true;
				newDist = req.response.new_distinations;
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.ReplaceDistinations(region, req.response.new_distinations);
			}
			else
			{
				// Result codes of 10000 and above, or INVALID_REQUEST_FORMAT, count as fatal: fade
				// to black, return to the title, and idle forever. Other failures fall through to
				// the not-updated branch.
				bool isFatal = false;
				if ((int)req.response.result_code >= 10000)
				{
					isFatal = true;
				}
				if (req.response.result_code == NetWorkError.ErrorStatus.INVALID_REQUEST_FORMAT)
				{
					isFatal = true;
				}
				if (isFatal)
				{
					App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.Black);
					App.SingletonMonoBehaviour<GameSceneController>.Instance.GotoTitle();
					for (; ; )
					{
						yield return null;
					}
				}
			}
			// The handle is released only after its response has been read.
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
		}
		if (!isUpdated)
		{
			if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
			}
			if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
			}
			yield break;
		}
		// Gems are charged locally only after a successful response, and the header is refreshed.
		// The free path instead restarts the shuffle cooldown.
		if (useDiamond)
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(-UserProfileData.SHUFFLE_PLAY_GEMS);
			HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
			header.UpdateUserDataDisplay(AreaDefs.Region.Non);
		}
		else
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.DistinationShuffleTimeReset();
		}
		if (App.SingletonMonoBehaviour<MissionManager>.Instance != null)
		{
			// Adds 1 to the custom mission counter with this fixed ID.
			App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom(7000502, 1);
		}
		// The change telop plays to the end and its GameObject is destroyed before the old markers
		// are removed.
		TelopBehaviour telopTargetCityChange = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTelopManager().CreateAndAnime(TelopId.TargetCityChange, false, true);
		while (telopTargetCityChange.IsAnimationPlay())
		{
			yield return null;
		}
		UnityEngine.Object.Destroy(telopTargetCityChange.gameObject);
		int i;
		// Visits each old destination. The camera pans for 0.8 s to its station, then the marker
		// is either kept or removed. Entries with no master city data are skipped without any
		// pause.
		for (i = 0; i < oldDist.Length; i++)
		{
			MasterData.MasterCityData city = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(oldDist[i]);
			if (city != null)
			{
				GridPanel panel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(city.Id);
				Debug.Log("DeleteCityID" + city.Id);
				Debug.Log(string.Concat(new object[]
				{
					"Panel ",
					panel.Data.parameter,
					" pos",
					panel.Data.pos.x,
					" ",
					panel.Data.pos.y
				}));
				timer = 0.8f;
				GameCameraControllerUtil.GotoGrid(panel.Data.pos, timer);
				while (timer > 0f)
				{
					timer -= Time.deltaTime;
					yield return null;
				}
				// Queried after ReplaceDistinations has updated board data. A city that answers
				// true keeps its marker and only gets a half-second pause; otherwise the marker is
				// removed and the loop waits until IsDistination reports false.
				if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsMultiDistinationCity(oldDist[i]))
				{
					timer = 0.5f;
					while (timer > 0f)
					{
						timer -= Time.deltaTime;
						yield return null;
					}
				}
				else
				{
					App.SingletonMonoBehaviour<FieldMapController>.Instance.RemoveDistination(oldDist[i]);
					while (App.SingletonMonoBehaviour<FieldMapController>.Instance.IsDistination(oldDist[i]))
					{
						yield return null;
					}
				}
			}
		}
		// A zero duration jumps the camera straight back to the player before the half-second
		// pause.
		GameCameraControllerUtil.GotoMyPlayer(0f);
		timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		// Any SysDialogStart dialog still open must close before the new destinations are
		// presented.
		while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.SysDialogStart))
		{
			yield return null;
		}
		bool actEnd = false;
		Action taskActEnd2 = delegate ()
		{
			actEnd = true;
		};
		// Presents the new destinations from the response and waits for the completion callback to
		// set actEnd.
		App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.OnActDistinationInfoForAreaOpen(newDist, taskActEnd2);
		while (!actEnd)
		{
			yield return null;
		}
		GameCameraControllerUtil.GotoMyPlayer(0.5f);
		timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		// A closing notice dialog is shown, and scrolling and the menu are restored only after it
		// closes.
		MenuDialogDecide.OpenParameter customParam2 = new MenuDialogDecide.OpenParameter();
		customParam2.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
		string title2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002008, true);
		string message2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1002009, true);
		DialogParameter.OpenParameter openParam2 = new DialogParameter.OpenParameter(title2, message2, null, customParam2, TextAnchor.UpperCenter);
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, null, openParam2, true);
		timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.SysDialogStart))
		{
			yield return null;
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
		}
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
		}
		yield return null;
	}

	public void OnAppReviewInvite()
	{
		App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(AppReviewInvite());
	}

	/// <summary>
	/// Review prompt: wait for Mission dialogs to close, lock input, ask the server whether a
	/// rewarded review is available, then show a yes/no dialog. On yes it opens the store URL,
	/// claims the reward when one exists, and shows a result dialog.
	/// </summary>
	private IEnumerator AppReviewInvite()
	{
		while (App.SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.Mission))
		{
			yield return null;
		}
		if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(false);
		}
		if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(false);
		}
		// Remains 0 when the handle is 0, the request fails, or no review_info entry has its flag
		// set; otherwise it takes the review_id of the first flagged entry.
		int reviewId = 0;
		int handleReviewCheck = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestReviewCheck());
		if (handleReviewCheck != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handleReviewCheck))
			{
				yield return null;
			}
			NetworkRequestReviewCheck req = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handleReviewCheck) as NetworkRequestReviewCheck;
			if (req != null && req.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
			{
				for (int i = 0; i < req.response.review_info.Length; i++)
				{
					if (req.response.review_info[i].flag)
					{
						reviewId = req.response.review_info[i].review_id;
						break;
					}
				}
			}
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handleReviewCheck);
		}
		MenuDialogTwoButtons.OpenParameter customParam = new MenuDialogTwoButtons.OpenParameter();
		customParam.Parent = base.gameObject;
		customParam.YesButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101, true);
		customParam.NoButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102, true);
		string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2500001, true);
		string message3 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2501001, true);
		string additionMessage = string.Empty;
		// The extra line is added only when a rewarded review ID was found.
		if (reviewId != 0)
		{
			additionMessage = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2501002, true);
		}
		// When reviewId is 0 the message ends with a newline followed by an empty line.
		string message = string.Format("{0}\n{1}", message3, additionMessage);
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
		bool dialogLoop = true;
		bool firstCheck = true;
		// Any close ends the wait; only an Ok result clears firstCheck, so every other outcome
		// takes the decline branch.
		MenuDialogManager.OnDialogClose closeCallbackFirst = delegate (object arg)
		{
			DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
			if (closeParam != null && closeParam.Result == DialogParameter.ResultType.Ok)
			{
				firstCheck = false;
			}
			dialogLoop = false;
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, closeCallbackFirst, openParam, true);
		while (dialogLoop)
		{
			yield return null;
		}
		// Decline path: restore scrolling and the menu and finish.
		if (firstCheck)
		{
			if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
			}
			if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
			}
		}
		else
		{
			// Hands a URL to the platform with Application.OpenURL before any reward request is
			// sent.
			Application.OpenURL("market://details?id=Write App ID");
			// The reward request is sent only when the check found a flagged review ID.
			if (reviewId != 0)
			{
				int handleReviewReward = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestReviewReward(reviewId));
				if (handleReviewReward != 0)
				{
					while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handleReviewReward))
					{
						yield return null;
					}
					NetworkRequestReviewReward req2 = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handleReviewReward) as NetworkRequestReviewReward;
					if (req2 == null || req2.response.result_code != NetWorkError.ErrorStatus.SUCCESS)
					{
						reviewId = 0;
					}
					else
					{
						// On success, 10 gems are added to the local profile and the menu display
						// is refreshed.
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(10);
						App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
					}
					App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handleReviewReward);
				}
			}
			MenuDialogDecide.OpenParameter customParamResult = new MenuDialogDecide.OpenParameter();
			customParamResult.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
			string titleResult = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2500001, true);
			string messageResult = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2502001, true);
			string additionMessageResult = string.Empty;
			// additionMessageResult is always empty here, so the result text is messageResult
			// followed by a newline.
			string messageAllResult = string.Format("{0}\n{1}", messageResult, additionMessageResult);
			DialogParameter.OpenParameter openParamResult = new DialogParameter.OpenParameter(titleResult, messageAllResult, null, customParamResult, TextAnchor.UpperCenter);
			bool dialogLoopResult = true;
			// Any close of the result dialog ends the wait, whatever button was used.
			MenuDialogManager.OnDialogClose closeCallbackResult = delegate (object arg)
			{
				dialogLoopResult = false;
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeCallbackResult, openParamResult, true);
			while (dialogLoopResult)
			{
				yield return null;
			}
			if (App.SingletonMonoBehaviour<GameCameraController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameCameraController>.Instance.SetScrollEnable(true);
			}
			if (App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
			{
				App.SingletonMonoBehaviour<GameMenuController>.Instance.SetInteractable(true);
			}
			yield return null;
		}
		yield break;
	}
}
