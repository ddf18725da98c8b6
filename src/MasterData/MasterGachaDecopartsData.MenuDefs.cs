using System;

namespace MasterData
{
    //==========================================================================
    [Serializable]
    public class MasterGachaDecopartsData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int MasterId;
        /// <summary>
        /// アイテムの種類
        /// </summary>
        public MenuDefs.ItemType ItemType;
        /// <summary>
        /// 入手割合。
        /// </summary>
        public float Percentage;
    }
}
