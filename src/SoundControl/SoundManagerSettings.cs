/*
 * Asset read by SoundManager at load time. It sets a play-count limit per category and per named
 * group, and the starting BGM and SE volumes.
 */
using UnityEngine;



namespace SoundControl
{
    public class SoundManagerSettings : ScriptableObject
    {
        public ClipCategorySetting[] clipCategory;
        public ClipGroupSetting[] clipGroups;

        public float BgmVolume = 1f;
        public float SeVolume = 1f;
        
        [System.Serializable]
        public class ClipCategorySetting
        {
            public SoundManager.Category category;
            /// <summary>
            /// The default -1 is never equal to a player count that counts up from zero, so that
            /// entry sets no limit.
            /// </summary>
            public int limitCount = -1;
        }

        [System.Serializable]
        public class ClipGroupSetting
        {
            public string name;
            public int limitCount = -1;
        }
    }


}
