/*
 * Builds the city shop's horizontal table from a server lineup. Each entry's unlock rank, time
 * limit, sale limit and buy count are copied into a row together with the city's id and rank, and
 * the rows are then ordered by unlock rank.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// テーブルビュー
public class CityShopItemScroll : UITableViewHorizontalController<BoardShopItemData>
{
	protected override void Awake()
	{
		base.Awake();
	}

	// 初期化そのん２
	public virtual void LoadData( MasterData.MasterCityData data,NWShopLineup.LineupInfo[] lineup,
	  							  int cityId, int cityRank,bool canBuy,System.Action setPlaying , System.Func<bool> isPlaying)
	{
		// 初期化
		m_TableData = new List<BoardShopItemData>();
		// null じゃなかったら
		if(lineup != null){
		int count = lineup.Length;
		if ( lineup.Length > 0 ){
			for( int i = 0 ; i < count ; ++i ){
					BoardShopItemData dat = new BoardShopItemData();
					dat.MasterData = new MasterData.MasterShopItemsData(lineup[i]);
					
					dat.UnlockRank = lineup[i].unlock_rank;
					dat.LimitedTime = lineup[i].limited_time;
					dat.LimitNum = lineup[i].sale_limit;
					dat.BuyCount = lineup[i].buy_count;
					dat.CityId = cityId;
					dat.CityRank = cityRank;
					
					dat.CanBuy = canBuy;
					dat.CallBack = new Action( UpdateContents );

					dat.SetPlaying = setPlaying;
					dat.IsPlaying = isPlaying;

				m_TableData.Add( dat );
			}
			
			// ランクでソートをかける
			m_TableData.Sort( ( x, y ) =>
                              x.UnlockRank.CompareTo( y.UnlockRank ) );
		}
		}
		
		// 更新する
		InitializeContents();
		// 更新する
		UpdateContents();
		
		// チュートリアル時はスクロールを殺す
		if( App.SingletonMonoBehaviour<TutorialManager>.Instance != null && App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			CachedScrollrect.enabled = false;
		}
	}
}
