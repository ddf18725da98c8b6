/*
 * Runs a lucky-card dialog. SetCustomParam builds a pool of event ids, either from server card
 * info or from fixed and weighted picks, and Open deals them randomly onto the card slots. The
 * first accepted click reveals the event stored at the HitKey position. CardSelectEffect then
 * plays the select, zoom and open animations, waits for a tap on the description, applies the
 * event in ResultEffect and clears m_IsWaiting. Flow polls that flag every frame and closes the
 * dialog once it is cleared, so the dialog stays open through the whole reveal sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LuckeyEventWindow : MenuDialogBaseEx
{
	//---------------------------------------------------------------------
	// 外部から設定するメンバ
	public class OpenParameter
	{
		/// <summary>
		/// Server-side card info; when set, its effect_type values replace the local lottery, and
		/// the hit card's item_num and item_id become the exact reward.
		/// </summary>
		public NWLuckey.CardInfo[] CardList = null;
		/// <summary>
		/// Index into both CardList and the built id array for the card that gets revealed,
		/// whichever slot the player clicks.
		/// </summary>
		public int HitKey = -1;
	}

	//---------------------------------------------------------------------
	// その他クラス
	[System.Serializable]
	private class EventDescription
	{
		public GameObject Root = null;
		public Text Message = null;
	}
	/// <summary>
	/// An event id paired with its lottery value; SetCustomParam builds a list of these and passes
	/// it to LuckeyEventUtility.GetEventIdOther.
	/// </summary>
	public class LuckeyEventLotteryData
	{
		public int EventId;
		public int LotteryValue;
		public LuckeyEventLotteryData(int id, int lotteryValue)
		{
			EventId = id;
			LotteryValue = lotteryValue;
		}
	}

	//---------------------------------------------------------------------
	// SerializeField
	[SerializeField]
	private LuckeyCard[] m_CardList = null;
	[SerializeField]
	private Text m_CardSelectText = null;
	[SerializeField]
	private GameObject m_InputReceiver = null;
	[SerializeField]
	private EventDescription m_EventDescription = null;

	//---------------------------------------------------------------------
	// プライベートメンバー
	private List<int> m_LotteryIdList = null;
	/// <summary>
	/// Snapshot of the built ids. m_LotteryIdList is used up as cards are dealt in Open, while this
	/// array keeps the original order so m_ResultId can index it.
	/// </summary>
	private int[] m_LotteryIdArray = null;
	/// <summary>
	/// Copied from HitKey in Open and used as an index into m_LotteryIdArray.
	/// </summary>
	private int m_ResultId = 0;
	/// <summary>
	/// Polled each frame by Flow; CardSelectEffect clears it as its last step, which lets Flow
	/// close the dialog.
	/// </summary>
	private bool m_IsWaiting = true;
	private OpenParameter m_InitialParam = null;
	private bool m_IsOpenEnd = false;
	/// <summary>
	/// The InputReceiver created for the event description, kept so the back button can end that
	/// wait.
	/// </summary>
	private InputReceiver m_InputReceiverCache = null;
	/// <summary>
	/// Set when the card select effect starts, so OnOpenAnimEnd skips the idle highlight on cards
	/// that are already animating.
	/// </summary>
	private bool m_IsCardSelectEffectIn = false;

	//---------------------------------------------------------------------
	// 初期化処理
	protected override void Initialize()
	{
		base.Initialize();

		// The description panel starts hidden; EventDetailDisplay shows it only during the reveal.
		if (m_EventDescription.Root != null)
		{
			m_EventDescription.Root.SetActive(false);
		}
		m_IsCardSelectEffectIn = false;
	}

	//---------------------------------------------------------------------
	// 抽選くじの作成
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// Rebuilt on every call, so ids from an earlier open never carry over.
		m_LotteryIdList = new List<int>();

		// Number of ids placed before the weighted lottery; the lottery loop starts from it, so
		// the pool aims at one id per card slot. Example: with Lilizabeth on board and five slots,
		// three ids are fixed and two are drawn.
		int listSetCount = 0;

		m_InitialParam = arg as OpenParameter;
		// ラッキーカード情報設定されていたらそれに従う
		if (m_InitialParam != null && m_InitialParam.CardList != null)
		{
			// Takes one effect_type per card slot, so the pool order matches the server card order
			// and HitKey points at the same card in both.
			for (int i = 0; i < m_CardList.Length; i++)
			{
				m_LotteryIdList.Add(m_InitialParam.CardList[i].effect_type);
			}
		}
		else
		{
			//リリザベス同行中ならリリザベスをいれる
			if (App.SingletonMonoBehaviour<LilizabethController>.Instance.IsOnBoardLilizabeth ())
			{
				m_LotteryIdList.Add(8); //リリザベス同行を強制的に入れる
				listSetCount++;
			}

			//前回当たってない方を入れる
			m_LotteryIdList.Add(LuckeyEventUtility.GetEventIdPresent1());
			listSetCount++;
			m_LotteryIdList.Add(LuckeyEventUtility.GetEventIdPresent2());
			listSetCount++;

			//残りは抽選する
			List<LuckeyEventLotteryData> lotteryList = new List<LuckeyEventLotteryData>();
			// Candidate ids with their lottery values (20, 20, 15, 15, 15, 12 and 3, adding up to
			// 100); the same list is passed for every remaining slot.
			lotteryList.Add(new LuckeyEventLotteryData(6, 20));
			lotteryList.Add(new LuckeyEventLotteryData(7, 20));
			lotteryList.Add(new LuckeyEventLotteryData(13, 15));
			lotteryList.Add(new LuckeyEventLotteryData(10, 15));
			lotteryList.Add(new LuckeyEventLotteryData(11, 15));
			lotteryList.Add(new LuckeyEventLotteryData(12, 12));
			lotteryList.Add(new LuckeyEventLotteryData(14, 3));

			for (int i = listSetCount; i < m_CardList.Length; i++)
			{
				//抽選できた場合のみ追加
				int eventNum = LuckeyEventUtility.GetEventIdOther(lotteryList);
				// A result of zero or below is dropped rather than drawn again, so the pool can
				// hold fewer ids than there are cards.
				if (eventNum > 0)
				{
					m_LotteryIdList.Add(eventNum);
				}
			}
		}

		m_LotteryIdArray = m_LotteryIdList.ToArray();
	}

	//---------------------------------------------------------------------
	//オープン
	public override void Open(object arg)
	{
		base.Open(arg);
		App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenBackground(false);

		// Initialize runs again here, so the description panel is hidden and the select-effect
		// flag is cleared on every open.
		Initialize();

		for (int ix = 0; ix < m_CardList.Length; ix++)
		{
			if (m_CardList[ix] != null)
			{
				// When fewer ids were built than card slots, the remaining cards reuse the built ids.
				if (m_LotteryIdList.Count == 0)
				{
					m_LotteryIdList.AddRange(m_LotteryIdArray);
				}
				// Integer Random.Range excludes its upper bound, so this picks any index from 0 to
				// Count - 1.
				int randomValue = Random.Range(0, m_LotteryIdList.Count);	//乱数取得
				int id = m_LotteryIdList[randomValue];	//idを取得
				// Remove deletes the first entry equal to id, so when the pool holds the same id
				// twice only one copy is used up per card.
				m_LotteryIdList.Remove(id);	//抽選完了したのでリストから除外する

				MasterData.MasterLuckeyEventData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLuckeyEventData(id);
				m_CardList[ix].Setup(data, CardClick);
				// Cards stay untouchable until OnOpenAnimEnd enables them.
				m_CardList[ix].SetTouchEnable(false);
			}
		}

		// The revealed event is fixed here from HitKey, before any card is clicked.
		m_ResultId = m_InitialParam.HitKey;

		StartCoroutine(Flow());
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
		// Idle loop animation, started on each card unless a card has already been selected.
		int hash = Animator.StringToHash ("HIlight_LP");  
		for ( int i=0; i<m_CardList.Length; i++ )
		{
			if ( m_CardList[i]== null) continue; 
	
			m_CardList [i].SetTouchEnable (true);
			if ( !m_IsCardSelectEffectIn )
			{
				StartCoroutine(m_CardList [i].PlayAnimation (hash ));
			}
		}

		// The first-time hint plays only outside the tutorial and while the lucky-panel first-info
		// status is set; it then sets m_FirstInfoFlag[8] and saves the profile at once.
		if(!App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.LuckyPanel))
		{
			//初回チュートリアル吹き出し表示
			StartCoroutine (App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous (600801));//ラッキーパネルパネル1
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[8] = true;
			App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
		}
		// Until this is set the back button is ignored, so it cannot act during the open
		// animation.
		m_IsOpenEnd = true;
	}

	public override void OnAndroidBackButton()
	{
		if ( !m_IsOpenEnd){
			return;
		}
		base.OnAndroidBackButton();

		//イベント抽選中にプレイヤーが進んでしまっているケースを納める
		if ( m_CardList != null && m_CardList.Length > 0 )
		{
			// Passes the back press to the first card's OnButtonClick; if that reaches CardClick,
			// the m_CardSelectText check ignores it once a card has already been chosen.
			m_CardList[0].OnButtonClick( );
		}
		//イベントがゲット吹き出しまで進んでいれば、戻るで入力ブロックも解除
		if ( m_InputReceiverCache != null )
		{
			m_InputReceiverCache.ExecuteAndroidBackButton();
		}
	}

	//---------------------------------------------------------------------
	// アニメイベント
	public void DispCardEventImage(bool isActive)
	{
		// Called from LuckeyEventWindowAnimationEvent to show or hide every card's event image at
		// once.
		foreach( LuckeyCard card in m_CardList )
		{
			card.DispEventImage(isActive);
		}
	}

	//---------------------------------------------------------------------
	// 待機処理
	private IEnumerator Flow()
	{
		// Only CardSelectEffect clears m_IsWaiting, so the dialog closes right after that effect's
		// last step.
		while (m_IsWaiting)
		{
			yield return null;
		}
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	//---------------------------------------------------------------------
	// カード選択時の処理
	private void CardClick(LuckeyCard card)
	{
		// When the prompt text exists, its active state is the one-click gate: the first click
		// hides it, and any later click returns here with no effect.
		if ( m_CardSelectText != null )
		{
			if ( !m_CardSelectText.gameObject.activeSelf ) return;
			m_CardSelectText.gameObject.SetActive( false );
		}
		// The revealed event comes from HitKey, not from the card that was clicked, and the
		// clicked card is set up again with that event. Example: with HitKey 2, a click on slot 0
		// shows the id stored at index 2.
		int baseEventId = m_LotteryIdArray[m_ResultId];
		MasterData.MasterLuckeyEventData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLuckeyEventData(baseEventId);
		// With server data the reward is taken as exact numbers. Min and max are set equal, so
		// GetEventValue and the random id ranges in GetEventItemId return item_num and item_id
		// unchanged. Example: item_num 3 gives Random.Range(3, 4), which is always 3.
		if (m_InitialParam != null && m_InitialParam.CardList != null)
		{
			data = new MasterData.MasterLuckeyEventData();
			NWLuckey.CardInfo target = m_InitialParam.CardList[m_InitialParam.HitKey];
			data.EventId = target.effect_type;
			data.ValueMin = data.ValueMax = target.item_num;
			data.RangeMin = data.RangeMax = target.item_id;	//かけらならかけらのIDを指定
		}
		card.Setup(data, CardClick);
		StartCoroutine(CardSelectEffect(card));
	}

	//---------------------------------------------------------------------
	//コルーチン
	private IEnumerator CardSelectEffect(LuckeyCard card)
	{
		// Set first, so if OnOpenAnimEnd runs after this it will not start the highlight loop.
		m_IsCardSelectEffectIn = true;
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_sys_switch", false);
		// The dialog Animator is switched off before the card's position and scale are changed
		// from script below.
		m_DialogAnimator.enabled = false;
		// Moving the card to the last sibling draws it above the other cards in the UI.
		card.transform.SetAsLastSibling();
		int hash = Animator.StringToHash ("SelectEffect");  
		yield return StartCoroutine (card.PlayAnimation (hash));

		int closeHash = Animator.StringToHash("LC_Close");
		// The other cards close in parallel; these coroutines are not awaited.
		for ( int i=0; i<m_CardList.Length; i++ )
		{
			if ( m_CardList[i] == card  ) continue;

			StartCoroutine (m_CardList[i].PlayAnimation (closeHash ));
		}
		Vector3 start_pos = card.transform.localPosition;
		Vector3 end_pos = new Vector3 (0f, 0f, 0f);
		Vector3 start_scale = card.transform.localScale;
		Vector3 end_scale = new Vector3 (1.5f, 1.5f, 1f);
		// Moves the card to the centre at 1.5x scale over 0.5 seconds, advancing by frame time;
		// the loop ends on the first frame where nowTime reaches endTime.
		float nowTime = 0f;
		float endTime = 0.5f;
		//スケール拡大
		while (nowTime < endTime) {
			nowTime += Time.deltaTime;
			card.transform.localPosition = FenreTec.Easing.Linear(start_pos, end_pos, nowTime, endTime);
			Vector3 scale = FenreTec.Easing.Linear(start_scale, end_scale, nowTime, endTime);
			card.transform.localScale = scale;
			yield return null;
		}

		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_happy", false);
		int openHash = Animator.StringToHash ("LC_Open");  
		yield return StartCoroutine (card.PlayAnimation (openHash));

		//イベントの内容を表示させる
		yield return StartCoroutine(EventDetailDisplay());

		// Runs only after EventDetailDisplay has seen a tap on the description.
		yield return StartCoroutine (card.PlayAnimation (closeHash));

	
		// Waits for the background to close, then half a second more, before applying the result.
		yield return StartCoroutine (App.SingletonMonoBehaviour<GameMenuController>.Instance.WaitCloseBackground ());
		yield return new WaitForSeconds (0.5f);

		yield return StartCoroutine(ResultEffect(card));

		// Releasing Flow here means the dialog closes only after the result has been applied.
		m_IsWaiting = false;

		if (m_DialogAnimator != null)
		{
			m_DialogAnimator.gameObject.SetActive(false);
		}
	}

		
	//ゲット結果
	private IEnumerator ResultEffect(LuckeyCard card)
	{
		// Applies the chosen event by EventId. Any id without its own branch here, including 1 to
		// 5, falls through to the item get dialog.
		if (card.EventData.EventId == 8)
		{
			//強制的にリリザベスとの同行を解除する + 強制退場
			yield return StartCoroutine(App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExit(
				false
			));
			while(App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExitWait()) yield return null;
		}
		else if (card.EventData.EventId == 6) //前のお店へ移動
		{
			// Both move events find the player piece by tag and wait until PlayerJumpWait turns
			// false; id 6 targets Station grids and id 7 targets Itemshop grids.
			GameObject playerObj = GameObjectUtil.FindGameObjectWithTag ("Player", "MyPlayer");
			PlayerPiece player = playerObj.GetComponent<PlayerPiece>();
			yield return StartCoroutine( player.PlayerJump(MasterData.GridType.Station));

			while( player.PlayerJumpWait() ) yield return null;
		}
		else if (card.EventData.EventId == 7) //次のお店へ移動
		{
			GameObject playerObj = GameObjectUtil.FindGameObjectWithTag ("Player", "MyPlayer");
			PlayerPiece player = playerObj.GetComponent<PlayerPiece>();
			yield return StartCoroutine( player.PlayerJump(MasterData.GridType.Itemshop));

			while( player.PlayerJumpWait() ) yield return null;
		}
		else if (card.EventData.EventId == 14) //すごろくを10駒進める
		{
			// This branch and the ones after it call their effect directly and do not wait for it
			// to finish.
			App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.PlayerExtMoveSet (10);
		}
		else if (card.EventData.EventId == 10) //かけらガチャのクールタイム1回分減る
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AdjustHarvestTimeDecopartsData (1);
		}
		else if (card.EventData.EventId == 9) //返品チケット
		{
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.SetSystemUseItem (100107, BoardItemManager.ItemUserType.system, 1);
		}
		else if (card.EventData.EventId == 11) //閃きの鏡
		{
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.SetSystemUseItem (100108, BoardItemManager.ItemUserType.system, 1);
		}
		else if (card.EventData.EventId == 12) //星あかり
		{
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.SetSystemUseItem (100109, BoardItemManager.ItemUserType.system, 1);
		}
		else if (card.EventData.EventId == 13) //ぷちプレゼント獲得が可能に
		{
			//該当マスをリフレッシュ
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.SetTargetTypeEventEnd (MasterData.GridType.Petit, false);
			// Clears the event-end state for Petit grids, then resets every grid on the field map.
			App.SingletonMonoBehaviour<FieldMapController>.Instance.ResetAllGrid ();

			//強力なアイテムを獲得できるようになる
			if ( App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsBlockPetitItem )
			{
				App.SingletonMonoBehaviour<BoardItemManager>.Instance.UserTypeResetItem( BoardItemManager.ItemUserType.lilizabeth );
			}
		}
		else
		{
			// Waits on a flag cleared by the ItemGet dialog's close callback, so the sequence
			// stays here until that dialog closes.
			bool isWait = true;
			MenuDialogManager.OnDialogClose endCallback = (arg) =>
			{
				isWait = false;
			};

			ItemGetDialog.OpenParameter customParam = new ItemGetDialog.OpenParameter();
			// The item id and amount are resolved here by GetEventItemId and GetEventValue, which
			// may draw random numbers.
			customParam.TargetPos2DCallback = GameCameraControllerUtil.GetPlayerScreenPosition;
			customParam.ItemId = GetEventItemId(card);
			customParam.ItemValue = GetEventValue(card);

			DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);

			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ItemGet, endCallback, openParam, false);

			while (isWait)
			{
				yield return null;
			}
		}
	}

	private int GetEventItemId(LuckeyCard card)
	{
		//該当IDが固定のイベントは先に判定
		switch(card.EventData.EventId)
		{
		// Ids 2, 3 and 5 map to fixed item numbers before any range is used.
		case 2: return 100001;
		case 3: return 100002;
		case 5: return 100004;
		}

		if (card.EventData.EventId == 1) //ランダムレアカード
		{	
			// Integer Random.Range excludes its upper bound, hence the + 1. Example: RangeMin 10
			// and RangeMax 12 give 10, 11 or 12.
			return Random.Range(card.EventData.RangeMin, card.EventData.RangeMax + 1);
		}
		else if (card.EventData.EventId == 4) //ランダムレアアイテム
		{
			return Random.Range(card.EventData.RangeMin, card.EventData.RangeMax + 1);
		}
		else
		{
			// Any id other than 1 to 5 gets this item number.
			return 100003; // ダイス系
		}
	}

	private int GetEventValue(LuckeyCard card)
	{
		// Inclusive on both ends; when ValueMin equals ValueMax, the value is fixed.
		return Random.Range(card.EventData.ValueMin, card.EventData.ValueMax + 1);
	}

	//---------------------------------------------------------------------
	//エフェクト詳細表示
	private IEnumerator EventDetailDisplay()
	{
		if (m_EventDescription.Root == null || m_EventDescription == null)
		{
			yield break;
		}

		m_EventDescription.Root.SetActive(true);

		// The description comes from m_LotteryIdArray[m_ResultId], the same event CardClick
		// revealed; with server cards this equals CardList[HitKey].effect_type.
		MasterData.MasterLuckeyEventData eventData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLuckeyEventData(m_LotteryIdArray[m_ResultId]);
		if (eventData != null)
		{
			m_EventDescription.Message.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemDescription, eventData.BoardItemNo, true);
		}
		else
		{
			m_EventDescription.Message.text = string.Empty;
		}

		// A fresh InputReceiver is instantiated under this window. Its end-touch callback ends the
		// wait below, and the cached reference lets the back button reach it.
		GameObject goReceiver = MenuUtility.CreateObject(m_InputReceiver, this.transform, Vector3.zero);
		if (goReceiver == null)
		{
			yield break;
		}
		goReceiver.SetActive(true);
		m_InputReceiverCache = goReceiver.GetComponent<InputReceiver>();

		InputReceiver receiver = goReceiver.GetComponent<InputReceiver>();
		if (receiver == null)
		{
			yield break;
		}

		bool isWaiting = true;
		System.Action<PointerEventData> touchAction = (data) =>
		{
			isWaiting = false;
		};
		receiver.EndTouchAction = touchAction;	

		// Waits until a touch ends on the receiver.
		while(isWaiting)
		{
			yield return null;
		}

		m_EventDescription.Root.SetActive(false);
	}
}
