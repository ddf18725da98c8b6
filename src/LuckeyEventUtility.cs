/*
 * Picks lucky event ids at random, either by two fixed splits or by a weighted draw without
 * replacement over a list of lottery entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckeyEventUtility
{
	public static int GetEventIdPresent1()
	{
		// Range with ints yields 0 to 99, so ids 3 and 2 each have a 50% chance.
		int rnd = Random.Range(0, 100);
		if(rnd < 50)
		{
			return 3;
		}
		return 2;
	}
	public static int GetEventIdPresent2()
	{
		int rnd = Random.Range(0, 100);
		if(rnd < 50)
		{
			return 4;
		}
		// The split is 0-49 for 4 (50%), 50-89 for 1 (40%) and 90-99 for 5 (10%).
		if(rnd < 90)
		{
			return 1;
		}
		return 5;
	}

	public static int GetEventIdOther(List<LuckeyEventWindow.LuckeyEventLotteryData> dataList)
	{
		if(dataList == null || dataList.Count == 0)
		{
			return -1;
		}

		//最大値を出しておく
		int valueMax = 0;
		foreach(LuckeyEventWindow.LuckeyEventLotteryData data in dataList)
		{
			valueMax += data.LotteryValue;
		}
		//ランダムで値を取ってくる
		int value = Random.Range(0, valueMax);
		Debug.Log(string.Format("max={0} value={1}", valueMax, value));
		//順番に確率の塊を増やしていき、当たった枠をチェックする
		LuckeyEventWindow.LuckeyEventLotteryData eventData = null;
		int checkValueMax = 0;
		foreach(LuckeyEventWindow.LuckeyEventLotteryData data in dataList)
		{
			checkValueMax += data.LotteryValue;
			if(value < checkValueMax)
			{
				eventData = data;
				break;
			}
		}

		//万が一いなかったら一番後ろを返す
		if(eventData == null)
		{
			// With a total of 0, Range(0, 0) returns 0, no entry matches, and the last entry is
			// taken.
			eventData = dataList[dataList.Count - 1];
		}
		//リストから選ばれたアイテムを消去しておく
		dataList.Remove(eventData);
		
		return eventData.EventId;
	}
}
