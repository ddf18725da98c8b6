/*
 * Runs a checkpoint cell on the board. Initialize looks up the checkpoint settings by the grid's
 * eventParamId and places a character under the cell. Execute runs when a piece stops here and
 * ExecuteTouch when the cell is tapped; both branch on the checkpoint type. Each branch fetches
 * state from the server and waits on m_IsLoading, then opens a dialog and waits on m_isNowDisp,
 * which the dialog's close callback clears. After a stop with contents to show, Delivery and
 * Receive play a joy motion and move the profile's current checkpoint to the next one, while
 * WeekDelivery stays put.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チェックポイントのマス.
/// グリッドイベントからスタートする想定.
/// </summary>
public class GridCheckPointEvent : GridEvent
{
	/// <summary>
	/// Empty parent that CreateCharacter makes under this cell; ChangeOpenState shows or hides it,
	/// which also hides the instantiated body beneath it.
	/// </summary>
	private GameObject m_CharacterObject = null;			// キャラクターのオブジェクト
	private Animator m_CharacterAnimator = null;			// キャラクターのアニメ
	/// <summary>
	/// Replaced in Initialize by the master lookup for this grid's eventParamId.
	/// </summary>
	private MasterData.MasterCheckPointData m_CheckPointData = new MasterData.MasterCheckPointData();		// チェックポイントの設定データ
	/// <summary>
	/// Set by each Open...Window coroutine and cleared by that dialog's close callback. Execute and
	/// ExecuteTouch poll it to wait until the dialog closes, and ExecuteTouch will not start while
	/// it is set.
	/// </summary>
	private bool m_isNowDisp = false;						// 何か情報を出しているか
	/// <summary>
	/// Only ChangeOpenState writes this. It starts false, so the checkpoint counts as closed until
	/// that method opens it.
	/// </summary>
	private bool m_IsOpen = false;							// 開放されているか
	/// <summary>
	/// True while a Call...Info coroutine is waiting on the server; each of them clears it on every
	/// path, including failure.
	/// </summary>
	private bool m_IsLoading = false;						// 通信中か
	/// <summary>
	/// True while PlayJoyMotion runs; Execute polls it before advancing the checkpoint.
	/// </summary>
	private bool m_IsAnimation = false;						// アニメーション再生中か
	/// <summary>
	/// The delivery fetches reset this and the two counts below to 0 before each request, so a
	/// failed request leaves 0 and no window opens.
	/// </summary>
	private int m_ContentsId = 0;							// 配布物のId
	private int m_AllDeliveryCount = 0;						// 全体配布物レベル
	private int m_SoloDeliveryCount = 0;					// 個人配布物レベル
	/// <summary>
	/// CallCheckPointReceiveInfo resets this and the three fields below to 0 before each request;
	/// on success it fills all four from the response.
	/// </summary>
	private int m_ReceiveContentsId;						// 報酬のId
	private int m_ReceiveNum;								// 報酬の残り回数
	private int m_ReceiveLaps;								// ループ数
	private int m_ReceiveUp;								// レワード倍率


	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="gridData"></param>
	public override void Initialize( MasterData.MasterMapGridData gridData )
	{
		// Must run first: CreateCharacter reads GridData.pos, which the base class stores here.
		base.Initialize( gridData );

		// チェックポイントデータをもらう
		m_CheckPointData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCheckPointData( gridData.eventParamId );

		// Needs m_CheckPointData already loaded, because the prefab, scale and offset depend on
		// its type and CharacterId.
		CreateCharacter();
	}

    /// <summary>
    /// Puts the character back into Idle2 whenever this component is enabled, but only for an open
    /// WeekDelivery checkpoint, so its idle pose holds when the object returns.
    /// </summary>
    private void OnEnable()
    {
        //旗艦キャラの待機状態を変更
        if (m_CheckPointData.CheckPointType == GameDefs.CheckPointType.WeekDelivery && m_IsOpen) {
            m_CharacterAnimator.Play("Idle2");
        }

    }

    /// <summary>
    /// 実行.
    /// </summary>
    /// <returns></returns>
    public override IEnumerator Execute()
	{
		// Cleared first so the wait loops below start from a known state.
		m_isNowDisp = false;

		// Delivery: when open, fetch the delivery state, count the stop for missions, then show
		// the window, play the joy motion and advance. When closed, show a message instead.
		if ( m_CheckPointData.CheckPointType == GameDefs.CheckPointType.Delivery )
		{
			if ( m_IsOpen )
			{
				// チェックポイントの情報を取得
				yield return StartCoroutine( CallCheckPointDeliveryInfo() );
				while ( m_IsLoading ) yield return null;

				// ミッション用にチェックポイント停止カウント
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_StopCheckPoint( m_CheckPointData.Id );

				// m_ContentsId stays 0 when the request failed or the server returned 0. The
				// mission stop is still counted, but there is no window, no joy motion and no
				// advance.
				if ( m_ContentsId > 0 )
				{
					// ウィンドウを開ける
					yield return StartCoroutine( OpenDeliveryWindow(true) );
					while ( m_isNowDisp ) yield return null;

					// 喜び再生
					yield return StartCoroutine( PlayJoyMotion() );
					while ( m_IsAnimation ) yield return null;

					// 配布達成済み
					// 次のチェックポイントを開通させる
					SwapCheckPoint();
				}
			}
			else
			{
				// 閉鎖されています
				String titleClose = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 3301001 );
				// The message text takes two names: placeholder 0 is this checkpoint's name and
				// placeholder 1 is the name of the checkpoint in CheckPointNext.
				String messageClose = String.Format( App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home, 3301002 )
					, App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.CheckPointName, m_CheckPointData.Id )
					, App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.CheckPointName, m_CheckPointData.CheckPointNext ) );
				// OpenMessageWindow returns after one frame, so the loop that follows is what
				// holds Execute until the dialog closes.
				yield return StartCoroutine( OpenMessageWindow( titleClose, messageClose ) );
				while ( m_isNowDisp ) yield return null;
			}
		}
		else if ( m_CheckPointData.CheckPointType == GameDefs.CheckPointType.Receive )
		{
			// Receive follows the same pattern as Delivery, keyed on m_ReceiveContentsId.
			if ( m_IsOpen )
			{
				// チェックポイントの情報を取得
				yield return StartCoroutine( CallCheckPointReceiveInfo() );
				while ( m_IsLoading ) yield return null;

				// ミッション用にチェックポイント停止カウント
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_StopCheckPoint( m_CheckPointData.Id );

				// The receive window is given openStatus true here. The closed branch below passes
				// false without fetching, so the window gets whatever the receive fields last
				// held, or 0.
				if ( m_ReceiveContentsId > 0 )
				{
					// ウィンドウを開ける
					yield return StartCoroutine( OpenReceiveWindow( true ) );
					while ( m_isNowDisp ) yield return null;

					// 喜び再生
					yield return StartCoroutine( PlayJoyMotion() );
					while ( m_IsAnimation ) yield return null;

					// 次のチェックポイントを開通させる
					SwapCheckPoint();
				}
			}
			else
			{
				// ウィンドウを開ける
				yield return StartCoroutine( OpenReceiveWindow( false ) );
				while ( m_isNowDisp ) yield return null;
			}
		}
		else if(m_CheckPointData.CheckPointType == GameDefs.CheckPointType.WeekDelivery ){
			// WeekDelivery only acts when open, and it never plays the joy motion or calls
			// SwapCheckPoint. A closed WeekDelivery stop does nothing.
			if(m_IsOpen){
				// チェックポイントの情報を取得
				yield return StartCoroutine(CallWeekCheckPointDeliveryInfo());
				while(m_IsLoading) yield return null;

				// ミッション用にチェックポイント停止カウント
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_StopCheckPoint(m_CheckPointData.Id);

				if(m_ContentsId > 0 ){
					// ウィンドウを開ける
					yield return StartCoroutine(OpenWeekDeliveryWindow(true));
					while(m_isNowDisp) yield return null;

					//喜び再生は行わない
				}
			}
		}
		else
		{
			// Any other checkpoint type ends at once, without the trailing frame.
			yield break;
		}

		yield return null;
	}


	/// <summary>
	/// トラップ実行.
	/// </summary>
	/// <returns></returns>
	public override IEnumerator ExecuteTrap()
	{
		yield return null;
	}


	/// <summary>
	/// グリッドをタップした時
	/// </summary>
	/// <returns></returns>
	public override IEnumerator ExecuteTouch(bool isNowStop, float tapInterval)
	{
		// どれかウィンドウ開いて居たら無視
		if ( m_isNowDisp == true || m_IsLoading == true ) yield break;

		// Reached only when no dialog or request is active, because of the guard above.
		m_isNowDisp = false;

		// Unlike Execute, a tap does not count a mission stop, and it passes isNowStop through to
		// the window. The open and closed branches do the same thing: fetch, then show the window
		// if contents exist.
		if ( m_CheckPointData.CheckPointType == GameDefs.CheckPointType.Delivery )
		{
			if ( m_IsOpen )
			{
				// チェックポイントの情報を取得
				yield return StartCoroutine( CallCheckPointDeliveryInfo() );
				while ( m_IsLoading ) yield return null;

				if ( m_ContentsId > 0 )
				{
					// ウィンドウを開ける
					yield return StartCoroutine( OpenDeliveryWindow(isNowStop) );
					while ( m_isNowDisp ) yield return null;
				}
			}
			else
			{
				// A closed Delivery checkpoint still fetches and shows the delivery window on tap,
				// whereas a stop on it shows the closed message.
				yield return StartCoroutine( CallCheckPointDeliveryInfo() );
				while ( m_IsLoading ) yield return null;

				if ( m_ContentsId > 0 )
				{
					// ウィンドウを開ける
					yield return StartCoroutine( OpenDeliveryWindow(isNowStop) );
					while ( m_isNowDisp ) yield return null;
				}
			}
		}
		else if ( m_CheckPointData.CheckPointType == GameDefs.CheckPointType.WeekDelivery )
		{
			// WeekDelivery taps behave the same whether open or closed.
			if ( m_IsOpen )
			{
				yield return StartCoroutine( CallWeekCheckPointDeliveryInfo() );
				while ( m_IsLoading ) yield return null;
				
				if ( m_ContentsId > 0 )
				{
					// ウィンドウを開ける
					yield return StartCoroutine( OpenWeekDeliveryWindow(isNowStop) );
					while ( m_isNowDisp ) yield return null;
				}
			}
			else
			{
				yield return StartCoroutine( CallWeekCheckPointDeliveryInfo() );
				while ( m_IsLoading ) yield return null;
				
				if ( m_ContentsId > 0 )
				{
					// ウィンドウを開ける
					yield return StartCoroutine( OpenWeekDeliveryWindow(isNowStop) );
					while ( m_isNowDisp ) yield return null;
				}

			}
		}
		else
		{
			// Receive and any other type do nothing on tap.
			yield break;
		}

		yield return null;
	}


	public override IEnumerator ExecuteNPC( CharacterPieceBase charcterPiece )
	{
		yield return null;
	}


	/// <summary>
	/// 解放状態を変更する
	/// </summary>
	/// <param name="state"></param>
	public void ChangeOpenState( bool state )
	{
        // For WeekDelivery the state argument is ignored. The checkpoint is always opened, its
        // character shown and Idle2 played.
        if (m_CheckPointData.CheckPointType == GameDefs.CheckPointType.WeekDelivery) {
            m_IsOpen = true;
            m_CharacterObject.SetActive(true);
            m_CharacterAnimator.Play("Idle2");
            return;
        }

		if ( state )
		{
			m_IsOpen = true;
			m_CharacterObject.SetActive( true );
            if (m_CharacterAnimator != null) {
                // Animator state names are case-sensitive, and this CharacterId uses "Idle" while
                // every other id uses "idle". PlayJoyMotion uses the same rule.
                if (m_CheckPointData.CharacterId == 300002) {
                    m_CharacterAnimator.Play("Idle");
                } else {
                    m_CharacterAnimator.Play("idle");
                }
            }

		}
		else
		{
			m_IsOpen = false;
			// Closing only hides the character; the Animator is left as it is.
			m_CharacterObject.SetActive( false );
		}
	}


	/// <summary>
	/// チェックポイント設定情報を取得する
	/// </summary>
	/// <returns></returns>
	public MasterData.MasterCheckPointData GetCheckPointData()
	{
		return m_CheckPointData;
	}


	public int GetCheckPointNumber()
	{
		return m_CheckPointData.Id;
	}


	/// <summary>
	///  次のチェックポイントに更新する
	/// </summary>
	private void SwapCheckPoint()
	{
		// A WeekDelivery checkpoint never changes the profile's current checkpoint.
		if(m_CheckPointData.CheckPointType == GameDefs.CheckPointType.WeekDelivery ){
			return;
		}

		if ( m_CheckPointData != null )
		{
			// Moves the profile's current checkpoint to CheckPointNext from the master data.
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowCheckPointNumber( m_CheckPointData.CheckPointNext );
		}

		// 再表示
		FieldMapController fieldMap = App.SingletonMonoBehaviour<FieldMapController>.Instance;
		// Redraws the map's checkpoint grids for the new current checkpoint.
		fieldMap.RefleshCheckPointGrids();
	}


	/// <summary>
	/// Same as the overload above, but the caller supplies the target checkpoint number.
	/// </summary>
	private void SwapCheckPoint( int nextCheckPoint )
	{
		if ( m_CheckPointData.CheckPointType == GameDefs.CheckPointType.WeekDelivery )
		{
			return;
		}

		App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowCheckPointNumber( nextCheckPoint );

		// 再表示
		FieldMapController fieldMap = App.SingletonMonoBehaviour<FieldMapController>.Instance;
		fieldMap.RefleshCheckPointGrids();
	}


	/// <summary>
	/// キャラクターを作成
	/// </summary>
	private void CreateCharacter()
	{
		// On an early return here or on a missing prefab below, both character fields stay null.
		if ( m_CheckPointData == null || App.SingletonMonoBehaviour<FieldMapController>.Instance == null ) return;

		if ( m_CheckPointData.CheckPointType == GameDefs.CheckPointType.WeekDelivery )
		{
			// WeekDelivery uses the "FLAGSHIP" body and a parent stretched only on x (1.08).
			GameObject charObject = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource( ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "FLAGSHIP" ) as GameObject;
			if ( charObject == null ) return;
			
			GameObject objBase = new GameObject();
			objBase.transform.localScale = new Vector3( 1.08f, 1f, 1f );
			objBase.transform.parent = transform;
			objBase.name = "CheckPointCharacter_" + m_CheckPointData.CharacterId.ToString();
			m_CharacterObject = objBase;
			
			// The body sits 2 units deep in local z under the parent.
			GameObject objChar = GameObject.Instantiate( charObject );
			objChar.transform.parent = objBase.transform;
			Vector3 pos = Vector3.zero;
			pos.z = 2f;
			objChar.transform.localPosition = new Vector3( pos.x, pos.y, pos.z );
			objChar.transform.localScale = Vector3.one;

			// アニメーター取得
			m_CharacterAnimator = objChar.GetComponent< Animator >();
			
			// 立ち位置をちょっと奥に置く
			pos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition( GridData.pos.x, GridData.pos.y );
			// Depth grows with world y, then gets a small push back. For example, world y 2 gives
			// z = 2 * 5 + 1.25 = 11.25.
			pos.z = pos.y * 5f;
			pos.z = pos.z + 1.25f;
			transform.localPosition = pos;

            //Scale変更によってMapControllerの設定がずれることがあるので手動で設定
            m_CharacterAnimator.Play("Idle2");
        } else {
			// Other types load the body named "NPC" followed by CharacterId, so id 12 would load
			// "NPC12".
			GameObject charObject = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource( ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "NPC"+m_CheckPointData.CharacterId.ToString() ) as GameObject;
			if ( charObject == null ) return;

			GameObject objBase = new GameObject();
			// The parent is shrunk to 0.28 on x and y, and the body below is shifted left by 3 and
			// up by 0.25 in that scaled space.
			objBase.transform.localScale = new Vector3( 0.28f, 0.28f, 1f );
			objBase.transform.parent = transform;
			objBase.name = "CheckPointCharacter_" + m_CheckPointData.CharacterId.ToString();
			m_CharacterObject = objBase;

			GameObject objChar = GameObject.Instantiate( charObject );
			objChar.transform.parent = objBase.transform;
			//NPCキャラのスケール調整を行う
            Vector3 pos = Vector3.zero;
			pos.z = 2f;
			objChar.transform.localPosition = new Vector3( pos.x-3, pos.y+0.25f, pos.z );
			objChar.transform.localScale = Vector3.one;

			// アニメーター取得
			m_CharacterAnimator = objChar.GetComponent< Animator >();
			
			// 立ち位置をちょっと奥に置く
			pos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition( GridData.pos.x, GridData.pos.y );
			pos.z = pos.y * 5f;
			// Same depth rule as above with a smaller push: world y 2 gives z = 10.25.
			pos.z = pos.z + 0.25f;
			transform.localPosition = pos;
		}

	}
	

	/// <summary>
	/// チェックポイントの配布物情報を取得
	/// </summary>
	/// <returns></returns>
	IEnumerator CallCheckPointDeliveryInfo()
	{
		// グリッド情報取得
		m_IsLoading = true;

		// 初期化
		m_ContentsId = 0;
		// Zeroing before the request means a failure or a skipped request leaves m_ContentsId at
		// 0, so callers skip the window.
		m_AllDeliveryCount = 0;
		m_SoloDeliveryCount = 0;   
		     
		//ゲームサーバーにリクエストを送る
		int nwHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestCheckPointDeliveryInfo() );
		// A handle of 0 means no request was queued; the zeroed fields then stand as the result.
		if ( nwHandle != 0 )
		{
			// Polls once per frame until the request completes.
			while ( App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( nwHandle ) == false )
			{
				yield return null;
			}
			// 答えをもらう
			NetworkRequestCheckPointDeliveryInfo res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( nwHandle )as NetworkRequestCheckPointDeliveryInfo;
            // Fields and profile are updated only when a response object exists and reports
            // Success.
            if (res != null && res.response.result_code == NetworkDefine.RPCDataResponse.ResultCode.Success)
			{
				m_ContentsId = res.response.contents_id;
				m_AllDeliveryCount = res.response.all_delivery_count;
				m_SoloDeliveryCount = res.response.solo_delivery_count;

				// プロフィールに書く
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowCheckPointDelivery( m_ContentsId, m_SoloDeliveryCount, m_AllDeliveryCount );
			}
		}
		// Cleared on every path, so the callers' while (m_IsLoading) loops always end.
		m_IsLoading = false;

		yield return null;
	}


	/// <summary>
	/// チェックポイントの報酬情報を取得
	/// </summary>
	/// <returns></returns>
	IEnumerator CallCheckPointReceiveInfo()
	{
		// グリッド情報取得
		m_IsLoading = true;

		// 初期化
		m_ReceiveContentsId = 0;
		m_ReceiveNum = 0;
		m_ReceiveLaps = 0;
		m_ReceiveUp = 0;

		//ゲームサーバーにリクエストを送る
		int nwHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestCheckPointReceiveInfo( m_CheckPointData.Id ) );
		// Same flow as the delivery fetch, but sends this checkpoint's Id with the request.
		if ( nwHandle != 0 )
		{
			while ( App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( nwHandle ) == false )
			{
				yield return null;
			}
			// 答えをもらう
			NetworkRequestCheckPointReceiveInfo res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( nwHandle ) as NetworkRequestCheckPointReceiveInfo;
            if (res != null && res.response.result_code == NetworkDefine.RPCDataResponse.ResultCode.Success)
			{
				m_ReceiveContentsId = res.response.contents_id;
				m_ReceiveNum = res.response.receive_num;
				m_ReceiveLaps = res.response.laps;
				m_ReceiveUp = res.response.reward_up;

				// Only the lap count is written to the profile.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowCheckPointLaps( m_ReceiveLaps );
			}
		}
		m_IsLoading = false;

		yield return null;
	}


	/// <summary>
	/// チェックポイントの配布物情報を取得
	/// </summary>
	/// <returns></returns>
	IEnumerator CallWeekCheckPointDeliveryInfo(){
		// グリッド情報取得
		m_IsLoading = true;
		
		// 初期化
		m_ContentsId = 0;
		m_AllDeliveryCount = 0;
		m_SoloDeliveryCount = 0;   
		
		//ゲームサーバーにリクエストを送る
		int nwHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCheckPointDeliveryInfo());
		// Sends the same delivery request as CallCheckPointDeliveryInfo.
		if(nwHandle != 0){
			while(!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(nwHandle)){
				yield return null;
			}
			// 答えをもらう
			NetworkRequestCheckPointDeliveryInfo res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(nwHandle)as NetworkRequestCheckPointDeliveryInfo;
            // Only contents id and solo count are read here. m_AllDeliveryCount keeps its reset
            // value 0, and that 0 is what goes to the profile.
            if (res != null && res.response.result_code == NetworkDefine.RPCDataResponse.ResultCode.Success) {
				m_ContentsId = res.response.contents_id;
				m_SoloDeliveryCount = res.response.solo_delivery_count;

				// プロフィールに書く
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetNowCheckPointDelivery(m_ContentsId,m_SoloDeliveryCount,m_AllDeliveryCount);
			}
		}
		m_IsLoading = false;
		
		yield return null;
	}

	/// <summary>
	/// メッセージウィンドウを表示.
	/// </summary>
	/// <returns></returns>
	IEnumerator OpenMessageWindow( string title, string message )
	{
		// Raised before opening, so the caller's wait loop holds until endCallback runs.
		m_isNowDisp = true;

		// OKを表示するが処理はないEmptyDecide
		MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
		// A single button whose label comes from global text 103; closing the dialog only clears
		// m_isNowDisp.
		customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Global, 103 );

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( title, message, null, customParam );

		MenuDialogManager.OnDialogClose endCallback = delegate ( System.Object arg )
		{
			m_isNowDisp = false;
			return;
		};

		// Uses the system dialog id with the custom title and message; endCallback runs when it
		// closes.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.SysDialogStart, endCallback, openParam );

		// Returns after one frame while the dialog stays open; the caller does the waiting.
		yield return null;
	}


	/// <summary>
	/// チェックポイント用の配布物ウィンドウ.
	/// </summary>
	/// <returns></returns>
	IEnumerator OpenDeliveryWindow( bool isNowStop = false )
	{
		// Raised before opening; the close callback lowers it, and the caller's loop waits on it.
		m_isNowDisp = true;

		// Dialogで表示する情報を組み立てる
		CheckPointDeliveryWindow.OpenParameter customParam = new CheckPointDeliveryWindow.OpenParameter();
		customParam.NowDisplayCheckPointId = m_CheckPointData.Id;
		customParam.TargetDeliveryContentsId = m_ContentsId;
		customParam.NowAllAchievedAmount = m_AllDeliveryCount;
		customParam.NowMyAchievedAmount = m_SoloDeliveryCount;
		// Packs the cell position into one number: x times 1000 plus y, so cell (3, 17) gives
		// 3017. This holds while y stays below 1000. OpenWeekDeliveryWindow packs it the same way.
		customParam.NowMapId = GridData.pos.x * 1000 + GridData.pos.y;
		// Execute passes true; ExecuteTouch passes on whatever isNowStop it was given.
		customParam.IsNowStop = isNowStop;


		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam );

		MenuDialogManager.OnDialogClose endCallback = delegate ( System.Object arg )
		{
			m_isNowDisp = false;
			return;
		};

		// The dialog reads everything from customParam; title and message are left empty.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CheckPointDelivery, endCallback, openParam );

		yield return null;
	}	


	/// <summary>
	/// チェックポイント用の報酬ウィンドウ.
	/// </summary>
	/// <returns></returns>
	IEnumerator OpenReceiveWindow( bool openStatus )
	{
		// Same open-and-wait pattern as OpenDeliveryWindow, using the fields filled by
		// CallCheckPointReceiveInfo.
		m_isNowDisp = true;

		// Dialogで表示する情報を組み立てる
		CheckPointReceiveWindow.OpenParameter customParam = new CheckPointReceiveWindow.OpenParameter();
		customParam.NowDisplayCheckPointId = m_CheckPointData.Id;
		customParam.TargetDeliveryContentsId = m_ReceiveContentsId;
		// False when Execute stops on a closed Receive checkpoint; true after a fetch on an open
		// one.
		customParam.OpenStatus = openStatus;

		customParam.NowLoopNum = m_ReceiveLaps;
		customParam.ReceiveCount = m_ReceiveNum;
		customParam.ReciveUpCount = m_ReceiveUp;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam );

		MenuDialogManager.OnDialogClose endCallback = delegate ( System.Object arg )
		{
			m_isNowDisp = false;
			return;
		};

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CheckPointReceive, endCallback, openParam );

		yield return null;
	}

	/// <summary>
	/// チェックポイント用のウィークミッション配布ウィンドウ.
	/// </summary>
	/// <returns></returns>
	IEnumerator OpenWeekDeliveryWindow(bool isNowStop = false){
		// Dialogで表示する情報を組み立てる
		m_isNowDisp = true;
		
		// Unlike the regular delivery window, this one carries no all-player count.
		CheckPointWeekDeliveryWindow.OpenParameter customParam = new CheckPointWeekDeliveryWindow.OpenParameter();
		customParam.NowDisplayCheckPointId = m_CheckPointData.Id;
		customParam.TargetDeliveryContentsId = m_ContentsId;
		customParam.NowMyAchievedAmount = m_SoloDeliveryCount;
		customParam.NowMapId = GridData.pos.x * 1000 + GridData.pos.y;
		customParam.IsNowStop = isNowStop;
		
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty,string.Empty,null,customParam);
		
		MenuDialogManager.OnDialogClose endCallback = delegate(System.Object arg){
			m_isNowDisp = false;
			return;
		};

		// The close callback clears m_isNowDisp, which ends the caller's wait.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CheckPointWeekDelivery,endCallback,openParam);		

		yield return null;
	}


	/// <summary>
	/// 喜びモーション再生
	/// </summary>
	/// <returns></returns>
	IEnumerator PlayJoyMotion()
	{
		// Execute waits on this flag before SwapCheckPoint, so the map refresh comes after the
		// motion.
		m_IsAnimation = true;

		// Fires the Joy trigger. The particle effect below is optional and is skipped when the map
		// controller or its prefab is missing.
		m_CharacterAnimator.SetTrigger( "Joy" );
		//喜びモーションに合わせてパーティクルを出す
		if(App.SingletonMonoBehaviour<FieldMapController>.Instance != null && App.SingletonMonoBehaviour<FieldMapController>.Instance.PrefabCheckPointArrival != null ){
			// The effect is parented to the animated body at its origin, so it follows the
			// character.
			GameObject effect = GameObject.Instantiate( App.SingletonMonoBehaviour<FieldMapController>.Instance.PrefabCheckPointArrival );
			effect.transform.parent = m_CharacterAnimator.transform;
			effect.transform.localPosition = new Vector3( 0f, 0f, 0f );
			effect.transform.localScale = Vector3.one;
			//子供のエフェクトを取る
			ParticleSystem [] particle = effect.GetComponentsInChildren< ParticleSystem >();
			// isAlive starts true so the wait loop runs at least once.
			bool isAlive = true;
			bool isLooping = false;
			if ( particle != null && particle.Length > 0 ){
				for ( int i = 0; i < particle.Length; ++i ){
					// Plays every child particle system at 2.5 times speed, shortening the wait
					// below.
					particle[ i ].playbackSpeed = 2.5f;
					if ( particle[ i ].loop ){
						isLooping = true;
					}
				}

				// A looping system stays alive indefinitely, so when any child loops the wait is
				// skipped and the effect is destroyed at once.
				if ( isLooping == false ){
					while ( isAlive ){
						isAlive = false;
						for ( int i = 0; i < particle.Length; ++i ){
							if ( particle[ i ].IsAlive() ){
								isAlive = true;
								break;
							}
						}
						// Checks once per frame until no child particle system is alive.
						yield return null;
					}
				}
				// Reached only when the effect has at least one particle system. An effect with
				// none is not destroyed here.
				GameObject.Destroy( effect.gameObject );
			}
		}

        // Returns to idle with the same case rule as ChangeOpenState.
        if (m_CharacterAnimator != null) {
            if (m_CheckPointData.CharacterId == 300002) {
                m_CharacterAnimator.Play("Idle");
            } else {
                m_CharacterAnimator.Play("idle");
            }
        }

        // Waits 0.3 seconds after switching to idle before clearing m_IsAnimation and letting
        // Execute go on.
        yield return new WaitForSeconds(0.3f);

        //待機状態に戻る
        m_IsAnimation = false;

		yield return null;
	}

}
