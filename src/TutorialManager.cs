/*
 * Drives a step-by-step tutorial from master data, keeping the last finished step number in
 * m_PrevTutorialNo. Initialize sets that number and the tap-mask state from the user profile.
 * CheckAndPlayTutorial then looks up step m_PrevTutorialNo+1 and, when its timing matches, either
 * records it at once or starts PlayTutorial. PlayTutorial follows NextMasterID from step to step,
 * showing a character dialog or a finger pointer with a tap mask, and waits until
 * CheckTapAndStopTutorial clears m_nowWaitTap. It saves progress at save points and sends the end
 * request once the next ID reaches 1000.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App;
using MasterData;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// チュートリアル管理.
/// </summary>
public class TutorialManager : App.SingletonMonoBehaviour<TutorialManager> {
	/// <summary>
	/// Number of the last finished step; the next step looked up is this plus one. Initialize sets
	/// it to 1000 for a finished tutorial, the same value at which PlayTutorial ends the tutorial.
	/// </summary>
	[SerializeField]
	int m_PrevTutorialNo = 0;
	[SerializeField]
	bool m_IgrnoreTutorial = false;
	[SerializeField]
	bool m_UseDummyTutorialNo = false;
	[SerializeField]
	GameObject m_FingerPrefab;
    
	/// <summary>
	/// Pointer object currently shown; CreateFinger destroys any previous one before making a new
	/// one.
	/// </summary>
	GameObject m_FingerInstance;
	/// <summary>
	/// When true, PlayTutorial repositions the finger every frame while it waits for a tap. It is
	/// set on resume and for targets on the route camera.
	/// </summary>
	bool m_updateFingerPos;

	/// <summary>
	/// Step being played, or null when no step runs. The wait loops in PlayTutorial compare its Id
	/// with their own step and stop if it no longer matches.
	/// </summary>
	MasterData.MasterTutorialData m_nowPlayData;
	bool m_isResumeTutorial = false;

	/// <summary>
	/// Tap timing the current step waits for. NotWorked means no tap is awaited, which is also what
	/// ends PlayTutorial's tap loop.
	/// </summary>
	TutorialDefs.TapTiming m_nowWaitTap = TutorialDefs.TapTiming.NotWorked;

	//=========================================================================================
	// Singleton Override
	//=========================================================================================
	/// <summary>
	/// Initialize
	/// </summary>
	public void Initialize() {
		//チュートリアルマスク系初期化
		if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialEnd)
		{
			// A finished tutorial turns the masks off and sets the previous number to 1000.
			TutorialTapMaskManager tutorialMask = SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMaskObj();
			if (tutorialMask != null)
			{
				tutorialMask.EndTutorial();
			}

			SingletonMonoBehaviour<GameCameraController>.Instance.SetTutorialMaskEnd();
			SingletonMonoBehaviour<TalkCharacterManager>.Instance.SetTutorialMaskEnd();
			m_PrevTutorialNo = 1000;
		}
		else
		{
			TutorialTapMaskManager tutorialMask = SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMaskObj();
			if (tutorialMask != null)
			{
				tutorialMask.StartTutorial();
			}

			SingletonMonoBehaviour<GameCameraController>.Instance.SetTutorialMaskStart();
			SingletonMonoBehaviour<TalkCharacterManager>.Instance.SetTutorialMaskStart();
			// A server play number of at most 1 starts again from step 0. Otherwise the step for
			// that play number is found and the previous number is set one below its Id, so the
			// next lookup lands on that step: Id 12 gives 11, and CheckAndPlayTutorial then asks
			// for 12. The resume flag lets the next TurnStart check start it whatever its timing.
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialServerPlayNumber <= 1) m_PrevTutorialNo = 0;
			else if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
			{
				var masterTutorialData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTutorialDataFromPlayCount(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialServerPlayNumber);

				if (masterTutorialData != null) {
					m_PrevTutorialNo = masterTutorialData.Id - 1;
					m_isResumeTutorial = true;
					m_updateFingerPos = true;
				}
			}
		}
	}

	/// <summary>
	/// チュートリアル発動
	/// </summary>
	/// <returns></returns>
	IEnumerator PlayTutorial(int startID)
	{
		// Each pass plays one step, then moves to NextMasterID; the loop runs while the ID is
		// positive.
		int playID = startID;
		MasterData.MasterTutorialData masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTutorialData(playID);
		m_nowPlayData = masterData;

		yield return null;

		while(playID > 0) {
			masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTutorialData(playID);
			MasterData.MasterTutorialTapData tapData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTutorialTapData(masterData.PlayNumber);
			m_nowPlayData = masterData;

			if (masterData.DiceRollValue > 0) {

				int[] valueArray = new int[1];

				// A step with a dice value presets the dice. In the two-dice case the remainder
				// goes to the second die, so 7 becomes 3 and 4.
				if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.NowUseItem == 100024) { // 二つに分けるダイスの場合
					valueArray = new int[2];
					valueArray[0] = masterData.DiceRollValue / 2;
					valueArray[1] = masterData.DiceRollValue - valueArray[0];
				} else {
					valueArray[0] = masterData.DiceRollValue;
				}
				SingletonMonoBehaviour<DiceShotManager>.Instance.InitializeDices(GameDefs.DiceType.Default, valueArray);
			}

			// DelayTime is counted down in seconds of frame time before the step appears.
			float waitTimer = masterData.DelayTime;
			while (waitTimer > 0) {
				waitTimer -= Time.deltaTime;
				yield return null;
			}

			// Dialog steps wait for the character message to finish. Other steps wait until
			// m_nowWaitTap, set by CreateFinger, is cleared by a matching tap.
			if (masterData.PlayType == TutorialDefs.PlayType.Dialog) {
				yield return StartCoroutine(CreateFinger(masterData.PlayNumber));
                

				MasterData.MasterCharacterMessageData messageData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData(masterData.MessageDataID);
				if (messageData != null) {
                    // The message runs as its own coroutine. This loop polls IsPlaying and aborts
                    // if m_nowPlayData no longer refers to this step.
                    StartCoroutine(SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(messageData.Id));

					while (SingletonMonoBehaviour<TalkCharacterManager>.Instance.IsPlaying) {
						if (m_nowPlayData.Id != playID) {
							Debug.LogWarning("this id is invalid. id : " + playID + " nowPlayData.id : " + m_nowPlayData.Id);
							yield break;
						}
						yield return null;
					}
				}
			} else {
				yield return StartCoroutine(CreateFinger(masterData.PlayNumber));

				// Each frame, the finger is moved if tracking is on, the mask is placed on the
				// finger, and the tap area chosen by TapAreaSize is enabled again.
				while (m_nowWaitTap != TutorialDefs.TapTiming.NotWorked) {
					if (m_nowPlayData.Id != playID) {
						Debug.LogWarning("this id is invalid. id : " + playID + " nowPlayData.id : " + m_nowPlayData.Id);
						yield break;
					}

					if (m_updateFingerPos) {
						Camera camera = SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
						UpdateFingerPosition(tapData, camera);
					}

					TutorialTapMaskManager tapMask = SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
					if (tapMask != null) {
						// The mask position comes from the finger, so losing the finger aborts the
						// step.
						if (m_FingerInstance == null) {
							Debug.LogWarning("FingerInstance disappeared!!. Playid : " + playID);
							yield break;
						}
						tapMask.SetMaskToPosition(m_FingerInstance.transform.localPosition);

						switch (tapData.TapAreaSize) {
						case TutorialDefs.TapAreaSize.Normal:
							tapMask.EnableNormalTap();
							break;
						case TutorialDefs.TapAreaSize.Header:
							tapMask.EnableHeaderTap();
							break;
						case TutorialDefs.TapAreaSize.Footer:
							tapMask.EnableFooterTap();
							break;
						case TutorialDefs.TapAreaSize.Central:
							tapMask.EnableCentralTap();
							break;
						case TutorialDefs.TapAreaSize.Reward:
							tapMask.EnableRewardTap();
							break;
						}

						SingletonMonoBehaviour<GameCameraController>.Instance.SetTutorialMaskTapOnce(true);
					}

					// Steps ending on TapLayoutBuild also allow camera dragging while waiting.
					// Dragging is switched off again once the wait ends.
					if (tapData.EndTiming == TutorialDefs.TapTiming.TapLayoutBuild) {
						SingletonMonoBehaviour<GameCameraController>.Instance.SetTutorialMaskDragEnable(true);
					}

					yield return null;
				}

				// Once the tap is taken, all tap areas are closed before the next step.
				TutorialTapMaskManager tapMask_ = SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
				if (tapMask_ != null) {
					tapMask_.DisableTapAll();
				}

				SingletonMonoBehaviour<GameCameraController>.Instance.SetTutorialMaskDragEnable(false);
			}

			if (m_FingerInstance != null) {
				GameObject.Destroy(m_FingerInstance);
			}

			//カウントアップ前にオプション処理分岐
			yield return StartCoroutine(CheckOptionOnTutorialClose(masterData.Option));
			
			// Dialog steps may have had a tap timing set by CreateFinger without waiting for it.
			// Clearing it keeps CheckTapTutorial from accepting taps for a step that is over.
			m_nowWaitTap = TutorialDefs.TapTiming.NotWorked;

			//カウントアップ前にnowIDを記録
			m_PrevTutorialNo = playID;

			playID = masterData.NextMasterID;

			// An ID of 1000 or more finishes the tutorial: masks off, profile ID set to 1000 and
			// saved, menus opened, then the end request is sent.
			if (playID >= 1000) {
				TutorialTapMaskManager tutorialMask = SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMaskObj();
				if (tutorialMask != null) {
					tutorialMask.EndTutorial();
				}

				SingletonMonoBehaviour<GameCameraController>.Instance.SetTutorialMaskEnd();
				SingletonMonoBehaviour<TalkCharacterManager>.Instance.SetTutorialMaskEnd();

				SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialID = 1000;
				SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();

				SingletonMonoBehaviour<GameMenuController>.Instance.OpenMenuAdditionalLinkDelay();
                SingletonMonoBehaviour<GameMenuController>.Instance.OpenRotationBannerFromTutorial();
                Dictionary<string, string> attrParam = new Dictionary<string, string>();
                attrParam.Add("af_success", "true");
                attrParam.Add("af_content_id", "1");

                yield return StartCoroutine(TutorialEndRequest());
			} else if (masterData.IsSavePoint == true) {
				// At a save point the profile keeps only forward progress. The play count rises
				// only when the step is beyond the saved ID, so reaching an earlier save point
				// again does not count twice.
				if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialID < m_PrevTutorialNo) {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialID = m_PrevTutorialNo;

					SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialPlayCount++;

					SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
				} else {
					Debug.LogWarning("Multiple Count up is detected : id " + masterData.Id);
				}
			}

			yield return null;
		}

		// After this, NowPlayTutorialNumber returns -1 and IsNowPlayTutorial returns false.
		m_nowPlayData = null;

		yield break;
	}

	public IEnumerator TutorialEndRequest() {
		// Polls the request until it is done, and only a SUCCESS result marks the profile's
		// tutorial as ended. A handle of 0 is logged as an error without polling.
		int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestTutorialEnd());
		if (handle != 0) {
			while (SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false) {
				yield return null;
			}

			NetworkRequestTutorialEnd req = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestTutorialEnd;
			Debug.Log("TutorialEnd Result:" + req.response.result_code);
			if (req.response.result_code == NetWorkError.ErrorStatus.SUCCESS) {
				// 通信成功＆チュートリアル成功の場合
				SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialEnd = true;
			} else {
				DebugCommon.Log("TutorialEnd Error!!");
				// 通信失敗の場合
			}
		} else {
			DebugCommon.Log("TutorialEnd Error!!");
		}

		yield return null;
	}

	public IEnumerator CheckOptionOnTutorialClose(TutorialDefs.Option option)
	{
		// Runs a step's closing option before its progress is recorded. The gacha case closes two
		// dialogs in order and waits until each is gone before closing the next.
		switch (option)
		{
			case TutorialDefs.Option.CloseCityWindow:
			if (SingletonMonoBehaviour<MenuDialogManager>.Instance != null) SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.CityShop);
			break;

			case TutorialDefs.Option.CloseMissionWindow:
			if (SingletonMonoBehaviour<MenuDialogManager>.Instance != null) SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.Mission);
			break;

			case TutorialDefs.Option.OffCharacter:
			if (SingletonMonoBehaviour<TalkCharacterManager>.Instance != null) SingletonMonoBehaviour<TalkCharacterManager>.Instance.DestroyCharacter();
			break;

			case TutorialDefs.Option.CloseGachaWindow:
			if (SingletonMonoBehaviour<MenuDialogManager>.Instance != null)
			{

				SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.GachaResultSingle);
				while(SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.GachaResultSingle))
				{
					yield return null;
				}

				
				SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(MenuDialogId.GachaFull);
                while(SingletonMonoBehaviour<MenuDialogManager>.Instance.IsFindDialog(MenuDialogId.GachaFull))
                {
                    yield return null;
                }

                

			}
			break;
			case TutorialDefs.Option.OpenDecoListWindow:

			// Switches to deco only when the game is not already in that phase.
			if (SingletonMonoBehaviour<GameSceneController>.Instance.currentPhase != GameSceneController.GamePhase.Deco)
			{
				HeaderController headControl = SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
				if (headControl != null)
				{
					headControl.OnChangeToDecoButton();
				}
			}

			break;
		}

		yield return null;
	}


	//以下Resume用
	public bool GetIsResume() {
		return m_isResumeTutorial;
	}
	public void SetIsResume(bool state) {
		m_isResumeTutorial = state;
	}

	public static bool CheckAndPlayTutorial(TutorialDefs.TimingType timing, bool isPushTask = false) {

		// Checks whether step m_PrevTutorialNo+1 starts at this timing; a pending resume makes
		// TurnStart match any timing and is consumed here. FirstCheck and Lilizabeth steps are
		// recorded as done without running PlayTutorial, and Lilizabeth also places a character on
		// grid (108, 132). Other steps start PlayTutorial as a scene task or a plain coroutine.
		// Returns true only when a step was handled.
		if (TutorialManager.Instance == null) {
			return false;
		}

		MasterData.MasterTutorialData mtd = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTutorialData(TutorialManager.Instance.m_PrevTutorialNo+1);
		
		if(mtd != null) {
			if (mtd.Timing == timing || (timing == TutorialDefs.TimingType.TurnStart && SingletonMonoBehaviour<TutorialManager>.Instance.GetIsResume()) ) {
				SingletonMonoBehaviour<TutorialManager>.Instance.SetIsResume(false);
				if (mtd.PlayType == TutorialDefs.PlayType.FirstCheck) {
					TutorialManager.Instance.m_PrevTutorialNo = mtd.Id;
					return true;
				} else if (mtd.PlayType == TutorialDefs.PlayType.Lilizabeth) {
					if (SingletonMonoBehaviour<LilizabethController>.Instance != null) {
						GridPanel targetPanel = SingletonMonoBehaviour<FieldMapController>.Instance.GetGrid(108, 132);
						SingletonMonoBehaviour<LilizabethController>.Instance.CreateCharacterForTutorial(targetPanel);
					}

					TutorialManager.Instance.m_PrevTutorialNo = mtd.Id;
					return true;
				} else if (SingletonMonoBehaviour<GameSceneController>.Instance != null) {
					if (isPushTask) {
						SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(TutorialManager.Instance.PlayTutorial(mtd.Id));
					}
					else {
						TutorialManager.Instance.StartCoroutine(TutorialManager.Instance.PlayTutorial(mtd.Id));
					}
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// タップして待つ状態を抜ける.
	/// </summary>
	public static bool CheckTapAndStopTutorial(TutorialDefs.TapTiming taptiming) {
		if (TutorialManager.Instance == null) {
			return false;
		}

		// A DoAnything wait accepts any timing. A match consumes the wait by resetting it to
		// NotWorked, which releases PlayTutorial's tap loop.
		if (TutorialManager.Instance.m_nowWaitTap == TutorialDefs.TapTiming.NotWorked) {
			return false;
		}

		if (TutorialManager.Instance.m_nowWaitTap == TutorialDefs.TapTiming.DoAnything ||
			TutorialManager.Instance.m_nowWaitTap == taptiming) {
			TutorialManager.Instance.m_nowWaitTap = TutorialDefs.TapTiming.NotWorked;
			return true;
		}

		return false;
	}

	/// <summary>
	/// タップ有効確認.
	/// </summary>
	/// <returns><c>true</c>, タップ有効, <c>false</c> otherwise.</returns>
	public static bool CheckTapTutorial(TutorialDefs.TapTiming taptiming) {
		if (TutorialManager.Instance == null) {
			return false;
		}

		// Same test as CheckTapAndStopTutorial, but the wait stays in place, so callers can ask
		// whether a tap is allowed without ending the step.
		if (TutorialManager.Instance.m_nowWaitTap == TutorialDefs.TapTiming.NotWorked) {
			return false;
		}

		if (TutorialManager.Instance.m_nowWaitTap == TutorialDefs.TapTiming.DoAnything ||
			TutorialManager.Instance.m_nowWaitTap == taptiming) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// フィンガーをつくる
	/// </summary>
	IEnumerator CreateFinger (int tapDataId) {
		// A missing prefab, tap data, dialog camera or canvas ends the method without a finger.
		// m_nowWaitTap is set before the camera and canvas checks, so a step can still wait for a
		// tap with no finger shown.
		if (m_FingerPrefab == null) {
			yield break;
		}

		// The dummy talk dialog is opened only once, guarded by HaveDummyDialog.
		if (SingletonMonoBehaviour<TalkCharacterManager>.Instance.HaveDummyDialog == false) {
			SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.TalkCharacterDummy, null, null, false);
			SingletonMonoBehaviour<TalkCharacterManager>.Instance.HaveDummyDialog = true;
		}

		var tapData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTutorialTapData(tapDataId);
		if (tapData == null) {
			yield break;
		}

		if (m_FingerInstance) {
			GameObject.Destroy(m_FingerInstance);
		}

		m_nowWaitTap = tapData.EndTiming;

		var camera = SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
		if (camera == null) {
			yield break;
		}

		var canvas = SingletonMonoBehaviour<TalkCharacterManager>.Instance.CanvasUICharacter;
		if (canvas == null) {
			yield break;
		}

		// Fingerを作る
		m_FingerInstance = MenuUtility.CreateObject(m_FingerPrefab, canvas.transform, new Vector3());

		if (m_FingerInstance == null) {
			yield break;
		}
		
		m_FingerInstance.transform.SetAsLastSibling();

		// 初期位置登録
		UpdateFingerPosition(tapData, camera);

		// Grid targets on the route camera keep being repositioned every frame in PlayTutorial.
		if (tapData.TargetCameraName == "Route Camera") {
			m_updateFingerPos = true;
		}

		// 矢印の方向を変える
		switch (tapData.TapIconType) {		// 初期位置を下にしておいて、指定された方向からくるくると回すようにした
		case TutorialDefs.TapIconType.FingerUp:
			m_FingerInstance.transform.Rotate(new Vector3(0.0f, 0.0f, 0.0f));
			break;
		case TutorialDefs.TapIconType.FingerLeft:
			m_FingerInstance.transform.Rotate(new Vector3(0.0f, 0.0f, 90.0f));
			break;
		case TutorialDefs.TapIconType.FingerDown:
			m_FingerInstance.transform.Rotate(new Vector3(0.0f, 0.0f, 180.0f));
			break;
		case TutorialDefs.TapIconType.FingerRight:
			m_FingerInstance.transform.Rotate(new Vector3(0.0f, 0.0f, 270.0f));
			break;
		default:
			break;
		}

		// For a grid-selection step, OnLightOffGridForTutorial is sent through the event system to
		// the part controller's object. This leaves only the target grid's route end selectable.
		if (tapData.TargetCameraName == "Route Camera" && tapData.EndTiming == TutorialDefs.TapTiming.SelectGrid) {
			Vector2i lightGrid = new Vector2i(tapData.TargetGridX, tapData.TargetGridY);
			ExecuteEvents.Execute<ISugorokuLightOffGridForTutorial>(SingletonMonoBehaviour<GameSugorokuPartController>.Instance.gameObject, null,
				(x, y) => x.OnLightOffGridForTutorial(lightGrid));
		}

		yield break;
	}

	void UpdateFingerPosition(MasterData.MasterTutorialTapData tapData, Camera dialogCamera) {
		// For route-camera targets, the grid's world position plus the field map offset is taken
		// to screen through the game camera, then back to world through the dialog camera, so the
		// finger sits over the same screen spot. Other targets are found by object and camera
		// name, and a missing object, camera or Camera component leaves the finger where it is.
		if (tapData == null || m_FingerInstance == null) {
			return;
		}

		Vector3 fingerPos = Vector3.zero;
		
		if (tapData.TargetCameraName == "Route Camera") {
			Vector2 fPos = SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(tapData.TargetGridX, tapData.TargetGridY, 0) + (Vector2)SingletonMonoBehaviour<FieldMapController>.Instance.transform.position;
			
			Vector2 screenPos = SingletonMonoBehaviour<GameCameraController>.Instance.GetWorld2Screen(fPos);

			var sPos = dialogCamera.ScreenToWorldPoint(screenPos);

			fingerPos = new Vector3(sPos.x, sPos.y, 0);
		} else {
			var targetObject = GameObject.Find(tapData.TargetObjectName);
			if (targetObject == null) {
				return;
			}

			var targetCameraObj = GameObject.Find(tapData.TargetCameraName);
			if (targetCameraObj == null) {
				return;
			}

			var camera = targetCameraObj.GetComponent<Camera>();
			if (camera == null) {
				return;
			}

			var tmp = camera.WorldToScreenPoint(targetObject.transform.position);
			var pos = camera.ScreenToWorldPoint(tmp);
			fingerPos = pos;
		}

		m_FingerInstance.transform.position = fingerPos;

		// The mask follows the finger's local position so the tap hole lies under the pointer.
		TutorialTapMaskManager tapMask = SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
		if (tapMask != null) {
			tapMask.SetMaskToPosition(m_FingerInstance.transform.localPosition);
		}
	}

	public int NowPlayTutorialNumber		//現状再生しているチュートリアルのnumberを返す
	{
		get 
		{
			if(m_nowPlayData == null)
			{
				return -1;
			}

			return m_nowPlayData.Id;
		}
	}

	public bool IsNowPlayTutorial()
	{
		// True only while a step with a positive Id is being played.
		if (NowPlayTutorialNumber > 0)
		{
			return true;
		}
		else return false;

	}

	public bool IsNowEnableTutorial()
	{
		// Reports whether the profile still marks the tutorial as unfinished, not whether a step
		// is running.
		if(SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_TutorialEnd == false)
		{
			return true;
		}
		else return false;
	}

	public int NowPrevTutorialNumber		//現状submitしているIDを返す 
	{
		get { return m_PrevTutorialNo; }
	}

	void TutorialExit() {
		SingletonMonoBehaviour<TalkCharacterManager>.Instance.DestroyCharacter();
	}

	public void ChangeTutorialNoForDebug()
	{
	}

}
