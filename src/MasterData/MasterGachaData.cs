/*
 * Defines gacha enums and a serializable gacha record whose button entries each pair a play type,
 * currency and price, with Copy giving a separate button instance.
 */
using System;
using UnityEngine;
using static GameDefs;

public class GachaDefs
{
    public enum GachaType
    {
        Normal = 0,
        Rare = 1,
    }

	/// <summary>
	/// Each member has an explicit numeric value, so reordering members does not change the numbers
	/// stored in data.
	/// </summary>
	public enum CurrencyType
    {
        Gem = 0,		//リンク石
        Ticket = 1,		//ガチャチケ
        FriendPoint = 2,	//フレンドポイント
    }

    public enum PlayType
    {
        Invalid = 0,
        Single = 1,
        Multi = 2,
    }
}

namespace MasterData
{
    [Serializable]
    public class MasterGachaData
    {
        [Serializable]
        public class GachaButtonData
        {
            public int GachaId;
            public int ButtonId;
            public GachaDefs.GachaType GachaType;
            public GachaDefs.PlayType PlayType;
            public GachaDefs.CurrencyType CurrencyType;
            public int Price;       // ガチャの代金。単発なら1回の値段。
            public int IsFree;      // フリーガシャ

            /// <summary>
            /// Copies every field into a new object; all of them are value types, so the copy
            /// shares no state with the original.
            /// </summary>
            public GachaButtonData Copy()
            {
                return new GachaButtonData()
                {
                    GachaId = GachaId,
                    ButtonId = ButtonId,
                    GachaType = GachaType,
                    PlayType = PlayType,
                    CurrencyType = CurrencyType,
                    Price = Price,
                    IsFree = IsFree,
                };
            }
        }

        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        //STRING型
        public string StartDate = string.Empty;   // ガチャの開始日
        public string EndData = string.Empty;     // ガチャの終了
        #region Constant members.

        // ガチャタイプ.
        public GachaDefs.GachaType Type;

        // レアリティごとの排出率.
        public float[] RarityRateList;

        // ガチャボタン
        public GachaButtonData[] ButtonDataList;

        #endregion
    }
}
