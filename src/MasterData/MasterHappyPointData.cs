/*
 * Serializable pair of ints, defaulting to 0 and 1 on construction.
 */
using System;

namespace MasterData
{
    /// <summary>
    /// ハッピーポイントマスタ
    /// </summary>
    [Serializable]
    public class MasterHappyPointData    
	{
        public int AppleMax = 0;
        public int LowerLimit = 1;
	}
}
