/*
 * Runs a roulette-style reel that cycles through event entries until the player taps. It then
 * slows to a preset or random stop index and reports the matching board item. SetCustomParam
 * builds the reel from the card list or a user-rank fallback and fixes HitKey. Open starts Flow,
 * whose first loop runs until TouchUp, passed as the message callback, sets m_IsStop through
 * TouchAction. Flow then aligns the reel so the slowdown covers Length-1 steps, plays the stop
 * effect and decision animation, shows the item's description, stores the board item id in
 * m_CloseParam and closes the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LilizabethEventWindow : MenuDialogBaseEx
{
	[SerializeField]
	private Text							m_EventNameText;

	[SerializeField]
	private FenreTec.ImageSelector				m_IconSelecter;

	[SerializeField]
	private Button							m_StopButton;

	[SerializeField]
	private GameObject						m_SelectEffectObject;

	[SerializeField]
	private Text							m_TouchPleaseText;	// 「タップしてね」

	public class OpenParameter
	{
		/// <summary>
		/// Each card's effect_type becomes one reel slot, in array order; a null list keeps the
		/// user-rank fallback reel.
		/// </summary>
		public NWLilizabethPlay.CardInfo[]	CardList;
		/// <summary>
		/// Stop index into the reel; -1 lets SetCustomParam pick one at random. Any other value
		/// must lie within the reel's length, since the spin loops end only when the reel index
		/// equals it and it indexes the reel array.
		/// </summary>
		public int HitKey						= -1;
	}

	public class CloseParameter
	{
		/// <summary>
		/// Board item id of the entry the reel stopped on, or 0 when its roulette or board item
		/// master row is missing; set near the end of Flow.
		/// </summary>
		public int							EventId;
	}

	/// <summary>
	/// Roulette data ids, one per reel slot, looked up by SetEventData and GetReelIdToBoardId.
	/// </summary>
	private int[]							m_EventDataList;
	/// <summary>
	/// Set by TouchAction to end Flow's free spin; cleared by Initialize.
	/// </summary>
	private bool							m_IsStop;

	private OpenParameter					m_InitialParam;
	private CloseParameter					m_CloseParam;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();

		m_IsStop = false;
	}

	/// <summary>
	/// カスタムパラメータの設定
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		// ユーザーランクからのリール内容をフォールバックとして設定
		m_EventDataList = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetLilizabethRouletteDataIndexListFromUserRank(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel, 0);

		// Any non-OpenParameter argument gets a default OpenParameter, so Flow can read
		// m_InitialParam.HitKey after the stop.
		m_InitialParam = arg as OpenParameter ?? new OpenParameter();

		if(m_InitialParam != null)
		{
			// リール内容を設定
			if(m_InitialParam.CardList != null)
			{
				m_EventDataList = new int[m_InitialParam.CardList.Length];

				for(int i=0; i<m_EventDataList.Length; i++)
				{
					m_EventDataList[i] = m_InitialParam.CardList[i].effect_type;
				}
			}

			if(m_InitialParam.HitKey == -1)
			{
				// Random.Range with int bounds excludes the upper bound, so the pick is always a
				// valid reel index for a non-empty reel.
				m_InitialParam.HitKey = Random.Range(0, m_EventDataList.Length);
			}
		}

		if(m_SelectEffectObject != null)
		{
			m_SelectEffectObject.SetActive(false);
		}

		m_CloseParam = new CloseParameter();
	}

	/// <summary>
	/// 開く
	/// </summary>
	public override void Open(object arg)
	{
		base.Open(arg);

		// 背景を開く
		App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenBackground(true);
		// Resets m_IsStop before Flow starts, so a reopened dialog spins again.
		Initialize();
		StartCoroutine(Flow());
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public override object Close()
	{
		base.Close();
		App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseBackground();
		return m_CloseParam;
	}



	/// <summary>
	/// 流れ
	/// </summary>
	private IEnumerator Flow()
	{
		// 少し待たないと無理
		yield return null;

		// ループ再生開始
		StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, MenuDefs.HashLoop));

		MasterData.MasterCharacterMessageData	messageData	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData(400101);
		// TouchUp, passed as the callback, is what eventually stops the free spin.
		StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.OpenMessageEx(messageData, true, TouchUp));

		// 最初はカッコ良く...
		yield return new WaitForSeconds(1f);

		int id							= 0;
		float interval					= 0.1f;
		float time						= 0f;
		// Advances one slot per 0.1 s; subtracting interval rather than zeroing keeps leftover
		// time, and at most one slot moves per frame.
		while(!m_IsStop)
		{
			time += Time.deltaTime;
			if(time < interval)
			{
				yield return null;
				continue;
			}
			id++;
			if(id >= m_EventDataList.Length)
			{
				id						= 0;
			}
			SetEventData(m_EventDataList[id]);
			time -= interval;
			yield return null;
		}

		// 止まる場所がある場合は、最初を合わせておく
		if(m_InitialParam != null && m_InitialParam.HitKey != -1)
		{
			// Starts the slowdown Length-1 slots before HitKey. Example: 8 slots and HitKey 3 give
			// 3-7 = -4, wrapped to 4; the last loop then steps 5,6,7,0,1,2,3, seven steps.
			int target				= m_InitialParam.HitKey-(m_EventDataList.Length-1);
			if(target < 0)
			{
				target				+= m_EventDataList.Length;
			}
			// Keeps spinning at full speed until the reel reaches that start slot.
			while(id != target)
			{
				time += Time.deltaTime;
				if(time < interval)
				{
					yield return null;
					continue;
				}
				id++;
				if(id >= m_EventDataList.Length)
				{
					id					= 0;
				}
				SetEventData(m_EventDataList[id]);
				time -= interval;
				yield return null;
			}
		}

		// 終了
		PlayStopButtonEffect();

		MasterData.MasterCharacterMessageData	messageData2	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData(400201);
		// The reel holds still until the message change finishes, so the slowdown starts only
		// after it.
		yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.ChangeMessage(messageData2, false, null));

		time			= 0f;
		// Each step lengthens the next wait by 0.05 s: with 8 slots the seven steps take
		// 0.1+0.15+…+0.4 = 1.75 s.
		float addInterval= 0.05f;
		while(id!=m_InitialParam.HitKey)
		{
			time += Time.deltaTime;
			if(time < interval)
			{
				yield return null;
				continue;
			}
			id++;
			if(id >= m_EventDataList.Length)
			{
				id						= 0;
			}
			SetEventData(m_EventDataList[id]);
			time -= interval;
			interval += addInterval;
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		// 終了アニメ
		int hashClose					= Animator.StringToHash("Decide");
		SoundUtil.PlaySE("SE_Lilizabeth_decide");
		yield return StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, hashClose));

		// Here id equals HitKey, so this is the entry the reel stopped on; a missing roulette row
		// skips the description.
		MasterData.MasterRouletteLilizabethData	reelData	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetLilizabethRouletteData(m_EventDataList[m_InitialParam.HitKey]);
		if(reelData != null)
		{
			MasterData.MasterBoardItemData	boardData	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(reelData.BoardItemId);
			string eventDescription		= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.LilizabethMessage, boardData.DescriptionId);
			yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.ChangeMessage(string.Empty, eventDescription, true));
		}

		if(m_SelectEffectObject != null)
		{
			m_SelectEffectObject.SetActive(true);
		}
		if(m_SelectEffectObject != null)
		{
			m_SelectEffectObject.SetActive(false);
		}

		// きったらmessagewindowを閉じる
		yield return StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.CloseMessage());

		// 選択したイベントのインデックスを返す
		m_CloseParam.EventId		= GetReelIdToBoardId(m_EventDataList[id]);

		// 終了演出(お助け)
		GameObject prefabClose		= App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_Liliza_decision") as GameObject;
		App.SingletonMonoBehaviour<EffectManager>.Instance.Create(prefabClose);

		// EventId must be set before this call, because Close hands m_CloseParam back.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// リリザベスリールからボードアイテムへ変換テーブルを参照して返す
	/// </summary>
	private int GetReelIdToBoardId(int eventData)
	{
		// Returns BoardItemId only when both the roulette row and its board item exist, so 0
		// stands for no result.
		MasterData.MasterRouletteLilizabethData	lilReel	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetLilizabethRouletteData(eventData);
		if(lilReel != null)
		{
			MasterData.MasterBoardItemData			boardItem	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(lilReel.BoardItemId);
			if(boardItem != null)
			{
				return lilReel.BoardItemId;
			}
		}

		return 0;
	}

	/// <summary>
	/// リールデータのセット
	/// </summary>
	private void SetEventData(int eventData)
	{
		// When the roulette row or board item is missing, shows a fallback label with the failing
		// id and the LilEvent_00 icon.
		MasterData.MasterRouletteLilizabethData	lilReel	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetLilizabethRouletteData(eventData);
		if(lilReel != null)
		{
			MasterData.MasterBoardItemData			boardItem	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(lilReel.BoardItemId);
			if(boardItem != null)
			{
				m_EventNameText.text	= App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, boardItem.NameId);
				m_IconSelecter.Apply(lilReel.TextureName);
			}else
			{
				m_EventNameText.text	= string.Format("ボードだめ<{0}>", lilReel.BoardItemId);
				m_IconSelecter.Apply("LilEvent_00");
			}
		}else
		{
			m_EventNameText.text	= string.Format("リースダメ<{0}>", eventData);
			m_IconSelecter.Apply("LilEvent_00");
		}
	}

	/// <summary>
	/// 停止ボタンのエフェクトを再生
	/// </summary>
	private void PlayStopButtonEffect()
	{
		// ボタンエフェクト
		GameObject prefabSelectEffect					= App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_button_push") as GameObject;
		GameObject inst									= App.SingletonMonoBehaviour<EffectManager>.Instance.Create(prefabSelectEffect);
		Camera cameraDlg								= App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
		// Maps the stop button from the dialog camera into screen space, then into the UI effect
		// camera's world space, so the effect lands over the button.
		Vector3 selectPos								= cameraDlg.WorldToScreenPoint(m_StopButton.transform.position);
		inst.transform.position							= GameCameraControllerUtil.GetUIEffectCamera().ScreenToWorldPoint(selectPos);
	}

	/// <summary>
	/// タッチアップ
	/// </summary>
	private void TouchUp()
	{
		// Runs as a coroutine so the stop flag can be set a frame later.
		StartCoroutine(TouchAction());
	}

	private IEnumerator TouchAction()
	{
		if(m_TouchPleaseText != null)
		{
			m_TouchPleaseText.gameObject.SetActive(false);
		}

		if(m_StopButton != null)
		{
			m_StopButton.interactable	= false;
		}

		// アイドルアニメーションを開始
		StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, MenuDefs.HashIdle));

		yield return null;

		// Set one frame after the idle animation starts; Flow checks it once per frame in its
		// first loop.
		m_IsStop						= true;
	}
}
