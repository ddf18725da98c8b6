/*
 * Asset that describes one playable sound. It holds the clip, the category and group whose
 * play-count limits apply to it, its priority within those limits, and its 3D playback settings.
 */
using UnityEngine;

namespace SoundControl
{
    //サウンドパラメータ

    public class AudioClipParameter : ScriptableObject
    {
        public AudioClip audioClip = null;
        public SoundManager.Category clipCategory;
        /// <summary>
        /// Names the limit-list group; a name with no group setting is unlimited.
        /// </summary>
        [HideInInspector]
        public string clipGroup;

        /// <summary>
        /// Passed as the priority to both the category and the group limit checks when the sound is
        /// played.
        /// </summary>
        public int priopity = 0;

        public AudioSource3DSoundParameter[] se3DParameter;

        [System.Serializable]
        public class AudioSource3DSoundParameter
        {
            public float dopplerLevel;

            public float spread;

            public AudioRolloffMode mode;

            public float minDistance;

            public float maxDistance;

            public AnimationCurve customRolloffCurve;

            public AnimationCurve spatialBlendCurve;

            public AnimationCurve reverbZoneMixCurve;

            public AnimationCurve spreadCurve;
        }

        // 2,3D再生のブレンド設定 0:2D再生 1:3D再生
        public float spatialBlendIn3D = 1.0f;


    }

}
