/*
 * Runs a station cell's board events: what happens when the player arrives at, taps or has an NPC
 * pass over a city cell. Execute handles two arrival cases. The first is a multi-destination
 * arrival, with a server rank result, a rank effect and a reward window. The second is a regular
 * destination arrival, which renews the destination, resets the shop, items and grid, reports the
 * arrival to the server, and shows the arrival, bonus and rank-up windows. Each Open* coroutine
 * sets m_isNowDisp, opens a dialog and returns at once; the caller then polls m_isNowDisp until
 * CloseWindow clears it. Jingles run as parallel coroutines tracked by m_isNowPlayJingle, which
 * Execute waits on before closing the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GridStationEvent : GridEvent
{
	// 情報取得用ワーク ===============================================================
	NWShopLineup.LineupInfo[] m_ShopLineup = new NWShopLineup.LineupInfo[0];

	// 内部ワーク =====================================================================
	bool m_isNowDisp;
	/// <summary>
	/// Reset to false at the start of Execute and set only after a goal arrival raises the route
	/// level; both the rank-up window and the unlock-item window return without opening while it is
	/// false.
	/// </summary>
	bool m_isLevelUp;
	bool m_isGoal;
	float m_timer;
	/// <summary>
	/// True while PlayJingle or PlayJingleMulti is running, so Execute can hold its final
	/// CloseBackground until the music has been restored.
	/// </summary>
	bool m_isNowPlayJingle;
	/// <summary>
	/// Arrival effect instance; a new one is created on each arrival and stopped before the NPC
	/// leaves, so it lives across several windows.
	/// </summary>
	GameObject	m_Hanahubuki;



//==========================================================================
// public

//--------------------------------------
/// <summary>
/// 初期化
/// </summary>
//--------------------------------------
public override void Initialize( MasterData.MasterMapGridData gridData )
{
	base.Initialize( gridData );
}

//--------------------------------------
/// <summary>
/// スタート時の実行イベント
/// </summary>
//--------------------------------------
public override IEnumerator Execute()
{
	// ファンファーレ＋ギフトボタン
	m_isLevelUp = false;
	// Cleared on every run, so the flags describe only the current arrival.
	m_isGoal = false;
	m_isNowPlayJingle = false;
	m_isNowDisp = true;
	m_isNowDisp = false;

	// 駅に到着
	int cityID = this.GridData.eventParamId;

	// Stays 0 unless a goal-arrival response comes back OK; OpenUnlockCityItemWindow returns
	// without opening for ids of 0 or below.
	int unlockItemId = 0;

	{
		// The multi branch needs both per-city multi data and a multi event that is currently
		// playable; otherwise control falls through to the regular-destination check.
		UserMultiDistinationData multiCheck = UserDataManager.Instance.Board.GetMultiDistinationCityData(cityID);//マルチ目的地判定
		if (multiCheck!=null && UserDataManager.Instance.Board.IsNowPlayableMultiDistination())
		{
			
			GameMenuController.Instance.OpenBackground(false);
			UserDataManager.Instance.Profile.m_ArrivedMultiGoalId = this.GridData.eventParamId;

			///報酬データ
			CityArrivalMultiBonusWindow.Reward[] rewardList = null;
			int multipleBonus = 0;//倍率

			bool successMultiGoal = false;
			// Packs the cell position into one id, x times 1000 plus y; for example, position (12,
			// 34) gives 12034. Distinct cells get distinct ids only while y stays below 1000.
			int mapID = this.GridData.pos.x * 1000 + this.GridData.pos.y;
			int nwHandle = NetworkManager.Instance.Request(new NetworkRequestMultiGoalArrival(UserDataManager.Instance.Profile.m_PlayWorld , mapID));

			// A zero handle skips the wait and the result handling, leaving successMultiGoal false
			// and rewardList null.
			if (nwHandle != 0)
			{
				// Yields one frame per poll so the game keeps updating while the request is in
				// flight.
				while (NetworkManager.Instance.RequestIsDone(nwHandle) == false)
				{
					yield return null;
				}

				NetworkRequestMultiGoalArrival res = NetworkManager.Instance.GetRequestObj (nwHandle) as NetworkRequestMultiGoalArrival;

				// Only an OK result records the rank and rewards; any other outcome keeps the
				// defaults and skips the effect and reward windows below.
				if (res != null && res.response.result_code == NetworkDefine.HttpResultCode.OK)
				{
					UserDataManager.Instance.Board.SetMultiDistinationArrivalResult (cityID, res.response.rank);

					rewardList = res.response.rewardList;
					multipleBonus = res.response.bonus;
					successMultiGoal = true;

					if (MissionManager.Instance != null) 
					{
						MissionManager.Instance.AddCount_ArriveMulti (cityID);
					}

				}

				// The handle is released only after its response has been read into locals.
				NetworkManager.Instance.Destroy (nwHandle);
			}

			// Rank is read back from the board data after SetMultiDistinationArrivalResult, so it
			// reflects the server rank when the request succeeded, or 0 when no data exists.
			int rank = 0;
			UserMultiDistinationData data = UserDataManager.Instance.Board.GetMultiDistinationCityData(cityID);
			if(data!=null)
			{
				rank = data.Ranking;
				data.PlayerArrived();
			}
			// A city that is not also a regular destination has its destination marker removed
			// now; otherwise the regular-destination block below removes it.
			if (!UserDataManager.Instance.Board.IsDistinationCity(cityID))
			{
				FieldMapController.Instance.RemoveDistination (cityID); //終わった個を消す

			}

			GameObject effectPrefab = ResourceManager.Instance.GetResource(
							ResourceCategory.ObjectInGame ,
						"EF_CityArriva"
					) as GameObject;

			if (successMultiGoal == true) 
			{
				// The effect is created only on a successful multi arrival.
				m_Hanahubuki = EffectManager.Instance.Create( effectPrefab , true );
				// Not awaited, so the multi jingle plays while the windows below are shown.
				StartCoroutine( PlayJingleMulti( cityID ) );

				//宝箱の演出               
				yield return StartCoroutine( OpenArrivalMultiEffectWindow(rank) );
				// The open coroutine only starts the dialog; this loop holds until its close
				// callback clears m_isNowDisp. With rank 0 or below no dialog opens and the loop
				// exits at once.
				while (m_isNowDisp)
					yield return null;

				HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();
				if (header != null)
				{
					// Waits for the header's multi-event notice to finish closing before the
					// reward window appears.
					yield return StartCoroutine (header.MultiEventNoticeCtrl.Close ()); //加算イベント演出終了待ち
				}

				if (data != null) 
				{
					// Rewards are written into the object returned by Copy, not into data itself.
					UserMultiDistinationData bonusData = data.Copy ();

					//報酬マージ
					for (int i = 0; i < bonusData.Bonus.Length; i++)
					{
						// Every bonus entry takes reward j from rewardList[j], so each tier shows
						// the same server rewards by index. rewardList must hold at least as many
						// entries as the longest reward array, or the indexing throws.
						for (int j = 0; j < bonusData.Bonus [i].reward.Length; j++) 
						{
							bonusData.Bonus [i].reward [j].reward_item_id = rewardList [j].Info.item_id;
							bonusData.Bonus [i].reward [j].reward_item_type = (int)rewardList [j].Info.category;
							bonusData.Bonus [i].reward [j].reward_item_num = rewardList [j].Info.count;
							bonusData.Bonus [i].reward [j].is_present = rewardList[j].IsPresent;
						}
					}

					//マルチ報酬ウィンドウ
					yield return StartCoroutine( OpenArrivalMultiBonusWindow(rank,bonusData.Bonus , multipleBonus) );
					while (m_isNowDisp)
						yield return null;
				}

				//直ぐに消すとBonusウィンドウを表示した後に、色変わりかNoImage作っていないColorになるので待った方が良い。
				GameObjectUtil.CallExecuteEventToTagGameObjects<IDeleteMultiDistinationEvent>(
					"GameManager", 
					null, 
					(IDeleteMultiDistinationEvent reciever, BaseEventData ev) =>
					{
						// Broadcast to receivers found by the GameManager tag so the finished
						// multi destination can be removed from the scene.
						reciever.OnDeleteMultiDistination();
					}
				);
			}
//ここまでマルチ

			if(UserDataManager.Instance.Board.IsDistinationCity(cityID))
			{
				// Ends the multi effect before the regular-goal sequence creates its own.
				EffectUtility.StopEffect( m_Hanahubuki , false );
			
				//NPCさんをバイバイさせる
				yield return StartCoroutine(TalkCharacterManager.Instance.MoveOutEx());

				// 帰還！ジングル再生
				StartCoroutine(PlayJingle());
				// 差し替え前の到着までの残りターン保留
				int oldNumTurnToDistination = UserDataManager.Instance.Board.NumTurnToDistination;

				// 目的地を次の場所に更新
				int newDistination = UserDataManager.Instance.Board.RenewDistination(cityID);
				// The id of the next destination is turned back into its station cell, so its
				// position can be packed like mapID above.
				GridPanel newDistinationPanel = FieldMapController.Instance.SearchStationGrid(newDistination);

				mapID = newDistinationPanel.Data.pos.x * 1000 + newDistinationPanel.Data.pos.y;
				UserDataManager.Instance.Board.PushNewDistinations(mapID);

				FieldMapController.Instance.RemoveDistination( this.GridData.eventParamId );

				// Listeners are told of the change only when RenewDistination returned a positive
				// id.
				if (newDistination > 0)
				{
					GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<IRenewDistinationEvent>(
						"GameManager", 
						"GameSceneController", 
						null,
						(IRenewDistinationEvent reciever, BaseEventData ev) =>
						{
							reciever.OnRenewDistination( cityID , newDistination );
						}
					);
				}

				// 売店の売り切れ状態解除
				UserDataManager.Instance.Board.ResetAllEventEnd();

				// 所持アイテムリセット
				BoardItemManager.Instance.GoalResetItem();

				// リセット開始
				FieldMapController.Instance.ResetAllGrid();

				// Gives one frame after the grid reset before the arrival effect is created.
				yield return null; 

				effectPrefab = ResourceManager.Instance.GetResource(
							ResourceCategory.ObjectInGame ,
						"EF_CityArriva"
					) as GameObject;

				m_Hanahubuki = EffectManager.Instance.Create( effectPrefab , true );

				{
					// 中継駅到着時のメッセージ送信
					NetworkRequestGoalArrival.Response resData = null;
					// Sends 1 on an actual arrival; OpenTargetCityInfoWindow sends 0 for the same
					// request when it only shows the info window.
					int state = 1;
					int handle  = NetworkManager.Instance.Request(new NetworkRequestGoalArrival(this.GridData.eventParamId , state));
					if (handle != 0)
					{
						while (NetworkManager.Instance.RequestIsDone(handle) == false)
						{
							yield return null;
						}
						NetworkRequestGoalArrival res = NetworkManager.Instance.GetRequestObj (handle) as NetworkRequestGoalArrival;		
						// On a failed or empty response, resData stays null; the windows below
						// still open, with null arrival data, and the rank-up window skips itself.
						if(res != null && res.response != null && res.response.result_code == NetworkDefine.HttpResultCode.OK)
						{
							if(res.response != null)
							{
								resData = res.response.Copy();
								unlockItemId = res.response.UnlockItemId;
							}
						}

						NetworkManager.Instance.Destroy (handle);
					}

					UserBoardRouteData routedata = this.GridData.GetUserRouteData();
					if(routedata != null)
					{
						int oldLevel = routedata.Level;
						// The route level goes up only when the response carries at least one
						// normal next-goal bonus; m_isLevelUp then compares the levels before and
						// after, and it stays false when no route data exists.
						if( resData != null && resData.NextGoalReward != null && resData.NextGoalReward.normal_bonus.Length > 0 )
						{
							routedata.AddLevel();
						}
						m_isLevelUp = (routedata.Level > oldLevel);
					}

					// 着いたよウィンドウ
					yield return StartCoroutine( OpenArrivalEffectWindow() );
					while (m_isNowDisp)
						yield return null;

					// 着いた駅からボーナスウィンドウ
					yield return StartCoroutine( OpenArrivalBonusWindow(resData , oldNumTurnToDistination ,  m_isLevelUp ) );
					while (m_isNowDisp)
						yield return null;

					// ごほうびウィンドウ
					yield return StartCoroutine( OpenRankupWindow( resData , oldNumTurnToDistination) );
					while (m_isNowDisp)
						yield return null;
					if (MissionManager.Instance != null)
					{
						MissionManager.Instance.AddCount_Arrive( cityID );
					}
				}

				// Holds here while the earlier multi request handle still reports not done.
				if( nwHandle != 0 )
				{
					// 駅ストックをAPI問合せの結果を待ってから
					while (NetworkManager.Instance.RequestIsDone(nwHandle) == false)
					{
						yield return null;
					}
				}
			}

			m_isGoal = true;

			//終了したマルチ目的地を検索して削除させる

			// 新しい目的地情報現在地点から再設定
			List<int> renewDestList = new List<int>();

			// After any multi arrival, every active multi destination is queued for removal, and
			// those that are still regular destinations are set again as new destinations.
			int[] multiDest = UserDataManager.Instance.Board.GetActiveMultiDistinationCityID();
			int max = multiDest.Length;

			if (multiDest.Length > 0) 
			{	
				for (int i = 0; i < max; i++) 
				{
				
					if (UserDataManager.Instance.Board.IsDistinationCity (multiDest [i])) 
					{
						renewDestList.Add (multiDest [i]);
					}
				
				}
			
				GameSugorokuPartController.Instance.SetMultiDestRemoveRequest (multiDest);

				// SetNewDistination is called only when at least one active multi city is still a
				// regular destination.
				if (renewDestList.Count > 0) 
				{
					GameSugorokuPartController.Instance.SetNewDistination (renewDestList.ToArray ());
				}
			}

		}
		else if(UserDataManager.Instance.Board.IsDistinationCity(cityID))
		{
			// 到着時のボーナスウィンドウの間暗くしておく
			GameMenuController.Instance.OpenBackground( false );
		
			// Recorded before any network call, so the profile holds the arrival even when the
			// goal request fails.
			UserDataManager.Instance.Profile.m_ArrivedNormalGoalId = this.GridData.eventParamId;
			// Started before the destination renewal and grid reset, so the jingle covers the
			// rebuild; it is not awaited here.
			StartCoroutine( PlayJingle() );
			// 帰還！ジングル再生
			// 中継駅ならば、新しい目的地を生成する

			// 差し替え前の到着までの残りターン保留
			int oldNumTurnToDistination = UserDataManager.Instance.Board.NumTurnToDistination;

			// 目的地を次の場所に更新
			int newDistination = UserDataManager.Instance.Board.RenewDistination(cityID);
			GridPanel newDistinationPanel = FieldMapController.Instance.SearchStationGrid(newDistination);

			// Same packing as the multi branch: x times 1000 plus y for the new destination's
			// cell.
			int mapID = newDistinationPanel.Data.pos.x * 1000 + newDistinationPanel.Data.pos.y;
			UserDataManager.Instance.Board.PushNewDistinations(mapID);

			FieldMapController.Instance.RemoveDistination( this.GridData.eventParamId );

			if (newDistination > 0)
			{
				GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<IRenewDistinationEvent>(
					"GameManager", 
					"GameSceneController" , 
					null,
					(IRenewDistinationEvent reciever, BaseEventData ev) =>
					{
						reciever.OnRenewDistination( cityID ,  newDistination);
					}
				);
			}

			// 売店の売り切れ状態解除
			UserDataManager.Instance.Board.ResetAllEventEnd();

			// 所持アイテムリセット
			BoardItemManager.Instance.GoalResetItem();

			// リセット開始
			FieldMapController.Instance.ResetAllGrid();

			yield return null; 

			GameObject effectPrefab = ResourceManager.Instance.GetResource(
						ResourceCategory.ObjectInGame ,
					"EF_CityArriva"
				) as GameObject;

			m_Hanahubuki = EffectManager.Instance.Create( effectPrefab , true );

			{
				// 目的地ストックをAPI問合せの結果を待ってから

				NetworkRequestGoalArrival.Response resData = null;
				int state = 1;
				// Same arrival report as in the multi branch, with state 1 marking a real arrival.
				int handle  = NetworkManager.Instance.Request(new NetworkRequestGoalArrival(this.GridData.eventParamId , state));
				if (handle != 0)
				{
					while (NetworkManager.Instance.RequestIsDone(handle) == false)
					{
						yield return null;
					}
					NetworkRequestGoalArrival res = NetworkManager.Instance.GetRequestObj (handle) as NetworkRequestGoalArrival;
					if(res != null && res.response != null && res.response.result_code == NetworkDefine.HttpResultCode.OK)
					{
						if(res.response != null)
						{
							resData = res.response.Copy();
							unlockItemId = res.response.UnlockItemId;
						}
					}

					NetworkManager.Instance.Destroy (handle);
				}

				UserBoardRouteData routedata = this.GridData.GetUserRouteData();
				if(routedata != null)
				{
					int oldLevel = routedata.Level;
					// Level-up rule is identical to the multi branch; the result gates both the
					// rank-up window and the final unlock-item window.
					if( resData != null && resData.NextGoalReward != null && resData.NextGoalReward.normal_bonus.Length > 0 )
					{
						routedata.AddLevel();
					}
					m_isLevelUp = (routedata.Level > oldLevel);
				}

				// 着いたよウィンドウ
				yield return StartCoroutine( OpenArrivalEffectWindow() );
				while (m_isNowDisp)
					yield return null;

				// 着いた駅からボーナスウィンドウ
				yield return StartCoroutine( OpenArrivalBonusWindow(resData , oldNumTurnToDistination , m_isLevelUp ) );
				while (m_isNowDisp)
					yield return null;

				// ごほうびウィンドウ
				yield return StartCoroutine( OpenRankupWindow( resData , resData != null ? resData.EarlyBonusTurn : 0 ) );
				while (m_isNowDisp)
					yield return null;

			}
			if (MissionManager.Instance != null)
			{
				MissionManager.Instance.AddCount_Arrive( cityID );
			}
			m_isGoal = true;
		}

		// 訪れた駅
		if (MissionManager.Instance != null)
		{
			// Counted for every station stop, whether or not the city was a destination.
			MissionManager.Instance.AddCount_Stop( cityID );
		}
	}

	// 解放する施設アイテムがあれば表示する
	yield return StartCoroutine(OpenUnlockCityItemWindow(unlockItemId));
	while( m_isNowDisp ){ yield return null; }

	// お客さんを帰らせる
	EffectUtility.StopEffect( m_Hanahubuki , false );
	// The arrival effect is stopped before the NPC leave animation, which is awaited.
	yield return StartCoroutine(TalkCharacterManager.Instance.MoveOutEx());
	// チュートリアル
	if (TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.EndArrived))
	{
		// Gives the tutorial one frame to start when it triggers at this point.
		yield return null;
	}
	// ジングル待ち
	while(m_isNowPlayJingle){ yield return null; }

	// 処理終了
	GameMenuController.Instance.CloseBackground();
	// Background is closed only after all windows, the tutorial check and the jingle have
	// finished.
	yield break;
}

//---------------------------------------------------
/// <summary>
/// ジングル再生中
/// </summary>
//---------------------------------------------------
IEnumerator PlayJingle()
{
	// Raised first so Execute's final wait cannot pass before the music is restored.
	m_isNowPlayJingle = true;

	// BGM停止、ジングル再生。待つ間にFieldMapのリビルド待ってる
	App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmFadeOut( 0.2f , false );

	//ジングル再生
	App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.JinglePlay("JNG_01");
	//4秒待つ(ここは基本、ファンファーレが鳴ってしまってる時間かも。。）
	yield return new WaitForSeconds( 4.0f);

	//BGMフェードイン.0.5秒
	App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.FadeIn( SoundControl.SoundManager.Category.BGM , 0.5f , 0.0f );

	m_isNowPlayJingle = false;
	
}
IEnumerator PlayJingleMulti(int cityID)
{
	m_isNowPlayJingle = true;

	// BGM停止、ジングル再生。待つ間にFieldMapのリビルド待ってる
	App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmFadeOut( 0.2f , false );

	App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.JinglePlay("JNG_03");
	// When the city is also a regular destination, this returns without restoring BGM, leaving the
	// regular-goal PlayJingle to play its own jingle and fade the BGM back in.
	if(UserDataManager.Instance.Board.IsDistinationCity(cityID))
	{
		m_isNowPlayJingle = false;
		yield break;
	}
	yield return new WaitForSeconds( 4.0f);
	App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.FadeIn( SoundControl.SoundManager.Category.BGM , 0.5f , 0.0f );
	m_isNowPlayJingle = false;
	
}

//--------------------------------------
/// <summary>
/// 罠の実行イベント
/// </summary>
//--------------------------------------
public override IEnumerator ExecuteTrap()
{
	// Station cells have no trap behaviour; this only yields one frame.
	yield return null;
}

//--------------------------------------
/// <summary>
/// タッチイベントの実行イベント
/// </summary>
//--------------------------------------
public override IEnumerator ExecuteTouch(bool isNowStop, float tapInterval)
{
	// While a tutorial is active, taps are ignored unless the tutorial expects a city-cell tap.
	if (TutorialManager.Instance.IsNowEnableTutorial() &&
		!TutorialManager.CheckTapTutorial(TutorialDefs.TapTiming.TapCityGrid))
	{
		yield break;
	}


	// Tap interval picks the action: for example, 0.2 opens the shop, while 0.5 opens the
	// destination info window.
	bool openShop = (tapInterval < 0.3f);

	// During a tutorial only the short-tap shop path is allowed.
	if (!openShop && TutorialManager.Instance.IsNowEnableTutorial())
	{
		yield break;
	}


	bool isMulti = UserDataManager.Instance.Board.IsMultiDistinationCity(this.GridData.eventParamId);

	//async->侵入を防ぐため、ここでバックグラウンド
	GameMenuController.Instance.OpenBackground( false );

	App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay( "SE_tap_grid" , false );

	if (openShop)
	{
		if (TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapCityGrid))
		{
			yield return null;
		}
		//現在地点で止まったよ
		yield return StartCoroutine( OpenCityShopWindow( isNowStop ) );
	}
	else
	{
		// 目的地ならば到着時刻が見れるポップアップウィンドウ
		if (isMulti && UserDataManager.Instance.Board.IsNowPlayableMultiDistination())
		{
			// The multi info window opens only when the city has data with a bonus list; otherwise
			// nothing opens and the wait loop below exits at once.
			UserMultiDistinationData data = UserDataManager.Instance.Board.GetMultiDistinationCityData(this.GridData.eventParamId);
			if (data != null && data.Bonus != null)
			{
				yield return StartCoroutine(OpenTargetMultiCityInfoWindow(data.Bonus));
			}
		}
		else
		{
			yield return StartCoroutine( OpenTargetCityInfoWindow() );
		}
		
	}
	// Each window path returns as soon as its dialog opens; this holds until CloseWindow clears
	// the flag, then closes the background. A failed shop request has already cleared the flag, so
	// the wait ends at once.
	while( m_isNowDisp )
	{
		yield return null;
	}

	GameMenuController.Instance.CloseBackground();

}

//--------------------------------------
/// <summary>
/// NPCが踏んだイベントの実行
/// </summary>
//--------------------------------------
public override IEnumerator ExecuteNPC( CharacterPieceBase characterPiece )
{
	int cityID = this.GridData.eventParamId;

	// Only friend pieces trigger anything, and only on a multi-destination city; the handler
	// receives the piece and this cell's position.
	if (characterPiece.CharacterType == CharacterPieceBase.Type.Friend) 
	{
		if (UserDataManager.Instance.Board.IsMultiDistinationCity (cityID)) 
		{
			// マルチ目的地を取得
			GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<IFriendArrivedMultiDistination> (
					"GameManager",
					"GameSceneController", 
					null,
					(IFriendArrivedMultiDistination reciever, BaseEventData ev) => 
					{
						reciever.OnFriendArrivedMultiDist (characterPiece, GridData.pos);
					}
			);		
		}
	}

	yield return null;
}

//==========================================================================
// private

//----------------------------------------------------------
/// <summary>
/// ウィンドウ終了通知
/// </summary>
//----------------------------------------------------------
void CloseWindow( object arg )
{
	// Shared close callback for every window opened with it; clearing the flag releases whichever
	// wait loop is polling.
	m_isNowDisp = false;
}

//----------------------------------------------------------
/// <summary>
/// 駅到着ポップアップ表示
/// </summary>
//----------------------------------------------------------
IEnumerator OpenArrivalEffectWindow( bool isMulti = false )
{
	ArrivalEffectWindow.OpenParameter customParam = new ArrivalEffectWindow.OpenParameter();
	customParam.CityId = this.GridData.eventParamId;
	customParam.IsMulti = isMulti;

	// Title and message are empty; the window reads its data from the custom parameter.
	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );
	// Set before OpenDialog so the caller's wait loop cannot pass before the close callback runs.
	m_isNowDisp = true;
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.CityArrivalEffect ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false 
	);
	yield break;
}

//----------------------------------------------------------
/// <summary>
/// 駅到着 ボーナス獲得ウィンドウ表示
/// </summary>
//----------------------------------------------------------
IEnumerator OpenArrivalBonusWindow(NetworkRequestGoalArrival.Response response , int oldNumTurn , bool isLevelUp )
{
	CityArrivalBonusWindow.OpenParameter customParam = new CityArrivalBonusWindow.OpenParameter();
	customParam.CityId = this.GridData.eventParamId;
	customParam.NumTurn = oldNumTurn;
	customParam.IsLevelUp = isLevelUp;
	customParam.GoalArrivalData = response;

	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );
	m_isNowDisp = true;
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.CityArrivalBonus ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false//init
	);
	yield break;
}

IEnumerator OpenArrivalMultiBonusWindow(int ranking , NWMultiGoalTodaySchedule.BonusList[] bonus , int multipleBonus)
{
	CityArrivalMultiBonusWindow.OpenParameter customParam = new CityArrivalMultiBonusWindow.OpenParameter();
	customParam.CityId = this.GridData.eventParamId;
	customParam.RankingNo = ranking;
	customParam.Bonus = bonus;
	customParam.MultipleBonus = multipleBonus;

	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );
	m_isNowDisp = true;
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.MultiDestReward ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false//init
	);
	yield break;
}

//----------------------------------------------------------
/// <summary>
/// マルチゴール 演出ウィンドウ表示
/// </summary>
//----------------------------------------------------------
IEnumerator OpenArrivalMultiEffectWindow(int ranking)
{
	// A rank of 0 or below opens nothing and leaves m_isNowDisp untouched.
	if (ranking <= 0) {
		yield break;
	}

	ArrivalEffectMultiWindow.OpenParameter customParam = new ArrivalEffectMultiWindow.OpenParameter();
	customParam.CityId = this.GridData.eventParamId;
	customParam.RankingNo = ranking;

	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );
	m_isNowDisp = true;
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.CityArrivalMultiEffect ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false//init
	);
	yield break;
}

//----------------------------------------------------------
/// <summary>
/// ランクアップウィンドウを表示する
/// </summary>
//----------------------------------------------------------
IEnumerator OpenRankupWindow(NetworkRequestGoalArrival.Response response , int numTurn)
{
	// Three gates: a level-up in this arrival, a response with next-goal data, and at least one
	// normal bonus, which matches the level-up condition in Execute.
	if( m_isLevelUp == false ){ yield break; }
	if( response == null || response.NextGoalReward == null ){ yield break; }

	if( response.NextGoalReward.normal_bonus.Length <= 0 ){ yield break; }

	CityRankupWindow.OpenParameter customParam = new CityRankupWindow.OpenParameter();
	customParam.CityId = this.GridData.eventParamId;
	customParam.NumTurn = numTurn;
	customParam.GoalArrivalResponse = response;

	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );
	m_isNowDisp = true;
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.CityRankUp ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false//init
	);

	yield break;
}

//----------------------------------------------------------
/// <summary>
/// 駅施設アイテム解放 ウィンドウを表示する
/// </summary>
//----------------------------------------------------------
IEnumerator OpenUnlockCityItemWindow(int unlockItemId)
{
	// The level-up gate is checked first, so a positive unlock id alone is not enough to show the
	// window.
	if( m_isLevelUp == false ){ yield break; }
	//=========================================
	MasterData.ShopItemData target = null;
	target = new MasterData.ShopItemData();
	target.Id = unlockItemId;
	//=========================================

	if( unlockItemId <= 0 ){ yield break; }

	if( target == null ){ yield break; }

	// The item record carrying only the id is passed straight through as the dialog's custom
	// parameter.
	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , target );
	m_isNowDisp = true;
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.CityUnlockItem ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false//init
	);
	yield break;
}

//----------------------------------------------------------
/// <summary>
/// ルート定休日ポップアップを表示する
/// </summary>
//----------------------------------------------------------
void OpenClosedMessageWindow()
{
// ウィンドウ開いてる間はアウト
if( m_isNowDisp == true ){ return; }

// Set before opening so a second call while this popup is up returns early.
m_isNowDisp = true;

// 子ダイアログの設定
MenuDialogDecide.OpenParameter decideParam = new MenuDialogDecide.OpenParameter();
decideParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
		MasterDataManager.TextCategory.Global ,
			103//もどる
		);

// 親ダイアログの設定
string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
				MasterDataManager.TextCategory.Home ,
					501007//お店はおやすみです。
		);
DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , message , null , decideParam );

// ウィンドウを開く
MenuDialogManager.OnDialogClose onClosed = (object arg) =>
	{
		// Uses its own lambda instead of CloseWindow, with the same effect of clearing the flag.
		m_isNowDisp = false;
	};
App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
		MenuDialogId.SysDialogStart ,
		onClosed ,
		openParam ,
		false
);
}

//----------------------------------------------------------
/// <summary>
/// 駅にいる際のショップウィンドウを表示する
/// </summary>
//----------------------------------------------------------
IEnumerator OpenCityShopWindow( bool canBuy = true )
{
// A closed shop overrides the caller's canBuy; ExecuteTouch passes isNowStop here.
if( App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsShopClosedItem == true )
{
	canBuy = false;
}

// Raised before the lineup request so a caller polling m_isNowDisp keeps waiting across the
// network wait.
m_isNowDisp = true;
//ラインナップリクエスト投げる
int mapID = this.GridData.pos.x * 1000 + this.GridData.pos.y;
// Lineup is requested for this cell's packed id, x times 1000 plus y, in the current play world.
int handle = NetworkManager.Instance.Request(
	new NetworkRequestShopLineup(
		UserDataManager.Instance.Profile.m_PlayWorld , mapID ));

// With a zero handle no request is made, and the window opens with whatever lineup the field
// already holds, initially an empty array.
if (handle != 0) 
{
	while (NetworkManager.Instance.RequestIsDone (handle) == false) 
	{
		yield return null;
	}

	NetworkRequestShopLineup res = NetworkManager.Instance.GetRequestObj (handle) as NetworkRequestShopLineup;

	// On failure the window never opens, so m_isNowDisp, set true above, is cleared here because no
	// close callback will run.
	if (res != null && res.response.result_code == NetworkDefine.HttpResultCode.OK) 
	{
		// Kept in the field, so later opens with a zero handle reuse the last good lineup.
		m_ShopLineup = res.response.lineup_list;
		NetworkManager.Instance.Destroy (handle);
	} else {
		NetworkManager.Instance.Destroy (handle);
		m_isNowDisp = false;
		yield break;
	}
}
//--------------


if( TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.OpenCityWindow) )
{
	// Gives the shop tutorial one frame to start before the window opens.
	yield return null;
}

// 親ダイアログの設定

CityShopWindow.OpenParameter customParam = new CityShopWindow.OpenParameter();
customParam.CityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData( this.GridData.eventParamId );
customParam.CanBuy = canBuy;
customParam.LineupData = m_ShopLineup;

DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );

// ウィンドウを開く
App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
		MenuDialogId.CityShop ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false
);

yield break;
}

//----------------------------------------------------------
/// <summary>
/// 各都市情報ウィンドウを表示する
/// </summary>
//----------------------------------------------------------
IEnumerator OpenTargetCityInfoWindow()
{
	//駅の，現在地からの距離を問い合わせる
	NetworkRequestGoalArrival.Response resData = null;
	int state = 0;
	// State 0 asks for the city's goal data without marking an arrival.
	int handle  = NetworkManager.Instance.Request(new NetworkRequestGoalArrival(this.GridData.eventParamId , state));
	if (handle != 0)
	{
		while (NetworkManager.Instance.RequestIsDone(handle) == false)
		{
			yield return null;
		}
		NetworkRequestGoalArrival res = NetworkManager.Instance.GetRequestObj (handle) as NetworkRequestGoalArrival;
		// Any failure leaves resData null; the info window still opens, with null arrival data.
		if(res != null && res.response != null && res.response.result_code == NetworkDefine.HttpResultCode.OK)
		{
			if(res.response != null)
			{
				resData = res.response.Copy();
			}
		}

		NetworkManager.Instance.Destroy (handle);
	}


	// 親ダイアログの設定
	TargetCityInfoWindow.OpenParameter customParam = new TargetCityInfoWindow.OpenParameter();
	customParam.CityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData( this.GridData.eventParamId );
	customParam.GoalArrivalData = resData;

	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );

	m_isNowDisp = true;
	// ウィンドウを開く
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.CityTargetInfo ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false
	);

	yield break;
}

//----------------------------------------------------------
/// <summary>
/// 各マルチ目的地情報ウィンドウを表示する
/// </summary>
//----------------------------------------------------------
IEnumerator OpenTargetMultiCityInfoWindow(NWMultiGoalTodaySchedule.BonusList[] bonus)
{
	// 親ダイアログの設定
	TargetMultiCityInfoWindow.OpenParameter customParam = new TargetMultiCityInfoWindow.OpenParameter();
	customParam.CityData = 	App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData (this.GridData.eventParamId);
	// Looks up the ranking by the master city's id; ExecuteTouch calls this only after finding
	// non-null multi data for this cell's event id.
	customParam.RankingNo = UserDataManager.Instance.Board.GetMultiDistinationCityData (customParam.CityData.Id).Ranking;
	customParam.Bonus = bonus; 

	DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty , string.Empty , null , customParam );

	m_isNowDisp = true;
	// ウィンドウを開く
	MenuDialogManager.Instance.OpenDialog(
		MenuDialogId.CityTargetMultiInfo ,
		new MenuDialogManager.OnDialogClose( this.CloseWindow ) ,
		openParam ,
		false
	);

	yield break;
}
}
