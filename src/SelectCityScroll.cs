/*
 * Fills a city list table for one region of the player's current play world and lets callers
 * position its scrollbars. LoadData looks up the region's cities and resolves each display name
 * from the text master data. It wraps each city as a row that shares one callback, then rebuilds
 * and refreshes the table.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MasterData;
using static AreaDefs;

//===================================================================================================================
// クラス名 : SelectCityScroll
// 概  要   : 地域ごとのシティを表示・管理するスクロール
//===================================================================================================================
public class SelectCityScroll : UITableViewController<SelectCityData> {

	//----------------------------------------------------
	//初期化関連処理
	//----------------------------------------------------
	//------------------------------
	//初期化
	//------------------------------
    protected override void Awake() {
        base.Awake ();
	}

	/// <summary>
	/// スクロールバー位置制御
	/// </summary>
	public void SetScrollbarValue(float value) {
		// Does nothing before the scroll rect is cached. When both bars exist they get the same
		// value, which runs from 0 to 1 as with any Unity scrollbar.
		if (CachedScrollrect != null) {
			if (CachedScrollrect.horizontalScrollbar) {
				CachedScrollrect.horizontalScrollbar.value = value;				
			}
			if (CachedScrollrect.verticalScrollbar) {
				CachedScrollrect.verticalScrollbar.value = value;
			}
		}
	}
	/// <summary>
	/// 地域から抽出したシティをテーブル表示用データに変換して設定する
	/// </summary>
	public virtual void LoadData(AreaDefs.Region region, System.Action<object> callback) {
		MasterCityData[] masterCity = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityDataListFromRegion (
																			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld, 
																			region);
		m_TableData = new List<SelectCityData>();
		SelectCityData data;
		string nameKey = string.Empty;
		for (int i = 0; i < masterCity.Length; i++) {
			// Names come from the city-name text category keyed by NameId, and the rows keep the
			// order of the master data.
			nameKey = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText (MasterDataManager.TextCategory.CityName, masterCity [i].NameId,true);
			data = new SelectCityData (nameKey, masterCity[i].Id, callback);
			m_TableData.Add (data);
		}

		// テーブルスクロールの更新
		InitializeContents ();
		UpdateContents ();
	}
	/// <summary>
	/// 関連情報の破棄
	/// </summary>
	private void ReleaseData() {
		
	}
}
