/*
 * Opens the board item shop for this cell. Execute, run on arrival, and ExecuteTouch, run on a
 * tap, both lead to OpenItemShopWindow, which fetches this cell's lineup from the server and opens
 * the shop dialog over a menu background. m_isNowDisp is set while a dialog is up and cleared by
 * its close callback, and the callers poll it to wait. If the board item manager reports the shop
 * closed, arriving shows a one-button notice instead, and a tap opens the shop with buying turned
 * off. While a tutorial is active, neither entry point does anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MasterData;
using UnityEngine;

/// <summary>
/// アイテムショップのグリッド.
/// </summary>
public class GridItemshopEvent : GridEvent
{
	private bool m_isNowDisp = false;				// 表示中か
	private float m_timer = 0f;						// 表示までの時間カウント
	private bool m_isLineupGet = false;				// ラインナップ取得済みか
	/// <summary>
	/// Lineup from the last successful fetch; it starts empty and is shown again if a later request
	/// is not queued.
	/// </summary>
	private NWShopLineup.LineupInfo[] m_ShopLineup = new NWShopLineup.LineupInfo[0];


	public override void Initialize( MasterData.MasterMapGridData gridData )
	{
		base.Initialize( gridData );


	}


	/// <summary>
	/// 実行.
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Execute()
	{
        // Arriving during the PlayerExtMove state does nothing.
        if (App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.state == GameSugorokuPartController.State.PlayerExtMove)
        {
            yield break;
        }

        if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsShopClosedItem)
        {
            // Not a coroutine: it opens the notice and returns, and the wait loop below holds
            // until the notice closes.
            OpenClosedMessageWindow();
        }
        else
        {
			if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() ){
				// チェックポイントでの会話のチュートリアルが存在する。
				// チュートリアルを見て、ショップ画面までに入る会話演出がなくなってしまうケースがあった
				// ので、チュートリアル中だったら、チュートリアルグリッドを呼ばないようにする
				yield break;
			}

            // Uses the default isArrive of true, so buying is allowed unless the shop is closed.
            yield return StartCoroutine(OpenItemShopWindow());
        }

        while (m_isNowDisp) yield return null;        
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
	public override IEnumerator ExecuteTouch( bool isNowStop, float tapInterval )
	{
		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() ){
			// チェックポイントでの会話のチュートリアルが存在する。
			// チュートリアルを見て、ショップ画面までに入る会話演出がなくなってしまうケースがあった
			// ので、チュートリアル中だったら、チュートリアルグリッドを呼ばないようにする
			yield break;
		}

		// isNowStop becomes isArrive, so a tap while the piece is not stopped here opens the shop
		// as view-only.
		yield return StartCoroutine( OpenItemShopWindow( isNowStop ) );
		while ( m_isNowDisp ) yield return null;       
	}


	/// <summary>
	/// NPCが通過する場合
	/// </summary>
	/// <param name="charcterPiece"></param>
	/// <returns></returns>
	public override IEnumerator ExecuteNPC( CharacterPieceBase charcterPiece )
	{
		yield return null;
	}


    /// <summary>
    /// Shows the shop-closed text (home text 501007) with a single button; closing it clears
    /// m_isNowDisp.
    /// </summary>
    private void OpenClosedMessageWindow()
    {
        m_isNowDisp = true;

        MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
        customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
        String message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 501007);
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(String.Empty, message, null, customParam);

        MenuDialogManager.OnDialogClose endCallback = delegate (System.Object arg) 
        {
            m_isNowDisp = false;
            return;
        };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam);
    }


	/// <summary>
	/// アイテムショップを開ける
	/// </summary>
	/// <returns></returns>
	private IEnumerator OpenItemShopWindow( bool isArrive = true )
	{
		// Keeps a second window from opening while one is already up.
		if ( m_isNowDisp == true )
		{
			yield break;
		}

		bool canBuy = isArrive;
		if (App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsShopClosedItem)
        {
			canBuy = false;
        }

		m_isNowDisp = true;

		// Dialogで表示する情報を組み立てる
		int mapID = GridData.pos.x * 1000 + GridData.pos.y;
		
		// ラインナップ情報の取得
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestShopLineup( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, mapID ) );
		// With handle 0 no fetch happens, and the dialog opens with the lineup held in
		// m_ShopLineup.
		if ( handle != 0 )
		{
			while ( App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) == false )
			{
				yield return null;
			}

            NetworkRequestShopLineup res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestShopLineup;
			if ( res != null && res.response.result_code == NetworkDefine.RPCDataResponse.ResultCode.Success )
			{
				m_ShopLineup = res.response.lineup_list;
				// The request object is destroyed on both success and failure after its response
				// is read.
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( handle );
			}
			else
			{
				// On failure this clears m_isNowDisp and returns without opening the window.
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( handle );
				m_isNowDisp = false;
				yield break;
			}
		}

		// ウィンドウを開く
		BoardShopWindow.OpenParameter customParam = new BoardShopWindow.OpenParameter();
        //行軍中の場合には購入できない。
        customParam.CanBuy = canBuy;
		customParam.LineupData = m_ShopLineup;

		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam );


		// メニューのダイアログを削除
        MenuDialogManager.OnDialogClose endCallback = delegate (System.Object arg) 
		{
			m_isNowDisp = false;
			App.SingletonMonoBehaviour<GameMenuController>.Instance.CloseBackground();
			return;
		};

		// The background opened here is closed in endCallback, so the two stay paired with the
		// dialog's lifetime.
		App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenBackground( false );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.BoardItemShop, endCallback, openParam, false );		
	}
}
