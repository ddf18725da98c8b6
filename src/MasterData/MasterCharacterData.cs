namespace MasterData
{
    /// <summary>
    /// Character master row. It holds only asset names for the head texture, the full texture and
    /// the talk prefab.
    /// </summary>
    [System.Serializable]
    public class MasterCharacterData
    {
        /// <summary>
        /// ID.
        /// </summary>
        public int Id;
        /// <summary>
        /// ヘッドテクスチャNAME
        /// </summary>
        public string HeadTextureName;
        /// <summary>
        /// フルテクスチャNAME
        /// </summary>
        public string FullTextureName;
        /// <summary>
        /// トークプレハブNAME
        /// </summary>
        public string TalkPrefavName;
    }
}
