using System;

namespace MasterData
{
    /// <summary>
    /// コーデドレスポイントデータ
    /// </summary>
    [Serializable]
    public class MasterCordeDressPointData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// 境界値
        /// </summary>
        public int BorderValue;
        /// <summary>
        /// 評価表記
        /// </summary>
        public int Rank;

        /// <summary>
        /// 補正されているパラメータの表記
        /// </summary>
        public int[] CorrectTextId = new int[6];

        /// <summary>
        /// 補正されているパラメータの値
        /// </summary>
        public int[] ParameterCorrectValue = new int[6];
    }
}
