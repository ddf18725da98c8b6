/*
 * Builds the board shop's horizontal table from a server lineup. Every row gets the same purchase
 * flag and playback callbacks, and each row's CallBack points at UpdateContents so a purchase in
 * any cell refreshes the table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// テーブルビュー
public class BoardShopScroll : UITableViewHorizontalController<BoardShopItemData>
{

	// 初期化をする
	public virtual void LoadData( bool canBuy,NWShopLineup.LineupInfo[] lineup,System.Action setPlaying, System.Func<bool> isPlaying)
	{
		// 初期化
		m_TableData = new List<BoardShopItemData>();
		// null じゃなかったら
		if(lineup != null){
		// A null or empty lineup leaves an empty table, which is still initialized and updated
		// below.
		int count = lineup.Length;
		if ( lineup.Length > 0 ){
			for( int i = 0 ; i < count ; ++i ){
					BoardShopItemData dat = new BoardShopItemData();
					// The parameterless constructor has already looked up master data for id -1;
					// this replaces it with data built from the lineup entry.
					dat.MasterData = new MasterData.MasterShopItemsData(lineup[i]);
					// Both ranks at -1 keep the rank fields neutral; BoardShopItem does not read
					// them.
					dat.UnlockRank = -1;
					dat.CityRank = -1;
					dat.CanBuy = canBuy;
					dat.CallBack = new Action( UpdateContents );

					dat.SetPlaying = setPlaying;
					dat.IsPlaying = isPlaying;

				m_TableData.Add( dat );
			}
		}
		}
		
		// 更新する
		InitializeContents();
		// 更新する
		UpdateContents();
	}
}

public class BoardShopItemData
{
	public MasterData.MasterShopItemsData	MasterData;	// マスターデータ
	public int								CityId;

	public int								UnlockRank = -1;//解除ランク

	public int								UnlockUserRank = -1;//解除ユーザーランク
	public int								CityRank = -1;	//都市ランク
	public int								LimitedTime;	//時限時刻

	/// <summary>
	/// CityShopItem treats any value above 0 as an active sale limit compared against BuyCount.
	/// </summary>
	public int								LimitNum = 0;	//販売制限（0で制限なし）
	public int								BuyCount = 0;	//購入数

	public bool								CanBuy = true;	//現状、どちらかといえば都市アイテム向きの扱い

	//コールバック
	public Action CallBack = null;

	public Action SetPlaying;
	public Func<bool> IsPlaying;

	//簡略化のため登録。使いたくないやつは未登録
	public Action<System.Object>		ClickAction = null;		//クリック時
	public Action<System.Object>		LongPressAction = null;	//長押し時

	public BoardShopItemData(int id = -1,
	                          int unlockRank = -1, int cityRank = -1, Action callback = null, bool canBuy = true)
	{
		MasterData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterShopItemsData(id);

		UnlockRank = unlockRank;
		CityRank = cityRank;
		CanBuy = canBuy;
		LimitNum = 0;
		BuyCount = 0;

		CallBack = callback;
	}
}
