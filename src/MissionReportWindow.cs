/*
 * Shows the reward report after a mission is cleared and runs its whole sequence from one
 * coroutine. SetCustomParam resolves the mission from the passed id. Open then asks the mission
 * manager to receive the reward, fills the exp gauge and reward slots, and starts Flow. Flow waits
 * for Next (m_IsWaitNext), counts exp up frame by frame through UpdateGaugeParam, shows a rank-up
 * dialog when the level rose, plays any end story and waits for the mission manager before
 * enabling close. The close or back button sets m_IsWaitClose once m_IsExpFinish is true, and Flow
 * then closes the dialog, while the jingle coroutine shares m_IsFadingBgm with Close.
 */
using UnityEngine;
using System.Collections;




using System.Collections.Generic;



using SoundControl;



public class MissionReportWindow : MenuDialogBaseEx
{
	/// <summary>
	/// Argument expected by SetCustomParam; any other argument type leaves the mission unresolved.
	/// </summary>
	public class OpenParameter
	{
		public int UserMissionId;
	}

	/// <summary>
	/// One reward slot in the serialized list; SetupDisplay fills slots in order and hides the
	/// unused tail through Root.
	/// </summary>
	[System.Serializable]
	public class GetItem
	{
		public GameObject	Root;			// ルート
		public MultiImageSelector	Icon;
		public UnityEngine.UI.Text	Name;
		public UnityEngine.UI.Text	Count;
	}


	[SerializeField] GameObject m_RewardExpRoot;
	[SerializeField] GameObject m_RewardHavePresentRoot;
	
	// Exp
	[SerializeField] UnityEngine.UI.Image	m_Gauge;
	[SerializeField] UnityEngine.UI.Text	m_ExpNext;
	[SerializeField] UnityEngine.UI.Text    m_GetExp;

	// アイテム一覧
	[SerializeField] GetItem [] m_ItemList;

	// レベルアップポップアップ
	[SerializeField] GameObject m_LevelUpEffectRoot;
	[SerializeField] GameObject m_LevelUpEffectPrefab;

	// キャラクター関係
	[SerializeField] GameObject						m_ThanksCharaRoot;
	[SerializeField] Animator						m_ThanksAnimator;
	[SerializeField] GameObject						m_ThanksObject;


	/// <summary>
	/// Resolved in SetCustomParam and read by Open, SetupDisplay and Flow, so it has to be set
	/// before Open runs.
	/// </summary>
	private UserMissionData.UserMissionInfo m_UserMissionInfo;


	/// <summary>
	/// Set by the Next button or the first back press; releases Flow's first wait.
	/// </summary>
	private bool m_IsWaitNext	= false;
	/// <summary>
	/// Set by OnCloseButton once the count-up is done; releases Flow's last wait before the dialog
	/// closes.
	/// </summary>
	private bool m_IsWaitClose	= false;
	/// <summary>
	/// True once the exp count-up finished or was not needed; OnCloseButton ignores close requests
	/// until then.
	/// </summary>
	private bool m_IsExpFinish	= false;

	/// <summary>
	/// Child button named "CloseButton", found lazily by the back-button handler so it can respect
	/// that button's interactable state.
	/// </summary>
	UnityEngine.UI.Button m_CloseButtonCache = null;

	[SerializeField] UnityEngine.UI.Button m_NextButton;

    /// <summary>
    /// True while the report jingle has the BGM faded out, so Close can fade it back in if the
    /// window closes first.
    /// </summary>
    private bool m_IsFadingBgm = false;

	// ========================================================================

	#region MenuDIalogBaseEx Methods
	//----------------------------------------------------------
	// Dialogのパラメータの取得
	//----------------------------------------------------------
	protected override void SetCustomParam(object arg)
	{
	base.SetCustomParam (arg);

		// ダイアログに渡すパラメータ(MissionReportWindow.OpenParameter)を判定してキャスト
		OpenParameter param = arg as OpenParameter;
		// A wrong argument type returns without logging and leaves m_UserMissionInfo unchanged.
		if( param == null )
		{
			return;
		}

		// セットアップ
		if(	App.SingletonMonoBehaviour<UserDataManager>.Instance != null &&
            App.SingletonMonoBehaviour<MasterDataManager>.Instance != null )
		{
			var userMission = App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission;
			if(userMission != null)
			{
    			// Success returns early; a missing manager, mission data or mission id falls
    			// through to the error log.
    			m_UserMissionInfo = userMission.MissionGet(param.UserMissionId);
    			if(m_UserMissionInfo != null)
    			{
    				return;
    			}
			}
		}

		DebugCommon.Log("MissionReportWindow.SetCustomParam Error!!");
	}

	public override void Open(object arg)
	{
		base.Open( arg );

        // Next button and thanks object stay hidden until Flow has played the intro.
        SetActiveThanksParts(false);

        // Flow runs synchronously only up to its first 0.4 s timer yield, so SetupDisplay below
        // finishes before Flow reads m_RewardExpRoot.activeSelf.
        StartCoroutine(Flow());

		//Coop-Mission
		// クリアしたのでコープミッションのとき攻略上のキャラ戻す
		if(m_UserMissionInfo.MasterData.SubCategory == MissionDefs.SubCategory.Common)
		{
            // For common sub-category missions, a character mission asks the mission manager to
            // request that character's common mission and records the mission id in the profile.
            // An event mission is instead marked for deletion by its user mission id.
            if (m_UserMissionInfo.MasterData.Category == MissionDefs.Category.Character)
            {
                MissionManager mission_manager = App.SingletonMonoBehaviour<MissionManager>.Instance;
                mission_manager.RequestCommonCharacterMission(m_UserMissionInfo.MasterData.CaractorId);

                UserProfileData user_profile_data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
                user_profile_data.SetCommonCharacterMissionId(m_UserMissionInfo.MasterData.Id, m_UserMissionInfo.MasterData.CaractorId);
            }
            else if (m_UserMissionInfo.MasterData.Category == MissionDefs.Category.Event)
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.SetDeleteEventCommonMission(m_UserMissionInfo.Id);
            }
		}

		MissionManager missionManager = App.SingletonMonoBehaviour<MissionManager>.Instance;
		// SetupDisplay runs after this request and reads the profile's exp values and temporary
		// reward list.
		missionManager.RewardReceive( this.m_UserMissionInfo.Id );

		// セットアップ
		SetupDisplay();

		// チュートリアル表示する対象がいれば表示する
		TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.OpenRewardWindow);
	}

	public override object Close()
	{
        base.Close();
        // Restores BGM only when the report jingle coroutine has not yet faded it back in.
        if (m_IsFadingBgm)
        {
            App.SingletonMonoBehaviour<SoundManager>.Instance.FadeIn(SoundManager.Category.BGM, 0.5f);
        }
        return null;
    }

	//----------------------------------------------------------
	// android用BackButton時処理処理
	//----------------------------------------------------------
	public override void OnAndroidBackButton( )
	{
		base.OnAndroidBackButton();

		// The first back press acts as the Next button; only later presses try to close.
		if( !m_IsWaitNext )
		{
			m_IsWaitNext = true;
			return;
		}

		if( m_CloseButtonCache == null )
		{
			// The search repeats until a match is cached; if several buttons are named
			// CloseButton, the last one found wins.
			var children = this.GetComponentsInChildren<UnityEngine.UI.Button>();
			if(children != null && 0 < children.Length)
			{
				for(int i = 0, n = children.Length; i < n; ++i)
				{
					switch(children[i].name)
					{
					case "CloseButton":
						m_CloseButtonCache = children[i];
						break;
					}
				}
			}
		}
		// Close goes through only when the cached button is interactable, and ChangeActiveButton
		// is what turns it on.
		if( m_CloseButtonCache != null && m_CloseButtonCache.interactable )
		{
			OnCloseButton();
		}
	}
	#endregion

	// ========================================================================

	#region Private Methods
	//-----------------------------------------------------------
	//-----------------------------------------------------------
	private void SetupDisplay()
	{
		if( m_ThanksCharaRoot != null )
		{
			// The thanks character is spawned at 80% width and height with the Joy animation.
			// Daily missions use a fixed character id, and every other category uses the mission's
			// CaractorId.
			Vector3 scale = Vector3.one;
			scale.x *= 0.8f;
			scale.y *= 0.8f;
			string animName = "Joy";
			if(m_UserMissionInfo.MasterData.Category == MissionDefs.Category.Daily)
			{
				// ピックアップ
				StartCoroutine(
					CharacterUtility.CreateInstance(
					300002, m_ThanksCharaRoot,
					scale, animName));
			}
			else if(m_UserMissionInfo.MasterData.Category == MissionDefs.Category.Event)
			{
				StartCoroutine(
					CharacterUtility.CreateInstance(
					m_UserMissionInfo.MasterData.CaractorId, m_ThanksCharaRoot,
					scale, animName));
			}
			else
			{
				StartCoroutine(
					CharacterUtility.CreateInstance(
					m_UserMissionInfo.MasterData.CaractorId, m_ThanksCharaRoot,
					scale, animName));
			}
            // The report jingle starts only when the thanks character root is set.
            StartCoroutine(PlayJingleMissionReport());
        }
		UserProfileData userData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
		if(userData != null)
		{
			// Exp
			MasterData.MasterPlayerLevelData nowLevelData	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userData.m_UserLevel);
			MasterData.MasterPlayerLevelData nextLevelData	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userData.m_UserLevel+1);
			if(m_GetExp != null)
			{
				// Gained exp is the profile's current exp minus the value saved before the reward
				// call.
				m_GetExp.text = (userData.m_NowExp - userData.m_ExpBeforeRewardAPI).ToString();
			}
			if(m_ExpNext != null)
			{
				// Remaining exp to the next level, measured from the before-reward exp and filled
				// into the text master template.
				m_ExpNext.text = string.Format (
				App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 1000013, true )
				, nextLevelData.Exp - userData.m_ExpBeforeRewardAPI );
			}
			// The gauge starts at the before-reward position inside the current level band; with
			// level exp 100, next level 200 and before-reward exp 150 the fill is 50/100 = 0.5,
			// clamped to 0..1.
			if(m_Gauge != null)
			{
				// ゲージ設定
				float temp				= userData.m_ExpBeforeRewardAPI - nowLevelData.Exp;
				float temp2				= nextLevelData.Exp - nowLevelData.Exp;
				m_Gauge.fillAmount		= Mathf.Clamp(temp / temp2, 0, 1);
			}
		}


		// 報酬一覧


		if( m_ItemList != null && m_ItemList.Length == MissionDefs.RewardOpenListNum )
		{
			// 一覧表示
			int pos = 0;
			// Slots are filled only when the serialized slot count equals RewardOpenListNum;
			// otherwise the slots, exp root and present root are left as they are. pos advances
			// only for rewards whose text resolves, so rewards A, failed, B fill slots 0 and 1
			// with no gap.
			for( int i=0; i<MissionDefs.RewardOpenListNum; i++ )
			{
                var data = userData.m_TemporaryRewardsList;
                // Stops at the end of the temporary reward list, which may be shorter than the
                // slot count.
                if(i >= data.Count)
				{
					Debug.Log("Reward Empty");
					break;
				}
                var rewardData = data[i];
                if (MissionItemUtility.GetRewardTextFromAPI(rewardData, ref m_ItemList[pos].Name, ref m_ItemList[pos].Count) == true)
                {
                    //	表示水色が違うので分ける
                    MultiImageSelector.DataType type = MultiImageSelector.DataType.DecoAndItem;
                    // Chara-corde rewards use the avatar-parts image set; every other category
                    // uses the deco-and-item set.
                    if (rewardData.category == GameDefs.RewardItemType.CharaCorde)
                    {
                        type = MultiImageSelector.DataType.AvatarParts;
                    }

                    string imageName = MenuUtility.GetRewardItemImageName((int)rewardData.category, rewardData.item_id);
                    m_ItemList[pos].Icon.Apply(type, imageName);

                    pos++;

                    // モデル情報リストの更新
                    if (rewardData.category == GameDefs.RewardItemType.DecoParts && App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
                    {
                        // Deco part rewards are also pushed to the game menu controller's deco
                        // part list display when that controller and the master entry exist.
                        MasterData.MasterDecopartsData masterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(rewardData.item_id);
                        if (masterData != null)
                        {
                            App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay(masterData, 1, false, false);
                        }
                    }
                }
			}
			// ゴミは削る
			for( ; pos<MissionDefs.RewardOpenListNum; pos++ )
			{
				// Slots from pos onward are hidden, so two resolved rewards hide every slot from
				// index 2 up.
				m_ItemList[pos].Root.SetActive(false);
			}
			// Flow reads this root's active state to decide whether to run the exp count-up, so a
			// mission with no RewardExp skips it.
			if(m_RewardExpRoot != null && m_UserMissionInfo != null)
			{
				// 経験値があるときのみ表示する
				m_RewardExpRoot.SetActive(( 0 < m_UserMissionInfo.MasterData.RewardExp ));
			}
			if(m_RewardHavePresentRoot != null)
			{
				// Present notice follows the profile's flag for the temporary rewards.
				m_RewardHavePresentRoot.SetActive( userData.m_TemporaryRewardsHavePresent );
			}
		}
	}

    /// <summary>
    /// Toggles the thanks object and Next button together; Open hides them and Flow shows them
    /// after its intro.
    /// </summary>
    private void SetActiveThanksParts(bool isActive)
    {
        if (m_ThanksObject != null)
        {
            m_ThanksObject.SetActive(isActive);
        }
        if (m_NextButton != null)
        {
            m_NextButton.gameObject.SetActive(isActive);
        }
    }

	// ウィンドウの開閉
	IEnumerator Flow()
    {
        var timer = 0.4f;

        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        // The intro plays on m_ThanksAnimator, but it is gated on m_DialogAnimator being set.
        if (m_DialogAnimator != null)
        {
            yield return StartCoroutine(MenuUtility.PlayAnimation(m_ThanksAnimator, Animator.StringToHash("EF_achievement_loop")));
        }

        // The Next button appears only now, but a back press can set m_IsWaitNext earlier.
        SetActiveThanksParts(true);

        while (m_IsWaitNext == false)
        {
            yield return null;
        }

        // When this tap stopped a report-window tutorial, one extra frame passes before
        // continuing.
        if (TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapReportWindow))
        {
            yield return null;
        }

        if (m_DialogAnimator != null)
        {
            yield return StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, Animator.StringToHash("Window_Mission_Change_new")));
        }

		UserProfileData userData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
        // The count-up runs only when SetupDisplay left the exp root active.
        if (userData != null && m_RewardExpRoot.activeSelf)
        {
            int nowLevel = userData.m_UserLevelBeforeAdd;
            int startLevel = userData.m_UserLevelBeforeAdd;
            int resultLevel = startLevel;
            float nowExp = userData.m_ExpBeforeRewardAPI;
            // Counts from the before-reward level and exp up to that exp plus the mission's
            // RewardExp.
            float targetExp = nowExp + m_UserMissionInfo.MasterData.RewardExp;
            Debug.Log("Exp calc... startLevel: " + startLevel.ToString() + " nowExp: " + nowExp.ToString() + " targetExp" + targetExp.ToString());

            // Looping count-up sound, stopped after the loop.
            var player = App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay("SE_exp_up", true);
            do
            {
                // Feeding the returned level back in each frame keeps UpdateGaugeParam from
                // reporting the same level-up again.
                nowLevel = UpdateGaugeParam(nowLevel, (int)nowExp);
                resultLevel = nowLevel;
                yield return null;

                // Each frame closes four times the remaining gap per second, with at least 0.5 per
                // frame. A gap of 120 at 60 fps adds 8, while a gap of 0.3 still adds 0.5 and
                // overshoots, which the check below clamps to targetExp.
                float addExp = Mathf.Max((targetExp - nowExp) * 4.0f * Time.deltaTime, 0.5f);
                nowExp += addExp;
                // Finishing sets m_IsExpFinish, which later lets OnCloseButton request close.
                if (nowExp >= targetExp || Mathf.Abs(targetExp - nowExp) <= 0.05f || m_IsExpFinish == true)
                {
                    m_IsExpFinish = true;
                    nowExp = targetExp;
                }
            }
            while (m_IsExpFinish == false);
            if (player != null)
            {
                player.Stop();
            }

            // 演算によるレベル再取得
            resultLevel = UpdateGaugeParam(nowLevel, (int)targetExp);
            Debug.Log("Exp calc end... resultLevel: " + resultLevel.ToString());

            // レベルアップポップアップ
            if (resultLevel > startLevel)
            {
                // Pause before the rank-up dialog.
                timer = 1.2f;
                while (timer > 0f)
                {
                    timer -= Time.deltaTime;
                    yield return null;
                }
                bool isClose = false;
                RankUpWindow.OpenParameter param = new RankUpWindow.OpenParameter();
                param.IncreasedLevel = resultLevel;
                var startLevelData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(startLevel);
                var resultLevelData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(resultLevel);
                // A stamina increase is reported only when both level entries exist and the result
                // level grants more.
                if (startLevelData != null && resultLevelData != null && resultLevelData.Stamina > startLevelData.Stamina)
                {
                    Debug.Log("MaxMove Increased! StartMaxMove: " + startLevelData.Stamina.ToString() + " ResultMaxMove: " + resultLevelData.Stamina.ToString());
                    param.IsMaxMoveIncreased = true;
                    param.IncreasedMaxMove = resultLevelData.Stamina;
                }
                DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter("", "", null, param, TextAnchor.UpperCenter);

                // ダイアログを閉じた際のコールバックの登録
                MenuDialogManager.OnDialogClose endCallback = (arg)=> { isClose = true; };

                App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
                MenuDialogId.RankUp,
                endCallback,
                openParam,
                true
                );
                StartCoroutine(PlayJingleLevelUp());
                // レベルアップの終了を待つ
                while (isClose == false)
                {
                    yield return null;
                }
                // The review invite goes out through IAppReviewInvite only when the board reports
                // Region.Non opened and the new level is a multiple of 5, such as 5, 10 or 15.
                if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaOpened(AreaDefs.Region.Non) == true)
                {
                    // AppReview起動
                    if (resultLevel % 5 == 0)
                    {
                        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<IAppReviewInvite>("GameManager", "GameSceneController", null, (reciever, y) =>
                        {
                            reciever.OnAppReviewInvite();
                        });
                    }
                }
                // 実績アンロック
                AchievementManager.CheckUnlockAchievement(resultLevel);
            }
        }
        else
        {
            // Without a count-up, exp counts as finished at once so the close button can work.
            m_IsExpFinish = true;
        }

        // クリア報酬演出後のストーリー
        {
            // The story plays only for a positive EndStoryId and is awaited in full.
            int storyId = m_UserMissionInfo.MasterData.EndStoryId;
            if (storyId > 0)
            {
                yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(storyId));
            }
        }

        // マスターデータ更新完了待ち
		while( App.SingletonMonoBehaviour<MissionManager>.Instance != null && App.SingletonMonoBehaviour<MissionManager>.Instance.IsMissionRegisting() )
		{
			yield return null;
		}

		// 0.1秒タイマー
		yield return new WaitForSeconds(0.1f);

		// Registration is awaited, then 0.1 s, then updating; both waits end at once when no
		// mission manager exists.
		while( App.SingletonMonoBehaviour<MissionManager>.Instance != null && App.SingletonMonoBehaviour<MissionManager>.Instance.IsMissionUpdating() )
		{
			yield return null;
		}
		// ボタンいじったりする

		ChangeActiveButton();

		// 次へが来るまでまつ
		while( m_IsWaitClose == false)
		{
			// The close button was enabled just above; OnCloseButton sets m_IsWaitClose.
			yield return null;
		}

        // A stopped OK-tap tutorial gets one extra frame before the dialog closes.
        if (TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapReportWindowOk))
        {
            yield return null;
        }

		// 閉じる 
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// Redraws the gauge and next-level text for the given exp and returns the level that exp
	/// reaches, starting from level. With level 6 at 200 and level 7 at 300, exp 250 from level 5
	/// gives level 6, fill 0.5 and 50 to next. Exp at or above level 99's Exp, or no next level
	/// entry, fills the gauge and blanks the text.
	/// </summary>
	private int UpdateGaugeParam(int level, int exp)
	{
		float fillAmount = 0;
		string nextText = string.Empty;
		// The level 99 entry acts as the cap.
		MasterData.MasterPlayerLevelData maxData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(99);
        bool isLevelUp = false;

		if(exp < maxData.Exp)
		{
			MasterData.MasterPlayerLevelData nowData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(level);
			MasterData.MasterPlayerLevelData nxtData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(level+1);

			// 次のレベルに上ったら経験値が足りているかチェック
			while(nxtData != null && exp >= nxtData.Exp)
			{
				level++;
				nowData = nxtData;
				nxtData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(level+1);
                isLevelUp = true;
            }

			if(nxtData == null)
			{
				fillAmount = 1f;
				nextText = string.Empty;
			}
			else
			{
				float temp				= nxtData.Exp - nowData.Exp;
				float temp2				= exp - nowData.Exp;
				// A zero-width level band gives an empty gauge instead of dividing by zero.
				fillAmount		= temp > 0 ? temp2 / temp : 0;
				nextText = string.Format (
				App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 1000013, true )
			    , nxtData.Exp - exp );
			}
		}
		else
		{
			fillAmount = 1f;
			nextText = string.Empty;
		}

        // Exp
        if (m_ExpNext != null)
        {
            m_ExpNext.text = nextText;
        }
		// ゲージ設定
		if(m_Gauge != null)
		{
			m_Gauge.fillAmount		= Mathf.Clamp(fillAmount, 0, 1);
		}
        // レベルアップ演出
        if (isLevelUp == true)
        {
            // Each call that gained levels starts the effect and sends the profile's stored values
            // to the SDK manager, not the level computed here.
            StartCoroutine(DisplayLevelUpEffect());
            App.SingletonMonoBehaviour<SdkManagers>.Instance.SetUserInfo(SdkNeedSetUserInfoType.LevelUp,
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID,
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName,
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel.ToString(),
            "1",            // 勢力ID
            "Kitty",       // 勢力名
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem.ToString(),          // プレミアム
            "1",        // 所属ギルドID
            "",
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CreateRoleTime);
        }

		return level;
	}
	// エフェクト
	private IEnumerator DisplayLevelUpEffect()
	{
		App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay("SE_sys_decide_L", false);
		if(m_LevelUpEffectPrefab != null && m_LevelUpEffectRoot != null)
		{
			GameObject effect = UnityEngine.Object.Instantiate(m_LevelUpEffectPrefab);
			effect.transform.parent = m_LevelUpEffectRoot.transform;
			effect.transform.localPosition = new Vector3(0, 0, 0);
			effect.transform.localScale = Vector3.one;
			// Kept off for one frame and then switched on, so it activates a frame after being
			// parented.
			effect.SetActive(false);
			yield return null;
			effect.SetActive(true);
		}
	}

    /// <summary>
    /// Fades BGM out over 0.2 s, plays the report jingle, waits 3 s and fades BGM back in over 0.5
    /// s. m_IsFadingBgm covers the whole wait so Close can restore BGM.
    /// </summary>
    private IEnumerator PlayJingleMissionReport()
    {
        m_IsFadingBgm = true;
        App.SingletonMonoBehaviour<SoundManager>.Instance.BgmFadeOut(0.2f, false);
        var timer = 0.2f;

        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        App.SingletonMonoBehaviour<SoundManager>.Instance.JinglePlay("JNG_06");

        var timer2 = 3f;

        while (timer2 > 0f)
        {
            timer2 -= Time.deltaTime;
            yield return null;
        }
        App.SingletonMonoBehaviour<SoundManager>.Instance.FadeIn(SoundManager.Category.BGM, 0.5f);
        m_IsFadingBgm = false;
    }

    /// <summary>
    /// Plays the level-up jingle one second after the rank-up dialog is opened.
    /// </summary>
    private IEnumerator PlayJingleLevelUp()
    {
        var timer = 1f;

        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        App.SingletonMonoBehaviour<SoundManager>.Instance.JinglePlay("JNG_07");

    }

    /// <summary>
    /// Places the effect under the given object and, when it has a ParticleSystem, destroys it once
    /// the particles are no longer alive; without one the instance stays. A null target does
    /// nothing.
    /// </summary>
    public IEnumerator DisplayLevelUpEffect(GameObject target)
    {
        if (target == null)
        {
            yield break;
        }
        GameObject effect = UnityEngine.Object.Instantiate(m_LevelUpEffectPrefab);
        effect.transform.parent = target.transform;
        effect.transform.localPosition = new Vector3(0, 0, 0);
        effect.transform.localScale = Vector3.one;
        var particle = effect.GetComponent<ParticleSystem>();
        if (particle != null)
        {
            while (particle.IsAlive())
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(particle.gameObject);
        }
    }

	// ダイアログの表示パラメータを生成
	public class DummyCreateLevelUpParameter
	{
		public int StartLevel;
		public int FinishLevel;
	}

	#endregion

	// ========================================================================

    private void ChangeActiveButton()
    {
        // Enables every active child button named CloseButton and disables every one named Reward;
        // other buttons are untouched.
        UnityEngine.UI.Button[] buttons = this.GetComponentsInChildren<UnityEngine.UI.Button>();
        if (buttons != null && 0 < buttons.Length)
        {
            for (int i = 0, n = buttons.Length; i < n; ++i)
            {
                switch (buttons[i].name)
                {
                    case "CloseButton":
                        {
                            // ボタン有効化
                            buttons[i].interactable = true;
                        }
                        break;
                    case "Reward":
                        {
                            // ボタン無効化
                            buttons[i].interactable = false;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Releases Flow's wait after the intro.
    /// </summary>
    public void OnNextButton()
    {
        m_IsWaitNext = true;
    }

	/// <summary>
	/// Only switches the buttons early; it leaves the count-up and m_IsExpFinish as they are.
	/// </summary>
	public void OnSkipCountupButton()
	{
		ChangeActiveButton();
	}

	public void OnCloseButton()
	{
		// ゲームシーンの場合入力禁止チェックをおこなう
		if( App.SingletonMonoBehaviour<GameSceneController>.Instance != null )
		{
			if( App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch )
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}

		if(m_IsExpFinish == true)
		{
			m_IsWaitClose = true;
		}

		ChangeActiveButton();
	}
}
