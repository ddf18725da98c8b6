/*
 * Two coroutines wrap recycle-shop server calls in the same sequence: issue a request, poll once
 * per frame until it is done, copy the response, destroy the request handle, refresh the header's
 * user data, then pass the copy or null to the callback. The trade call also shows a processing
 * indicator for the whole exchange and, on a zero result code, applies the received crystal or
 * board to local user data and mission counters before saving.
 */
using UnityEngine;
using System.Collections;

public class RecyclingShopAPI
{
	public static IEnumerator CallShopLineupGet(int excute, System.Action<object> endCallback)
	{
		NetworkRequestRecycleLineupGet.Response resData = null;

		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestRecycleLineupGet(excute));
		// A zero handle means no request was issued; the header is not refreshed and the callback
		// receives null.
		if (handle != 0)
		{
			// 待機
			while(App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false) yield return null;

			var res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestRecycleLineupGet;
			if ( res != null && res.response != null)
			{
				// The response is copied before Destroy releases the request, so the callback gets
				// its own copy.
				resData = res.response.Copy();
			}
			// 通信データの破棄
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);

			HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
			header.UpdateUserDataDisplay(AreaDefs.Region.Non);
		}

		if ( endCallback != null )
		{
			endCallback(resData);
		}
	}

	public static IEnumerator CallTradeAPI(RecycleShopItemData data, System.Action<object> endCallback)
	{
		// インジケーターを出す
		MenuIndicator indicator = null;
		if (App.SingletonMonoBehaviour<MenuSysManager>.Instance != null)
		{
			indicator = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator();

			if (indicator != null)
			{
				indicator.Show(MenuIndicator.Types.Processing);
			}
		}

		NetworkRequestRecycleTrade.Response resData = null;

		// data must be non-null; its ShopItemId selects the entry to trade.
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestRecycleTrade(data.ShopItemId));
		if (handle != 0)
		{
			// 待機
			while(App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false) yield return null;

			var res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestRecycleTrade;
			if ( res != null && res.response != null)
			{
				if (res.response.result_code == 0) {
					var type = MenuUtility.GetRewardItemType(data.Id);
					// Only types 5 and 6 are added locally; any other type is still saved but gets
					// no local item or mission update.
					switch(type){
					case 5:	// 交換したのがクリスタル
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData (data.Id, data.Amount);
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, data.Id, data.Amount); // ●クリスタル取得時
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Exchange (MissionDefs.ItemType.Crystal, data.Id); // ●クリスタル交換時
						break;
					case 6:		// 交換したのがボード
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem (data.Id, data.Amount);
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get (MissionDefs.ItemType.Board, data.Id, data.Amount); // ●ボード取得時
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Exchange (MissionDefs.ItemType.Board, data.Id); // ●ボード交換時
						break;
					}
					App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
				}

				// The copy is passed on whatever the result code, so the callback has to check it.
				resData = res.response.Copy();
			}
			// 通信データの破棄
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);

			HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
			header.UpdateUserDataDisplay(AreaDefs.Region.Non);
		}

		// The indicator is hidden before the callback runs, including when no request was issued.
		if (indicator != null)
		{
			indicator.Hide(MenuIndicator.Types.Processing);
		}

		if ( endCallback != null )
		{
			endCallback(resData);
		}

		yield break;
	}

}
