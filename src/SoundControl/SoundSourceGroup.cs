using System.Collections.Generic;

namespace SoundControl
{
    /// <summary>
    /// The players of one SoundManager category: its master volume, and stop, pause and fade for
    /// all of them at once. A player joins when it starts and leaves when it stops.
    /// </summary>
    public class SoundSourceGroup
    {
        private List<SoundPlayer> m_players = new List<SoundPlayer>();

        public float masterVolume { get; set; }

        /// <summary>
        /// The most recently started player that is still playing, or null.
        /// </summary>
        public SoundPlayer lastSoundPlayer { get { return m_players.Count > 0 ? m_players[m_players.Count - 1] : null; } }

        public SoundSourceGroup()
        {
            masterVolume = 1.0f;
        }

        public void Add(SoundPlayer player)
        {
            m_players.Add(player);
        }

        public void Remove(SoundPlayer player)
        {
            m_players.Remove(player);
        }

        public void Stop()
        {
            foreach (SoundPlayer player in m_players.ToArray())
            {
                player.Stop();
            }
        }

        public void Pause(bool pause)
        {
            foreach (SoundPlayer player in m_players)
            {
                player.Pause(pause);
            }
        }

        public void FadeInStart(float time, float startVolume)
        {
            foreach (SoundPlayer player in m_players.ToArray())
            {
                player.volume = startVolume;
                player.FadeVolume(FadeType.VolumeChange, 1.0f, time);
            }
        }

        public void FadeOutStart(FadeType type, float time)
        {
            foreach (SoundPlayer player in m_players.ToArray())
            {
                player.FadeVolume(type, 0.0f, time);
            }
        }
    }
}
