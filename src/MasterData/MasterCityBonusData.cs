/*
 * Holds one bonus entry, an ID plus a list of item/value pairs, and makes an independent deep copy
 * of it through Clone.
 */
using UnityEngine;
using System;

namespace MasterData
{
    /// <summary>
    /// カテゴリ計算ボーナスマスタデータ。
    /// </summary>
    [Serializable]
    public class MasterCityBonusData
    {
        [Serializable]
        public class ItemData
        {
            public int ItemId;
            public int Value;
        }

        /// <summary>
        /// ID.
        /// </summary>
        public int Id;

        public ItemData[] ItemList;

        /// <summary>
        /// Builds a new instance with fresh ItemData objects, so edits to the copy never reach this
        /// entry; ItemList must be non-null, since its Length is read first.
        /// </summary>
        public MasterCityBonusData Clone()
        {
            MasterCityBonusData tmp = new MasterCityBonusData();
            tmp.Id = Id;
            tmp.ItemList = new ItemData[ItemList.Length];
            for (int i = 0; i < ItemList.Length; i++)
            {
                tmp.ItemList[i] = new ItemData();
                tmp.ItemList[i].ItemId = ItemList[i].ItemId;
                tmp.ItemList[i].Value = ItemList[i].Value;
            }
            return tmp;
        }
    }
}
