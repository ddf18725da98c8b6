/*
 * Debug IMGUI panel for sound playback. A button starts the setting load and both clip set loads.
 * Once the resource manager returns both clip lists, the panel draws a grid of play buttons per
 * clip, a grid of controls for each player those buttons returned, and master BGM and SE sliders.
 * Players are kept in m_SoundPlayers between calls, and null entries are pruned at the start of
 * every OnGUI call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サウンド再生テスト用
/// </summary>
public class SoundTest : MonoBehaviour
{
    //------------------------------------------------------------------------------.
    // Inspector members.
    //------------------------------------------------------------------------------.
    [SerializeField]
    private GameObject m_soundActor = null;
    
    // Main methods ###############################################
    Vector2 m_soundClipScrollPosition;
    /// <summary>
    /// Scroll offsets are fields because BeginScrollView returns the new position, which must be
    /// passed back in on the next OnGUI call.
    /// </summary>
    Vector2 m_soundPlayerScrollPosition;

    // 再生中のプレイヤー
    List<SoundControl.SoundPlayer> m_SoundPlayers = new List<SoundControl.SoundPlayer>();

    /// <summary>
    /// GUI描画（デバッグ用）
    /// </summary>
    void OnGUI()
    {
        // サウンドプレイヤーの削除
        m_SoundPlayers.RemoveAll(obj => obj == null);

        // OnGUI is called for several events per frame, and the button returns true only on the
        // click event, so the three loads start once per click as separate coroutines.
        if( GUILayout.Button("LoadSound") )
        {
            StartCoroutine(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSettingData());
            StartCoroutine(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSoundData("sound_clips_title", true));
            StartCoroutine(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSoundData("sound_clips_game", false));
        }

        List<UnityEngine.Object> titleClips = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResources(ResourceCategory.SoundData, "sound_clips_title");
        List<UnityEngine.Object> gameClips = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResources(ResourceCategory.SoundData, "sound_clips_game");

        // Until both clip lists exist, only the load button is drawn.
        if (!ReferenceEquals(titleClips, null) && !ReferenceEquals(gameClips, null))
        {
            m_soundClipScrollPosition = GUILayout.BeginScrollView(m_soundClipScrollPosition, GUIStyle.none);
            int next = 0;

            // Two passes in one shared scroll view: card 0 draws the title clips and card 1 the
            // game clips.
            for(int card = 0; card < 2; card++)
            {
                List<UnityEngine.Object> clips;
                if(card == 0)
                {
                    clips = titleClips;
                }
                else
                {
                    clips = gameClips;
                }

                int max = clips.Count;
                next = 0;

                SoundControl.SoundPlayer newSoundPlayer = null;

                // Clips are laid out three per row. For example, with 7 clips, next runs 0 to 2,
                // then 3 to 5, then 6, giving rows of 3, 3 and 1.
                while (next < max)
                {
                    GUILayout.BeginHorizontal();
                    for(int q = 0; q < 3 && next < max; q++, next++)
                    {
                        // A play button pressed during this event returns a player, which is added
                        // to the tracked list. Otherwise null comes back and nothing is added.
                        newSoundPlayer = OnSoundPlayGUI(clips[next].name);

                        if (newSoundPlayer != null)
                        {
                            m_SoundPlayers.Add(newSoundPlayer);
                        }
                    }
                    GUILayout.EndHorizontal();
                }
            }

            GUILayout.EndScrollView();

            next = 0;

            m_soundPlayerScrollPosition = GUILayout.BeginScrollView(m_soundPlayerScrollPosition, GUIStyle.none);

            // The tracked players use the same three-per-row layout.
            while(next < m_SoundPlayers.Count)
            {
                GUILayout.BeginHorizontal();
                for (int q = 0; q < 3 && next < m_SoundPlayers.Count; q++, next++)
                {
                    OnControlPlayer(m_SoundPlayers[next]);
                }
                GUILayout.EndHorizontal();
            }

            GUILayout.EndScrollView();

            GUILayout.Label("MasterVolumeBGM");
			// The slider returns the value for this event, and writing it back on every call keeps
			// the master volume in step with the slider within 0 to 1.
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmVolume = GUILayout.HorizontalSlider(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmVolume, 0f, 1f);

            GUILayout.Label("MasterVolumeSE");
            App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SeVolume = GUILayout.HorizontalSlider(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SeVolume, 0f, 1f);
        }
    }

    /// <summary>
    /// Draws a titled box with one button per play mode for the clip label. At most one button is
    /// pressed per event, so c holds that call's player, or null when no button was pressed.
    /// </summary>
    private SoundControl.SoundPlayer OnSoundPlayGUI(string soundLabel)
    {
        SoundControl.SoundPlayer c = null;

        GUILayout.BeginVertical(soundLabel, "window");
        if (GUILayout.Button("Play(BGM)"))
        {
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmPlay(soundLabel, 1.0f);
        }
        if (GUILayout.Button("Play(JINGLE)"))
        {
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.JinglePlay(soundLabel);
        }
        if (GUILayout.Button("Play(VOICE)"))
        {
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.VoicePlay(soundLabel);
        }
        if (GUILayout.Button("Play(SYSTEM)"))
        {
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SystemPlay(soundLabel);
        }
        if (GUILayout.Button("Play(SE)"))
        {
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay(soundLabel, false);
        }
        if (GUILayout.Button("Play3D(ActorSync)"))
        {
            // The three 3D buttons all play from the inspector-set m_soundActor and differ only in
            // the Se3DType passed.
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.Se3DPlay(m_soundActor, soundLabel, SoundControl.Se3DType.Sync);
        }
        if (GUILayout.Button("Play3D(ActorAsync)"))
        {
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.Se3DPlay(m_soundActor, soundLabel, SoundControl.Se3DType.Async);
        }
        if (GUILayout.Button("Play3D(Attach)"))
        {
            c = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.Se3DPlay(m_soundActor, soundLabel, SoundControl.Se3DType.Attach);
        }
        GUILayout.EndVertical();

        return c;
    }

    private void OnControlPlayer(SoundControl.SoundPlayer soundPlayer)
    {
        // A null player draws nothing.
        if(soundPlayer != null)
        {
            GUILayout.BeginVertical(soundPlayer.clipName, "window");
            if (GUILayout.Button("Stop"))
            {
                soundPlayer.Stop();
            }
            if (GUILayout.Button("FadeIn(Player)"))
            {
                // FadeIn and FadeOut differ only in the target value, 1.0 or 0.0, passed with
                // VolumeChange. FadeStop passes FadeType.Stop instead.
                soundPlayer.FadeVolume(SoundControl.FadeType.VolumeChange, 1.0f, 2.0f);
            }
            if (GUILayout.Button("FadeOut(Player)"))
            {
                soundPlayer.FadeVolume(SoundControl.FadeType.VolumeChange, 0.0f, 2.0f);
            }
            if (GUILayout.Button("FadeStop(Player)"))
            {
                soundPlayer.FadeVolume(SoundControl.FadeType.Stop, 0.0f, 2.0f);
            }
            if (GUILayout.Button("FadeIn(Group)"))
            {
                // Group buttons act on the whole SE category through the manager, not on this
                // player. FadeOut(Group) and FadeStop(Group) differ only in the last argument,
                // false or true.
                App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.FadeIn(SoundControl.SoundManager.Category.SE, 1.0f, 0.0f);
            }
            if (GUILayout.Button("FadeOut(Group)"))
            {
                App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.FadeOut(SoundControl.SoundManager.Category.SE, 1.0f, false);
            }
            if (GUILayout.Button("FadeStop(Group)"))
            {
                App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.FadeOut(SoundControl.SoundManager.Category.SE, 1.0f, true);
            }
            GUILayout.Label("SoundVolume");
            // The per-player volume is written back on each call, like the master sliders.
            soundPlayer.volume = GUILayout.HorizontalSlider(soundPlayer.volume, 0f, 1f);
            GUILayout.EndVertical();
        }
    }
}
