using System;

namespace MasterData
{
    /// <summary>
    /// 駅伝マスタルートデータ《CityTestControllerで読んでるので削除できないです》
    /// </summary>
    [Serializable]
    public class MasterEkidenRouteData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 駅伝グループ
        /// </summary>
        public int RouteGroup;
        /// <summary>
        /// 次にいくルート
        /// </summary>
        public int RouteNext;
        /// <summary>
        /// 都市ID
        /// </summary>
        public int CityId;
    }
}
