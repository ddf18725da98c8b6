using System;
using static MenuDefs;

namespace MasterData
{
    /// <summary>
    /// Shop item row. The sale and limited end times are kept as raw strings and are not parsed
    /// here.
    /// </summary>
    [Serializable]
    public class MasterCordeShopItemsData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// タイプ
        /// </summary>
        public ItemType Type;

        /// <summary>
        /// 支払金額タイプ
        /// </summary>
        public MenuDefs.PaymentType PriceType;
        /// <summary>
        /// 価格
        /// </summary>
        public int Price;
        /// <summary>
        /// ショップ.
        /// </summary>
        public int ShopId;
        /// <summary>
        /// セール終了日時
        /// </summary>
        public string SaleEndTime;
        /// <summary>
        /// 期間限定終了日時
        /// </summary>
        public string LimitedEndTime;
        /// <summary>
        /// New表示.
        /// </summary>
        public bool IsNew;
        /// <summary>
        /// セール表示.
        /// </summary>
        public bool IsSale;
        /// <summary>
        /// 期間限定表示.
        /// </summary>
        public bool IsLimited;
        /// <summary>
        /// 表示状態
        /// </summary>
        public int State;

        /// <summary>
        /// 商品タイプ
        /// </summary>
        public enum ItemType
        {
            /// <summary>
            /// Stored as ints: Single is 0 and Seriese is 1. Reordering the values would change the
            /// meaning of the stored data.
            /// </summary>
            Single,
            Seriese,
            Corde = Single,     // コーデ1着
        }
    }
}
