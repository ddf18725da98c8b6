/*
 * Runs one roulette spin as a dialog, in a blue or a red variant chosen by m_SlotType.
 * SetCustomParam loads reel data, creates an InputReceiver whose tap release stops the reel, and
 * records whether a panel item is held. Open starts the Flow coroutine. Flow may first show the
 * held-item bubble, then runs the reel's RollFlow, then ResultFlow, and then closes the dialog.
 * After the roll, taps go to SkipResult. That sets m_IsSkipResult, which cuts short every timed
 * wait in the result effects. The coin amount is applied to the profile and the mission counters.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotWindow : MenuDialogBaseEx
{
	protected override void Initialize()
	{
		base.Initialize();
		// Clears the stop latch so TouchUp can stop the reel again.
		this.m_PushStopButton = false;
		if (this.m_ReelScroll != null)
		{
			// The reel calls BeginReelStop when a stop starts, which latches m_PushStopButton and
			// swaps the stop buttons.
			this.m_ReelScroll.BeginReelStopAction = new Action(this.BeginReelStop);
		}
		// The held-item bubble stays hidden until Flow shows it.
		this.m_ItemDescriptionParam.Root.SetActive(false);
	}

	public override void Open(object arg)
	{
		base.Open(arg);
		if (this.m_Receiver != null)
		{
			this.m_Receiver.SetTutorialMaskTapOnce(true);
		}
		base.StartCoroutine(this.Flow());
		// Starts the blue roulette tutorial check after Flow has been started.
		TutorialManager.CheckAndPlayTutorial(TutorialDefs.TimingType.OnBlueRouletteWindow, false);
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		SlotWindowParam slotWindowParam = arg as SlotWindowParam;
		// Initialize runs here, before the receiver and the reel data are set up.
		this.Initialize();
		GameObject gameObject = MenuUtility.CreateObject(this.m_InputReceiverPrefab, base.transform, default(Vector3));
		if (gameObject != null)
		{
			gameObject.SetActive(true);
			InputReceiver component = gameObject.GetComponent<InputReceiver>();
			if (component != null)
			{
				component.BeginTouchAction = new Action<PointerEventData>(this.TouchDown);
				// A tap press goes to TouchDown and a release goes to TouchUp. Flow and ResultFlow
				// later point EndTouchAction at SkipResult.
				component.EndTouchAction = new Action<PointerEventData>(this.TouchUp);
				this.m_Receiver = component;
			}
		}
		MasterData.MasterRouletteData rouletteData = null;
		// Given ReelInfo, the reel loads with the caller's HitKey. Otherwise it loads master data
		// for SlotId with a key of -1, falling back to id 1 when SlotId has no entry.
		if (slotWindowParam.ReelInfo != null)
		{
			rouletteData = slotWindowParam.ReelInfo;
			this.m_ReelScroll.LoadData(rouletteData, slotWindowParam.HitKey);
		}
		else
		{
			if (this.m_SlotType == SlotWindow.SlotType.Blue)
			{
				rouletteData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetBlueRouletteData(slotWindowParam.SlotId);
				if (rouletteData == null)
				{
					rouletteData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetBlueRouletteData(1);
				}
			}
			else
			{
				rouletteData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetRedRouletteData(slotWindowParam.SlotId);
				if (rouletteData == null)
				{
					rouletteData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetRedRouletteData(1);
				}
			}
			this.m_ReelScroll.LoadData(rouletteData, -1);
		}
		// m_HaveItem changes both the intro bubble in Flow and the payout in ResultFlow.
		if (this.m_SlotType == SlotWindow.SlotType.Blue)
		{
			this.m_HaveItem = App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsNowBluePanelItem;
		}
		else
		{
			this.m_HaveItem = App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsNowRedPanelItem;
		}
	}

	public override void OnOpenAnimEnd()
	{
		// Plays the red panel's first-time character message only outside an active tutorial. It
		// then sets a profile first-info flag and saves at once.
		if (this.m_SlotType == SlotWindow.SlotType.Red && !App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.RedPanel))
		{
			base.StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(600701));
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[7] = true;
			App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
		}
	}

	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();
		// The back button acts like a tap release, so it can stop the reel with the same checks.
		this.TouchUp(null);
	}

	private void TouchDown(PointerEventData data)
	{
		if (!this.m_ReelScroll.CanPushStopButton || this.m_PushStopButton)
		{
			return;
		}
	}

	private void TouchUp(PointerEventData data)
	{
		// A stop happens only when the reel allows it and no stop has already started.
		if (!this.m_ReelScroll.CanPushStopButton || this.m_PushStopButton)
		{
			return;
		}
		if (this.m_ReelScroll != null)
		{
			this.m_ReelScroll.ReelStop();
		}
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_roulette_start", false);
	}

	private void SkipResult(PointerEventData data)
	{
		this.m_IsSkipResult = true;
	}

	/// <summary>
	/// Callback from the reel. Setting m_PushStopButton makes any further taps do nothing.
	/// </summary>
	private void BeginReelStop()
	{
		this.m_PushStopButton = true;
		if (this.m_StopButton_Before != null)
		{
			this.m_StopButton_Before.gameObject.SetActive(false);
		}
		if (this.m_StopButton_After != null)
		{
			this.m_StopButton_After.gameObject.SetActive(true);
		}
		TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapBlueRouletteStop);
	}

	private IEnumerator Flow()
	{
		if (this.m_HaveItem)
		{
			string message = string.Empty;
			if (this.m_SlotType == SlotWindow.SlotType.Blue)
			{
				message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 701001, true);
			}
			else
			{
				message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 702001, true);
			}
			// The bubble is made active at x = -4000, out of view. One frame passes before its
			// message is set.
			Vector3 pos = this.m_ItemDescriptionParam.Root.transform.localPosition;
			this.m_ItemDescriptionParam.Root.transform.localPosition = new Vector3(-4000f, 0f, 0f);
			this.m_ItemDescriptionParam.Root.SetActive(true);
			yield return null;
			yield return base.StartCoroutine(this.m_ItemDescriptionParam.SettingMessage(message));
			// The bubble is then scaled to zero and put back at its saved position before the
			// fukidasi_in animation plays.
			this.m_ItemDescriptionParam.Root.transform.localScale = new Vector3(0f, 0f, 0f);
			this.m_ItemDescriptionParam.Root.transform.localPosition = pos;
			int fukidashiIn_Hash = Animator.StringToHash("fukidasi_in");
			yield return base.StartCoroutine(MenuUtility.PlayAnimation(this.m_DialogAnimator, fukidashiIn_Hash, null));
		}
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_roulette_start", false);
		// RollFlow receives this action. When it is invoked, later tap releases go to SkipResult
		// instead of stopping the reel.
		Action skipAction = delegate()
		{
			if (this.m_Receiver != null)
			{
				this.m_Receiver.EndTouchAction = new Action<PointerEventData>(this.SkipResult);
			}
		};
		yield return base.StartCoroutine(this.m_ReelScroll.RollFlow(skipAction));
		// The reel's ResultValue becomes the coin change. The dialog closes only after ResultFlow
		// finishes.
		yield return base.StartCoroutine(this.ResultFlow(this.m_ReelScroll.ResultValue));
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		yield break;
	}

	private IEnumerator ResultFlow(int slotValue)
	{
		if (this.m_Receiver != null)
		{
			// Taps are rerouted to skipping here too, in case RollFlow never invoked skipAction.
			this.m_Receiver.EndTouchAction = new Action<PointerEventData>(this.SkipResult);
		}
		// Effects play only when an effect animator exists and the player has not already skipped.
		if (this.m_EffectAnimator != null && !this.m_IsSkipResult)
		{
			// Zero counts as a win. The add-coin effect runs alongside, but only the pick-coin
			// effect is awaited.
			if (slotValue >= 0)
			{
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_roulette_win", false);
				base.StartCoroutine(MenuUtility.PlayAnimation(this.m_EffectAnimator, MenuDefs.HashSlotWin, null));
				base.StartCoroutine(this.PlayAddCoinEffect());
				yield return base.StartCoroutine(this.PlayPickCoinEffect());
			}
			else
			{
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_roulette_lose", false);
				base.StartCoroutine(MenuUtility.PlayAnimation(this.m_EffectAnimator, MenuDefs.HashSlotLose, null));
				// The lose branch waits up to 3 seconds and stops early on a skip.
				float wait = 3f;
				float expend = 0f;
				while (wait > expend)
				{
					expend += Time.deltaTime;
					if (this.m_IsSkipResult)
					{
						break;
					}
					yield return null;
				}
			}
		}
		// A held item changes the payout. On blue it doubles the value, negatives included, so -50
		// becomes -100. On red it raises a negative value to 0.
		if (this.m_HaveItem)
		{
			if (this.m_SlotType == SlotWindow.SlotType.Blue)
			{
				slotValue *= 2;
			}
			else if (slotValue < 0)
			{
				slotValue = 0;
			}
		}
		// The same signed amount goes to the coin total and to both mission counters, with the
		// opposite sign for the use counter. After that, the on-screen data refreshes.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(slotValue);
		App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, slotValue);
		App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Use(MissionDefs.ItemType.Coin, 0, -slotValue);
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
		yield return null;
		yield break;
	}

	private IEnumerator PlayAddCoinEffect()
	{
		// Blue and red use different coin-burst resources. If the resource is missing, the
		// coroutine ends with no effect.
		GameObject goCoinEffect = null;
		if (this.m_SlotType == SlotWindow.SlotType.Blue)
		{
			goCoinEffect = (App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_coin_reg_RedBlue") as GameObject);
		}
		else
		{
			goCoinEffect = (App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_coin_big_Red") as GameObject);
		}
		if (goCoinEffect == null)
		{
			yield break;
		}
		GameObject effect = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(goCoinEffect, true);
		if (this.m_CoinEffectRoot != null)
		{
			// The effect is parented to m_CoinEffectRoot and reset in scale and position only when
			// that root exists.
			effect.transform.parent = this.m_CoinEffectRoot.transform;
			effect.transform.localScale = new Vector3(1f, 1f, 1f);
			effect.transform.localPosition = Vector3.zero;
		}
		// The effect plays for up to 1 second, is stopped, and is followed by up to 0.5 seconds
		// more. A skip ends each wait.
		float wait = 1f;
		float expend = 0f;
		while (wait > expend)
		{
			expend += Time.deltaTime;
			if (this.m_IsSkipResult)
			{
				break;
			}
			yield return null;
		}
		EffectUtility.StopEffect(effect, false);
		wait = 0.5f;
		expend = 0f;
		while (wait > expend)
		{
			expend += Time.deltaTime;
			if (this.m_IsSkipResult)
			{
				break;
			}
			yield return null;
		}
		yield break;
	}

	private IEnumerator PlayPickCoinEffect()
	{
		GameObject goCoinEffect = null;
		if (this.m_SlotType == SlotWindow.SlotType.Blue)
		{
			goCoinEffect = (App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_coin_reg_pickup") as GameObject);
		}
		else
		{
			goCoinEffect = (App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_coin_big_pickup") as GameObject);
		}
		if (goCoinEffect == null)
		{
			yield break;
		}
		GameObject effect = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(goCoinEffect, true);
		// The effect is parented to the dialog and takes its layer, so the dialog camera renders
		// it.
		effect.transform.parent = base.transform;
		MenuUtility.SetLayerChildren(effect.gameObject, base.gameObject.layer);
		Vector3 targetScreenPos = App.SingletonMonoBehaviour<GameMenuController>.Instance.CoinIconPos2D();
		Camera camera = App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
		// The coin icon's screen position is turned into a world point by the dialog camera, so
		// the effect appears over the coin counter.
		effect.transform.position = camera.ScreenToWorldPoint(targetScreenPos);
		// Runs for up to 3.5 seconds, or less on a skip. ResultFlow waits for this before it pays
		// out.
		float wait = 3.5f;
		float expend = 0f;
		while (wait > expend)
		{
			expend += Time.deltaTime;
			if (this.m_IsSkipResult)
			{
				break;
			}
			yield return null;
		}
		EffectUtility.StopEffect(effect, false);
		yield break;
	}

	[SerializeField]
	private Animator m_EffectAnimator;

	[SerializeField]
	private SlotWindow.SlotType m_SlotType;

	[SerializeField]
	private RouletteReelScroll m_ReelScroll;

	[SerializeField]
	private Button m_StopButton_Before;

	[SerializeField]
	private Button m_StopButton_After;

	[SerializeField]
	private SlotWindow.HaveItemDescription m_ItemDescriptionParam = new SlotWindow.HaveItemDescription();

	[SerializeField]
	private GameObject m_InputReceiverPrefab;

	[SerializeField]
	private GameObject m_CoinEffectRoot;

	/// <summary>
	/// True when a matching blue or red panel item is held at setup.
	/// </summary>
	private bool m_HaveItem;

	/// <summary>
	/// Latched by BeginReelStop and cleared by Initialize.
	/// </summary>
	private bool m_PushStopButton;

	private InputReceiver m_Receiver;

	/// <summary>
	/// Never reset within this class, so once set it shortens the rest of the result sequence.
	/// </summary>
	private bool m_IsSkipResult;

	public enum SlotType
	{
		Blue,
		Red
	}

	[Serializable]
	private class HaveItemDescription
	{
		/// <summary>
		/// Sets the text and ends without yielding a frame.
		/// </summary>
		public IEnumerator SettingMessage(string text)
		{
			this.Message.text = text;
			yield break;
		}

		public GameObject Root;

		public Image Frame;

		public Text Message;
	}
}
