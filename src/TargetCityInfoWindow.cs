/*
 * Dialog that shows a target city's name, route level, description and bonus. It closes on a tap
 * release, on the close button, or by itself after 5 seconds. SetCustomParam looks up the city's
 * station grid and the user's route data, fills the texts and bonus display, and creates an
 * InputReceiver. Closing is allowed only once the open animation has ended, and m_WaitingClose is
 * cleared before each close so only one close request is made.
 */
using System;
using MasterData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TargetCityInfoWindow : MenuDialogBase
{
	public override void Open(object arg)
	{
		base.Open(arg);
		// m_CustomParam is stored only after every lookup in SetCustomParam succeeds, so when it
		// is null the description is skipped.
		if (this.m_CustomParam == null)
		{
			return;
		}
		if (this.m_CityDescriptionText != null)
		{
			string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityDescription, this.m_CustomParam.CityData.NameId, true);
			// 31 matches DescriptionWidthCharaMax, the row width passed to
			// MenuUtility.SetTextAndRowSize.
			base.StartCoroutine(MenuUtility.SetTextAndRowSize(this.m_CityDescriptionText, 31, text));
		}
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
		if (this.m_Receiver != null)
		{
			// The touch handlers are wired only here, so taps during the open animation do
			// nothing.
			this.m_Receiver.BeginTouchAction = new Action<PointerEventData>(this.TouchDown);
			this.m_Receiver.EndTouchAction = new Action<PointerEventData>(this.TouchUp);
		}
		// Turning this on allows closing and starts the timer in Update.
		this.m_WaitingClose = true;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		TargetCityInfoWindow.OpenParameter openParameter = arg as TargetCityInfoWindow.OpenParameter;
		// Any failed lookup returns early, so the texts stay unset and m_CustomParam stays null.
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
		}
		if (this.m_CityRankText != null)
		{
			this.m_CityRankText.text = "Lv " + userBoardRouteData.Level;
		}
		if (this.m_BonusInfoDisplay != null)
		{
			// With GoalArrivalData, the bonus shows its goal reward and early-bonus turn.
			// Otherwise it uses the route's CalcLevel and the board's remaining turns to the
			// destination.
			if (openParameter.GoalArrivalData != null)
			{
				this.m_BonusInfoDisplay.Setup(openParameter.CityData, openParameter.GoalArrivalData.GoalReward, openParameter.GoalArrivalData.EarlyBonusTurn, false);
			}
			else
			{
				this.m_BonusInfoDisplay.Setup(openParameter.CityData, userBoardRouteData.CalcLevel, App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.NumTurnToDistination, false, false);
			}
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
		// Assigned last, so only a fully set up parameter reaches Open.
		this.m_CustomParam = openParameter;
	}

	private void TouchDown(PointerEventData data)
	{
	}

	private void TouchUp(PointerEventData data)
	{
		// The guard and the clear together make a tap, the button or the timer close the dialog
		// just once.
		if (!this.m_WaitingClose)
		{
			return;
		}
		this.m_WaitingClose = false;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnCloseButton()
	{
		if (!this.m_WaitingClose)
		{
			return;
		}
		this.m_WaitingClose = false;
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	private void Update()
	{
		if (!this.m_WaitingClose)
		{
			return;
		}
		// The timer adds frame time while waiting. At 60 fps, about 300 frames reach the 5-second
		// limit.
		this.m_ElapsedTime += Time.deltaTime;
		if (this.m_ElapsedTime >= 5f)
		{
			this.m_WaitingClose = false;
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		}
	}

	private const int DescriptionWidthCharaMax = 31;

	/// <summary>
	/// Matches the literal 5f checked in Update.
	/// </summary>
	private const float WaitTimeToClose = 5f;

	[SerializeField]
	private GameObject m_InputReceiverPrefab;

	[SerializeField]
	private Text m_CityNameText;

	[SerializeField]
	private Text m_CityRankText;

	[SerializeField]
	private Text m_CityDescriptionText;

	[SerializeField]
	private BonusInfoDisplay m_BonusInfoDisplay;

	private float m_ElapsedTime;

	private bool m_WaitingClose;

	private InputReceiver m_Receiver;

	private TargetCityInfoWindow.OpenParameter m_CustomParam;

	public class OpenParameter
	{
		public MasterCityData CityData;

		public NetworkRequestGoalArrival.Response GoalArrivalData;
	}
}
