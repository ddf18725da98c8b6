//----------------------------------
// GameSugorokuPartDistinationInfo.cs
// ゲームシーン　街情報表示　双六パート用
//----------------------------------

using UnityEngine;
using SoundControl;

/// <summary>
/// 街情報表示
/// </summary>
public class GameSugorokuPartDistinationInfo : MonoBehaviour, IGameSceneTask
{
	// 街情報テロップ用
    private int[] m_newDistination = null;
    /// <summary>
    /// Multi destinations to add during ExecuteUpdater; whether this is null also decides whether
    /// the target-change telop plays at its start.
    /// </summary>
    private int[] m_newMultiDistination = null;
    /// <summary>
    /// Multi destinations to remove; each one is removed with a camera move before any new
    /// destinations are shown.
    /// </summary>
    private int[] m_deleteMultiDistination = null;

	// アクション制御
	private float m_timer;

	// ウインドウ表示中
	bool m_isNowDisp = false;

	//----------------------------------
	// IGameSceneTask
	//----------------------------------
	public System.Collections.IEnumerator ExecuteUpdater()
	{
        // プレイヤーに注目
        GameCameraControllerUtil.GotoMyPlayer(0.0f);

        // テロップ
        if(m_newMultiDistination == null)
        {
            // This telop plays only when no multi destination is pending, since that case gets its
            // own telop later in the sequence.
            var telop = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTelopManager().CreateAndAnime(TelopId.TargetCityChange);
            while(telop.IsAnimationPlay())
            {
                yield return null;
            }
            // The telop object is destroyed here, once its animation ends, rather than being left
            // in the scene.
            GameObject.Destroy(telop.gameObject);
        }


        // ズームする
        GameCameraController.Instance.ZoomToTarget(12, 2f);
		// Fixed 1.5 seconds of frame time, counted down with deltaTime, before continuing, so the
		// zoom has time to play.
		m_timer = 1.5f;
		while (m_timer > 0)
		{
			m_timer -= Time.deltaTime;
			yield return null;
		}


        // 削除
        if(m_deleteMultiDistination != null)
        {
            for(int i=0; i< m_deleteMultiDistination.Length; ++i)
            {
                MasterData.MasterCityData city = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(m_deleteMultiDistination[i]);
                if (city != null)
                {
                    // 駅から探す
                    GridPanel panel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(city.Id);

                    // The camera move gets 0.8 seconds and the wait is then extended by 0.5, so
                    // each city holds for about 1.3 seconds before it changes.
                    m_timer = 0.8f;
                    GameCameraControllerUtil.GotoGrid(panel.Data.pos, m_timer);
                    m_timer += 0.5f;
                    while (m_timer > 0)
                    {
                        m_timer -= Time.deltaTime;
                        yield return null;
                    }

                    // 削除
                    App.SingletonMonoBehaviour<FieldMapController>.Instance.RemoveDistination(m_deleteMultiDistination[i]);
                    
                    // Removal does not finish in the same frame, so this polls each frame until
                    // the map no longer reports the city as a destination.
                    while (App.SingletonMonoBehaviour<FieldMapController>.Instance.IsDistination(m_deleteMultiDistination[i]))
                    {
                        yield return null;
                    }

                    // ヘッダーのメモ表示を閉める
                    HeaderController hc = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
                    if( hc != null)
                    {
                        // The header notice closes once per removed city, and the next city waits
                        // until that close coroutine finishes.
                        yield return StartCoroutine(hc.MultiEventNoticeCtrl.Close());
                    }


                    // Duration 0 snaps the camera back to the player before the next city is
                    // handled.
                    GameCameraControllerUtil.GotoMyPlayer(0.0f);
                }
            }

            // Runs once after the whole removal loop and only when the remove array is non-null,
            // even if it is empty; receivers are found on objects tagged "GameManager".
            GameObjectUtil.CallExecuteEventToTagGameObjects<IDeleteMultiDistinationEvent>(
                "GameManager", 
                null, 
                (reciever, y) => { reciever.OnDeleteMultiDistination(); } 
            );
        }

        // 新規
		App.SingletonMonoBehaviour<GameSceneController>.Instance.PushTask(OpenNewDestination(m_newDistination));



        // マルチ目的地開放
        if( m_newMultiDistination != null )
        {
            // The attention sound starts together with the multi destination telop, and the loop
            // below waits for the telop animation to end.
            var telop = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTelopManager().CreateAndAnime(TelopId.MultiTargetOccured);
            SoundManager.Instance.SePlay("SE_Attension");
            while (telop.IsAnimationPlay())
            {
                yield return null;
            }
            GameObject.Destroy(telop.gameObject);


            // This flag is raised once for the whole batch, before any city is shown.
            App.SingletonMonoBehaviour<GameSceneController>.Instance.IsMultiNoticeNeeded = true;

            for(int i=0; i<m_newMultiDistination.Length; ++i)
            {
                MasterData.MasterCityData city = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(m_newMultiDistination[i]);
                if (city != null)
                {
                    // 駅から探す
                    GridPanel panel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(city.Id);

                    // These logs read panel.Data, so SearchStationGrid must find a grid for every
                    // listed city.
                    Debug.Log("CityID" +city.Id);
                    Debug.Log("Panel "+ panel.Data.parameter + " pos" +panel.Data.pos.x +" "+panel.Data.pos.y);

                    // Same timing as the removal loop: a 0.8 second camera move plus a 0.5 second
                    // pause.
                    m_timer = 0.8f;
                    GameCameraControllerUtil.GotoGrid(panel.Data.pos, m_timer);
                    m_timer += 0.5f;
                    while (m_timer > 0)
                    {
                        m_timer -= Time.deltaTime;
                        yield return null;
                    }

                    // 同じIDの目的地がある場合すでにあるものを消しておく
                    if(App.SingletonMonoBehaviour<FieldMapController>.Instance.IsDistination(m_newMultiDistination[i]))
                    {
                        // If a destination with the same id already exists, it is removed and
                        // fully cleared first, so SetDistination below starts from no destination.
                        App.SingletonMonoBehaviour<FieldMapController>.Instance.RemoveDistination(m_newMultiDistination[i]);

                        while (App.SingletonMonoBehaviour<FieldMapController>.Instance.IsDistination(m_newMultiDistination[i]))
                        {
                            yield return null;
                        }
                    }

                    // 駅を目的地化
                    App.SingletonMonoBehaviour<FieldMapController>.Instance.SetDistination(m_newMultiDistination[i], true);

                    // The info window opens only after the map reports this destination as idle,
                    // so it does not overlap the placement animation.
                    while (!App.SingletonMonoBehaviour<FieldMapController>.Instance.IsIdleDistination(m_newMultiDistination[i]))
                    {
                        yield return null;
                    }


                    // The coroutine returns as soon as the dialog is opened; the m_isNowDisp loop
                    // below is what waits for the player to close it.
                    yield return StartCoroutine(OpenTargetMultiCityInfoWindow(city));
                    while (m_isNowDisp)
                    {
                        yield return null;
                    }

                    GameCameraControllerUtil.GotoMyPlayer(0.0f);
                }
            }

            // ヘッダーのメモ表示 開市にしていく
            HeaderController hc = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
            // The header notice opens once, after every new multi city has been shown.
            if (hc != null)
            {
                yield return StartCoroutine(hc.MultiEventNoticeCtrl.Open());
            }

            // Notifies "GameManager" tagged receivers once the whole multi batch is placed, only
            // in this non-null branch.
            GameObjectUtil.CallExecuteEventToTagGameObjects<ISetMultiDistinationEvent>(
                "GameManager",
                null,
                (reciever, y) => { reciever.OnSetMultiDistination(); }
            );


        }



        // もとにもどす
        App.SingletonMonoBehaviour<GameCameraController>.Instance.ResetZoomToSaved(2f);
		// Restores the zoom that was saved before, with the same 1.5 second wait as the zoom-in.
		m_timer = 1.5f;
		while (m_timer > 0)
		{
			m_timer -= Time.deltaTime;
			yield return null;
		}

        // 次へ
        m_newDistination = null;
        // The arrays are cleared so the next run starts empty; the pushed OpenNewDestination task
        // got its array reference when it was created, so clearing the field here does not affect
        // it.
        m_newMultiDistination = null;
        m_deleteMultiDistination = null;
        // Tells the sugoroku controller that the DistinationInfo state is finished.
        App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.NextState(GameSugorokuPartController.State.DistinationInfo);

		yield return null;
	}



    //----------------------------------
    public void SetNewDistination(int[] newDist)
    {
        // A null or empty field is replaced by newDist, which may itself be null; otherwise the
        // two arrays are joined. For example, [3,5] followed by [7] gives [3,5,7], and duplicates
        // are kept. A null newDist in the joining branch makes AddRange throw
        // ArgumentNullException.
        if (m_newDistination == null || m_newDistination.Length == 0)
        {
            m_newDistination = newDist;
        }
        else
        {
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            list.AddRange(m_newDistination);
            list.AddRange(newDist);
            m_newDistination = list.ToArray();
        }
    }

    //----------------------------------
    public void SetMultiNewDistination(int[] newDist)
    {
        // Replaces rather than merges, so only the last call before ExecuteUpdater takes effect.
        m_newMultiDistination = newDist;
    }

    //----------------------------------
    public void SetMultidDeleteDistination(int[] deleteDist)
    {
        // Replaces as well; a null value skips the whole removal step.
        m_deleteMultiDistination = deleteDist;
    }

	//----------------------------------
	// ダイアログ表示待ち
	// 確認ウインドウ
	//----------------------------------
	private System.Collections.IEnumerator OpenTargetCityInfoWindow(MasterData.MasterCityData cityData)
	{
		// Stays null when no request is made (handle 0), and the window then opens without goal
		// arrival data.
		NetworkRequestGoalArrival.Response resData = null;

		// ウインドウ表示中にする
		m_isNowDisp = true;

		// 目的地情報取得
		const int state = 0;    // 人口表示
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestGoalArrival(cityData.Id,state));
		// A handle of 0 is read as no request having been made, so the network wait is skipped.
		if(handle != 0)
		{
			while(!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			NetworkRequestGoalArrival req = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestGoalArrival;
			// Only result_code 0 counts as success. On any other result the display flag is
			// cleared and no dialog opens, so the caller's wait loop ends at once.
			if (req != null && req.response != null && req.response.result_code == 0) 
			{
				if (req.response != null)
				{
					// The response is copied before the request handle is destroyed below.
					resData = req.response.Copy();
				}
			}
			else
			{
				m_isNowDisp = false;
				yield break;
			}
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);

		}


		TargetCityInfoWindow.OpenParameter customParam = new TargetCityInfoWindow.OpenParameter();
		customParam.CityData = cityData;
		customParam.GoalArrivalData = resData;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam,TextAnchor.UpperCenter);
		// The dialog close callback clears m_isNowDisp, which is the flag the caller polls to know
		// the window has closed.
		MenuDialogManager.OnDialogClose endCallback = (arg) => 
		{
			// ウインドウ表示終了
			m_isNowDisp = false;
		};
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CityTargetInfo, endCallback, openParam, true);

		yield break;

	}


    //----------------------------------
    // ダイアログ表示待ち
    // 確認ウインドウ
    //----------------------------------
    private System.Collections.IEnumerator OpenTargetMultiCityInfoWindow(MasterData.MasterCityData cityData)
    {

        // ウインドウ表示中にする
        m_isNowDisp = true;

        TargetMultiCityInfoWindow.OpenParameter customParam = new TargetMultiCityInfoWindow.OpenParameter();
        customParam.CityData = cityData;
        // Ranking and bonus both come from the board's multi destination entry for this city id,
        // looked up twice.
        customParam.RankingNo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.GetMultiDistinationCityData(cityData.Id).Ranking;

        UserMultiDistinationData data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.GetMultiDistinationCityData(cityData.Id);
        customParam.Bonus = data.Bonus;

        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
            // ウインドウ表示終了
            m_isNowDisp = false;
        };
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CityTargetMultiInfo, endCallback, openParam,true);

        yield break;

    }



    //----------------------------------
    private System.Collections.IEnumerator OpenNewDestination(int[] newDistination, System.Action onActEndFunction = null)
    {
        // A null array skips straight to the end callback.
        if (newDistination != null)
        {
            for (int i = 0; i < newDistination.Length; ++i)
            {
                MasterData.MasterCityData city = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(newDistination[i]);
                if (city != null)
                {
                    // 駅から探す
                    GridPanel panel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(city.Id);

                    Debug.Log("CityID" +city.Id);
                    Debug.Log("Panel "+ panel.Data.parameter + " pos" +panel.Data.pos.x +" "+panel.Data.pos.y);

                    m_timer = 0.8f;
                    // Per city: a 0.8 second camera move, a 0.5 second pause, then placing the
                    // destination, waiting for it to be idle, and showing the window.
                    GameCameraControllerUtil.GotoGrid(panel.Data.pos, m_timer);
                    m_timer += 0.5f;
                    while (m_timer > 0)
                    {
                        m_timer -= Time.deltaTime;
                        yield return null;
                    }
                    // 駅を目的地化
                    App.SingletonMonoBehaviour<FieldMapController>.Instance.SetDistination(newDistination[i]);

                    while (!App.SingletonMonoBehaviour<FieldMapController>.Instance.IsIdleDistination(newDistination[i]))
                    {
                        yield return null;
                    }

                    // This opens the dialog, or ends early on network failure; the loop below
                    // waits until m_isNowDisp is cleared.
                    yield return StartCoroutine(OpenTargetCityInfoWindow(city));
                    while (m_isNowDisp)
                    {
                        yield return null;
                    }

                    GameCameraControllerUtil.GotoMyPlayer(0.0f);

                }
            }
        }


        // The callback runs after every city is processed, and also when the array was null.
        if (onActEndFunction != null)
        {
            onActEndFunction();
        }
    }

    public void OnActOpenDestinationInfo(int[] newDistination, System.Action onActEndFunction)
    {
        // Runs directly as a coroutine on this component instead of being pushed as a scene task,
        // so the caller learns that it ended only through onActEndFunction.
        StartCoroutine(OpenNewDestination(newDistination, onActEndFunction));
    }
}
