/*
 * Drives an animated banner that counts down to the board's close time and opens the schedule
 * dialog when its button is pressed. Open and OpenDirect both enable the animator, set the
 * reward-up popup from the board, copy CloseTime into m_LimitTime and, if that time is still
 * ahead, run OnUpdateTimer, which rewrites the countdown every 60 seconds. Open first plays
 * Prepare_Close and the open animation, while OpenDirect jumps straight to idle. Close plays the
 * close and Prepare_Open animations and then disables the animator. OnMultiNoticeButton fetches
 * today's schedule over the network and opens MultiDestNoticeWindow with it, keeping the detail
 * button disabled until the dialog closes or the request fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;


/// <summary>
/// マルチデスティネーションのカエルが表示されるバナーについてのクラス
/// </summary>
public class MultiEventNotice : MonoBehaviour
{
	/// <summary>
	/// 本体
	/// </summary>
	[SerializeField]
	private Animator m_Animator;

	/// <summary>
	/// 残り時間を表示するテキスト
	/// </summary>
	[SerializeField]
	private Text m_CityNameText;
	
	[SerializeField]
    private Button m_DetailButton;

	/// <summary>
	/// 終了時刻
	/// </summary>
	private DateTime	m_LimitTime;
	/// <summary>
	/// The same object that Open, Close and SetActive switch on and off, so m_Animator must be
	/// assigned before this is read.
	/// </summary>
	public GameObject Root
	{
		get {return m_Animator.gameObject;} 
	}

	[SerializeField]
	private GameObject m_RewardUp;

    private int m_CityId = -1;
    /// <summary>
    /// Set to true at the start of Open and OpenDirect, and to false at the start of Close, before
    /// the animator null check.
    /// </summary>
    private bool m_CanNotice = true;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Only when display is allowed does the banner appear, held in its Prepare_Open pose;
		// otherwise nothing is changed.
		if (m_Animator != null && IsCanDisplayMultiNotice())
		{
			m_Animator.gameObject.SetActive(true);
			int readyHash = Animator.StringToHash("Prepare_Open");
			StartCoroutine(MenuUtility.PlayAnimation(m_Animator, readyHash));
		}
	}

	/// <summary>
	/// The lower-case wrappers start the coroutines on this component, so they can be called from
	/// the inspector context menu or from plain method calls.
	/// </summary>
	[ContextMenu("open")]
    public void open()
    {
        StartCoroutine(Open());
    }

    public void openDirect()
    {
        StartCoroutine(OpenDirect());
    }

	[ContextMenu("Close")]
    public void close()
    {
        StartCoroutine(Close());
    }

    // OPENキュー
    public IEnumerator Open()
    {
        if (m_Animator == null)
        {
            yield break;
        }

        m_CanNotice = true;

        m_Animator.enabled = true;
        m_Animator.gameObject.SetActive(true);
        // Waits one frame after activating the object before any animation is played.
        yield return null;

        //まず準備CLOSEアニメを打つ
        int hashReadyClose = Animator.StringToHash("Prepare_Close");
        // Order matters: Prepare_Close, then the open animation, each awaited in turn, then idle
        // is set directly without waiting.
        yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, hashReadyClose));

        yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, MenuDefs.HashOpen));
        m_Animator.Play(MenuDefs.HashIdle);

        // 報酬増加ポップアップ
        if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
        {
            if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsNowRewardUpMultiDistination())
            {
                if (m_RewardUp != null)
                    m_RewardUp.SetActive(true);
            }
            else
            {
                if (m_RewardUp != null)
                    m_RewardUp.SetActive(false);
            }
        }

        DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
        m_LimitTime = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.CloseTime;

        // If CloseTime has already passed, the countdown text is not updated here and keeps its
        // previous content.
        if (m_LimitTime > nowTime)
        {
            // Open does not finish until the timer loop ends, so a caller yielding on Open waits
            // until the countdown runs out or the banner is deactivated.
            yield return StartCoroutine(OnUpdateTimer());
        }
    }

    // OPENキュー
    public IEnumerator OpenDirect()
    {
        if (m_Animator == null)
            yield break;

        m_CanNotice = true;

        m_Animator.enabled = true;
        m_Animator.gameObject.SetActive(true);
        yield return null;
        // Unlike Open, no Prepare_Close or open animation is played; the banner appears directly
        // in idle.
        m_Animator.Play(MenuDefs.HashIdle);

        // 報酬増加ポップアップ
        if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
        {
            if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsNowRewardUpMultiDistination())
            {
                if (m_RewardUp != null)
                    m_RewardUp.SetActive(true);
            }
            else
            {
                if (m_RewardUp != null)
                    m_RewardUp.SetActive(false);
            }
        }

        DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
        m_LimitTime = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.CloseTime;
        if (m_LimitTime > nowTime)
        {
            yield return StartCoroutine(OnUpdateTimer());
        }
    }

    public IEnumerator Close()
    {
        //aniEnableをつけるため
        m_CanNotice = false;

        if (m_Animator == null)
            yield break;

        // The object is activated even when closing, so the close animation can play on it.
        m_Animator.gameObject.SetActive(true);
        yield return null;

        yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, MenuDefs.HashClose));

        // 報酬増加ポップアップ
        if (App.SingletonMonoBehaviour<UserDataManager>.Instance != null)
        {
            if (m_RewardUp != null)
                m_RewardUp.SetActive(false);
        }

        int hashReadyOpen = Animator.StringToHash("Prepare_Open");
        yield return StartCoroutine(MenuUtility.PlayAnimation(m_Animator, hashReadyOpen));

        // The animator is disabled last, after Prepare_Open, so the banner stays in its ready
        // pose; Open and OpenDirect enable it again.
        m_Animator.enabled = false;
    }

    public void SetActive(bool isActive)
	{
        //アニメーションを使用しない表示
        if (!IsCanDisplayMultiNotice())
            return;

        if (isActive)
        {
            // The countdown starts only while the board reports the event as playable; otherwise
            // the banner is just shown.
            if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsNowPlayableMultiDistination())
            {
                StartTimer();
            }
            m_Animator.gameObject.SetActive(true);
        }
		else 
		{
            m_Animator.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// タイマのスタート
	/// </summary>
	private void StartTimer()
	{
        DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
        m_LimitTime = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.CloseTime;
        // Example: CloseTime one hour ahead calls openDirect, giving idle plus a live countdown;
        // CloseTime at or before now calls close instead.
        if (m_LimitTime > nowTime)
        {
            openDirect();
        }
        else
        {
            close();
        }
    }

	/// <summary>
	/// タイマ経過更新
	/// </summary>
	private IEnumerator OnUpdateTimer()
	{
		// baseFormat receives hours, then minutes. Example: 1 h 5 min 30 s left gives "1" and
		// "05". Hours is only the hour part of the span, so 25 h left shows as 1.
		string baseFormat  = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301009);
		bool   isFinish = false;
		do
		{
			DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;

			if (m_LimitTime > nowTime)
			{
				TimeSpan timeRemaining = m_LimitTime - nowTime;
                m_CityNameText.text = string.Format(baseFormat ,timeRemaining.Hours.ToString("D1"), timeRemaining.Minutes.ToString("D02"));

                // Refreshes after 60 seconds of scaled game time; after each wait the loop ends
                // without updating if the banner's object was deactivated.
                yield return new WaitForSeconds(60f);
            }
			else
			{
				// Once the limit is reached the finished text replaces the countdown and the
				// coroutine ends.
				m_CityNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301010);
                isFinish = true;
                yield break;
			}
		}
		while(!isFinish && m_Animator.gameObject.activeSelf);
	}

	/// <summary>
	/// Unityの仕様です
	/// バックグラウンドから戻ってきた時に呼び出される
	/// </summary>
	/// <param name="pauseStatus"></param>
	void OnApplicationPause(bool pauseStatus)
	{
		// Unity calls this on both pause and resume; the same refresh runs either way, so the text
		// is current on return instead of waiting for the next 60-second tick.
		if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			string baseFormat = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301009);
			DateTime nowTime = App.SingletonMonoBehaviour<InGameDateTime>.Instance.now;
			if (m_LimitTime > nowTime)
			{
				TimeSpan timeRemaining = m_LimitTime - nowTime;
				if (m_CityNameText != null)
				{
					m_CityNameText.text = string.Format(baseFormat, timeRemaining.Hours.ToString("D1"), timeRemaining.Minutes.ToString("D02"));
				}
			}
			else
			{
				if (m_CityNameText != null)
				{
					m_CityNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301010);
				}
			}
		}
	}

    /// <summary>
    /// 表示可能な処理かどうかを確認する
    /// </summary>
    /// <returns></returns>
    public bool IsCanDisplayMultiNotice()
    {
        // All three must hold: the played world allows multiple goals, the Non region area is
        // open, and the scene controller reports the notice as needed.
        if (!App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterWorldData(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld).IsEnableMultiGoal)
            return false;

        if (!App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaOpened(AreaDefs.Region.Non))
            return false;

        if (!App.SingletonMonoBehaviour<GameSceneController>.Instance.IsMultiNoticeNeeded)
            return false;

        return true;
    }

    public void OnMultiNoticeButton()
    {
        if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
        {
            // A press while a touch is already registered is ignored; otherwise this press
            // registers one through SetNowTouch.
            if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
            {
                //連打防止
                return;
            }
            App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
        }

        // The button stays disabled until the dialog's close callback or a failed request
        // re-enables it.
        if (m_DetailButton != null)
            m_DetailButton.interactable = false;

        StartCoroutine(OpenMultiDestNoticeWindow());
    }

    #region API実行処理

    private IEnumerator OpenMultiDestNoticeWindow()
    {
        // Starts as an empty array, so if Request returns handle 0 the dialog still opens, with no
        // schedules.
        NWMultiGoalTodaySchedule.TodaySchedule[] m_TodaySchedule = new NWMultiGoalTodaySchedule.TodaySchedule[0];
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestMultiGoalTodaySchedule(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld));
        // Handle 0 skips the network wait and goes straight to opening the dialog.
        if (handle != 0)
        {
            while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
            {
                yield return null;
            }
            NetworkRequestMultiGoalTodaySchedule res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestMultiGoalTodaySchedule;
            // On a failed or missing response the handle is destroyed, the button is re-enabled
            // and no dialog opens.
            if (res != null && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
            {
                m_TodaySchedule = res.response.today_schedule;
                App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
            }
            else
            {
                App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                if (m_DetailButton != null)
                    m_DetailButton.interactable = true;
                yield break;
            }
        }

        MultiDestNoticeWindow.OpenParameter customParam = new MultiDestNoticeWindow.OpenParameter();
        Debug.Log("MultiDestNotice Data Length : " + m_TodaySchedule.Length.ToString());
        customParam.TodaySchedule = m_TodaySchedule;

        // The title and message are empty strings; the schedules travel only in customParam, which
        // the window's SetCustomParam picks up.
        DialogParameter.OpenParameter openParam2 = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);

        MenuDialogManager.OnDialogClose endCallback2 = (arg) =>
        {
            if (m_DetailButton != null)
                m_DetailButton.interactable = true;
        };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.MultiDestNotice, endCallback2, openParam2, true);
    }
    #endregion
}
