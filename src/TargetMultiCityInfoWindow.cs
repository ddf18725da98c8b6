/*
 * Dialog that shows a city entry for a multi-goal schedule: the name with an added suffix text, a
 * formatted route level, and a bonus list at a ranking position. SetCustomParam looks up the
 * city's station grid and the user's route data, fills the display, and creates an InputReceiver.
 * A tap release closes the dialog only after the open animation has ended. The close button closes
 * it at any time.
 */
using System;
using MasterData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TargetMultiCityInfoWindow : MenuDialogBase
{
	public override void Open(object arg)
	{
		base.Open(arg);
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
		// The touch handlers are wired only after the open animation, so earlier taps are ignored.
		if (this.m_Receiver != null)
		{
			this.m_Receiver.BeginTouchAction = new Action<PointerEventData>(this.TouchDown);
			this.m_Receiver.EndTouchAction = new Action<PointerEventData>(this.TouchUp);
		}
		this.m_WaitingClose = true;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		TargetMultiCityInfoWindow.OpenParameter openParameter = arg as TargetMultiCityInfoWindow.OpenParameter;
		// A missing parameter, grid or route returns early. The texts stay unset and no receiver
		// is created.
		if (openParameter == null || openParameter.CityData == null)
		{
			return;
		}
		GridPanel gridPanel = App.SingletonMonoBehaviour<FieldMapController>.Instance.SearchStationGrid(openParameter.CityData.Id);
		if (gridPanel == null)
		{
			return;
		}
		UserBoardRouteData userBoardRouteData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.FindRouteData(gridPanel.Data.routeId);
		if (userBoardRouteData == null)
		{
			return;
		}
		if (this.m_CityNameText != null)
		{
			this.m_CityNameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, openParameter.CityData.NameId, true);
			// A master-data suffix text is appended to the city name.
			this.m_CityNameText.text += App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 301001, true);
		}
		if (this.m_CityRankText != null)
		{
			// The route Level fills a master-data format template.
			this.m_CityRankText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 100001, true), userBoardRouteData.Level);
		}
		if (this.m_MultiBonusInfoDisplay != null)
		{
			// RankingNo is passed plus one, so a RankingNo of 0 reaches the display as 1.
			this.m_MultiBonusInfoDisplay.Setup(openParameter.Bonus, openParameter.CityData, userBoardRouteData.CalcLevel, openParameter.RankingNo + 1, 0, true, false);
		}
		GameObject gameObject = MenuUtility.CreateObject(this.m_InputReceiverPrefab, base.transform, default(Vector3));
		if (gameObject != null)
		{
			gameObject.SetActive(true);
			InputReceiver component = gameObject.GetComponent<InputReceiver>();
			if (component != null)
			{
				this.m_Receiver = component;
			}
		}
	}

	private void TouchDown(PointerEventData data)
	{
	}

	private void TouchUp(PointerEventData data)
	{
		if (!this.m_WaitingClose)
		{
			return;
		}
		// Clearing the flag first makes a second tap do nothing.
		this.m_WaitingClose = false;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnCloseButton()
	{
		// Unlike the tap path, this closes without checking or clearing m_WaitingClose.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	[SerializeField]
	private GameObject m_InputReceiverPrefab;

	[SerializeField]
	private Text m_CityNameText;

	[SerializeField]
	private Text m_CityRankText;

	[SerializeField]
	private BonusInfoMultiDisplay m_MultiBonusInfoDisplay;

	private InputReceiver m_Receiver;

	private bool m_WaitingClose;

	public class OpenParameter
	{
		/// <summary>
		/// Defaults to an empty array, so Setup gets a non-null list unless the caller replaces it.
		/// </summary>
		public NWMultiGoalTodaySchedule.BonusList[] Bonus = new NWMultiGoalTodaySchedule.BonusList[0];

		public MasterCityData CityData;

		public int RankingNo;
	}
}
