using UnityEngine;

namespace SoundControl
{
    /// <summary>
    /// One sound that SoundManager started; it is added as a component per sound. No audio is
    /// played here: the player keeps the state the game reads (clip, volume, playing, paused) and
    /// its place in the play-limit lists and in its source group until it stops.
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        private SoundManager.SoundPlayingInfo m_playingInfo;
        private bool m_isPlaying;
        private bool m_isPause;
        private bool m_loop;

        private FadeType m_fadeType;
        private float m_fadeStartVolume;
        private float m_fadeTargetVolume;
        private float m_fadeTime;
        private float m_fadeElapsed;
        private bool m_isFading;

        public string clipName { get; private set; }
        public SoundManager.Category clipCategory { get; private set; }
        public string clipGroup { get; private set; }
        public int priority { get; private set; }
        public float volume { get; set; }

        /// <summary>
        /// False while paused, as with AudioSource.isPlaying.
        /// </summary>
        public bool isPlaying { get { return m_isPlaying && !m_isPause; } }

        public void Play(AudioClipParameter clipParameter, bool loopFlag, SoundManager.SoundPlayingInfo playingInfo)
        {
            clipName = clipParameter.name;
            clipCategory = clipParameter.clipCategory;
            clipGroup = clipParameter.clipGroup;
            priority = clipParameter.priopity;
            volume = 1.0f;
            m_loop = loopFlag;
            m_playingInfo = playingInfo;
            m_playingInfo.Initialize(this);
            m_playingInfo.soundSourceGroup.Add(this);
            m_isPlaying = true;
        }

        /// <summary>
        /// Sync (parent given) follows the guide object as its child; the 3D settings only shape
        /// how a real source would sound, so they are not kept.
        /// </summary>
        public void Play3D(AudioClipParameter clipParameter, bool loopFlag, Transform parent, bool attach, SoundManager.SoundPlayingInfo playingInfo)
        {
            if (parent != null)
            {
                transform.SetParent(parent, false);
            }
            Play(clipParameter, loopFlag, playingInfo);
        }

        /// <summary>
        /// Leaves the play-limit lists and the group and removes this component. Stopping twice
        /// does nothing more.
        /// </summary>
        public void Stop()
        {
            if (!m_isPlaying)
            {
                return;
            }
            m_isPlaying = false;
            m_isFading = false;
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.RemoveLink(this, m_playingInfo.soundPlayerLink);
            }
            m_playingInfo.soundSourceGroup.Remove(this);
            Destroy(this);
        }

        public void Pause(bool pause)
        {
            m_isPause = pause;
        }

        /// <summary>
        /// Moves the volume to the target over time seconds; PlayStop and Stop stop the sound when
        /// the fade ends. A time of 0 or less applies at once.
        /// </summary>
        public void FadeVolume(FadeType type, float targetVolume, float time)
        {
            m_fadeType = type;
            m_fadeStartVolume = volume;
            m_fadeTargetVolume = targetVolume;
            m_fadeTime = time;
            m_fadeElapsed = 0.0f;
            m_isFading = true;
            if (time <= 0.0f)
            {
                EndFade();
            }
        }

        private void EndFade()
        {
            m_isFading = false;
            volume = m_fadeTargetVolume;
            if (m_fadeType != FadeType.VolumeChange)
            {
                Stop();
            }
        }

        /// <summary>
        /// A one-shot sound ends on the frame after it starts: there is no clip to play out.
        /// </summary>
        void Update()
        {
            if (!m_isPlaying || m_isPause)
            {
                return;
            }
            if (m_isFading)
            {
                m_fadeElapsed += Time.deltaTime;
                if (m_fadeElapsed >= m_fadeTime)
                {
                    EndFade();
                    return;
                }
                volume = Mathf.Lerp(m_fadeStartVolume, m_fadeTargetVolume, m_fadeElapsed / m_fadeTime);
            }
            if (!m_loop)
            {
                Stop();
            }
        }
    }
}
