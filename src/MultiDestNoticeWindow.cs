/*
 * Dialog that lists a day's schedules in a scroll view and can move the camera to a chosen city.
 * SetCustomParam stores the OpenParameter passed when opening; OnOpenAnimEnd hands its schedules
 * to m_Scroll along with OnMoveButton as the item callback. On the first visit outside a tutorial
 * it also plays a character message and saves a flag so the message does not play again.
 * OnMoveButton and OnCloseButton both end by asking the dialog manager to close this dialog.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// マルチデスティネーションのお知らせ　ウィンドウ
/// </summary>
public class MultiDestNoticeWindow : MenuDialogBaseEx
{
	public class OpenParameter
	{
		/// <summary>
		/// May be an empty array; it is handed unchanged to the scroll view.
		/// </summary>
		public NWMultiGoalTodaySchedule.TodaySchedule[] TodaySchedule;
	}

	/// <summary>
	/// ユーザー情報と配布スクロールビュー
	/// </summary>
	[SerializeField]
	private MultiDestNoticeItemScroll m_Scroll;

	/// <summary>
	/// お知らせ(メッセージ)本文
	/// </summary>
	[SerializeField]
	private Text m_MessageText;
	
	/// <summary>
	/// Set only by SetCustomParam, which clears it first so an argument of the wrong type leaves no
	/// earlier value behind. OnOpenAnimEnd dereferences it, so the dialog has to be opened with an
	/// OpenParameter.
	/// </summary>
	private OpenParameter	m_OpenParam;	// 開くのに渡されたパラメーター

	public override void Open(object arg)
	{
		base.Open(arg);
	}

	public override object Close()
	{
		base.Close();
		return null;
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
		m_Scroll.LoadData(m_OpenParam.TodaySchedule, OnMoveButton);
        if (!App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial()
           && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.MultiDest))
        {
            StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(601001));
            // The flag is set and saved right after the message coroutine starts, so the message
            // plays only while the saved flag is still unset.
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[(int)MenuDefs.FirstInfoType.MultiDest] = true; //初回情報済みに変更
            App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();                                                            //セーブ
        }
    }

	public override void OnShow()
	{
		base.OnShow();
	}
	
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		
		m_OpenParam		= null;
		var parameter	= arg as OpenParameter;

		if(parameter == null)
		{
			return;
		}
		
		m_OpenParam = parameter;

		if(m_MessageText != null)
		{
		}
		
	}
	
	/// <summary>
	/// 閉じるボタンを押した際のコールバック
	/// </summary>
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnScroll()
	{
		if(m_Scroll != null)
        {
			// Turns scroll inertia back on at the first scroll event if it was off; when it is
			// already on this has no effect.
			if(!m_Scroll.CachedScrollrect.inertia)
			{
				m_Scroll.CachedScrollrect.inertia = true;
			}
		}
	}

	public void OnMoveButton(int cityID)
	{
		//即移動or 移動完了後にウィンドウを閉じる
		Debug.Log("Button ON : " + cityID.ToString());
		// A cityID of 0, a city missing from the master data or a city with no station grid skips
		// the camera move, and the dialog still closes.
		if (cityID != 0)
		{
			if (App.SingletonMonoBehaviour<FieldMapController>.Instance != null)
			{
				MasterData.MasterCityData masterCity = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(cityID);
				if (masterCity != null)
				{
					GridPanel StationGridPanel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(masterCity.Id);
					if (StationGridPanel != null)
					{
						GameCameraControllerUtil.GotoGrid(StationGridPanel.Data.pos, 0.5f);
					}
				}
			}
		}

		// Reached on every path, so choosing any item dismisses the dialog.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

}
