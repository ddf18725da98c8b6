/*
 * Central sound player kept alive across scenes: it owns one source group per category, applies
 * volumes per category range, and starts sounds only after the limit manager allows them.
 * LoadSettingData builds the limit manager from the settings asset and LoadSoundData loads clip
 * assets; until the settings load, every play call returns null. A play call looks up the
 * AudioClipParameter by name, runs the category and group checks, creates the linked list nodes,
 * and adds a SoundPlayer component that receives them. Category-wide stop, pause and fade calls go
 * through the SoundSourceGroup indexed by the enum value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;

namespace SoundControl
{

    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        /// <summary>
        /// Carries to a new SoundPlayer the source group it plays in and the link to its limit-list
        /// nodes.
        /// </summary>
        public class SoundPlayingInfo
        {
            public SoundPlayerLink soundPlayerLink { get; private set; }
            public SoundSourceGroup soundSourceGroup { get; private set; }

            public SoundPlayingInfo(SoundSourceGroup sourceGroup, SoundPlayerList.Data categoryData, SoundPlayerList.Data groupData)
            {
                soundSourceGroup = sourceGroup;
                soundPlayerLink = new SoundPlayerLink(categoryData, groupData);
            }

            /// <summary>
            /// Binds the player to both nodes; until then the nodes have no player to read a
            /// priority from or to stop.
            /// </summary>
            public void Initialize(SoundPlayer player)
            {
                soundPlayerLink.Initialize(player);
            }
        }


        // 制作中はリソースから取得。

        private SoundPlayLimitManager   m_playingLimitManager   = null;
        private SoundManagerSettings    m_settingFile           = null;
        private SoundSourceGroup[]      m_sourceGroups          = null;
        private Transform               m_3dSourcesRoot         = null;

        private int m_isLoadSoundAssetNum = 0;
        private bool m_isLoadSoundAsset = false;

        #region ConstantValue         
        // 音量
        private float m_bgmGroupVolume = 1.0f;
        private float m_voiceGroupVolume = 1.0f;
        private float m_seGroupVolume = 1.0f;

        #endregion

        #region ResourceAttribute
        private readonly string m_soundManagerSetting = "sound_settings";
        private readonly string m_soundDefaultAssetName = "sound_clips_title";

        private readonly string m_soundPresetDataDir = "PresetData";
        #endregion

        #region SoundSourceGroup
        public float BgmVolume
        {
            get { return m_bgmGroupVolume; }
            set
            {
                m_bgmGroupVolume = value;
                // Covers BGM and JINGLE, the enum values 0 and 1.
                for (int i = bgmCategoryBegin; i < bgmCategoryEnd; i++)
                {
                    m_sourceGroups[i].masterVolume = m_bgmGroupVolume;
                }
            }
        }
        public float VoiceVolume
        {
            get { return m_voiceGroupVolume; }
            set
            {
                m_voiceGroupVolume = value;
                for (int i = voiceCategoryStart; i < voiceCategoryEnd; i++)
                {
                    m_sourceGroups[i].masterVolume = m_voiceGroupVolume;
                }
            }
        }

        public float SeVolume
        {
            get { return m_seGroupVolume; }
            set
            {
                m_seGroupVolume = value;
                // Example: SYSTEM is 3 and SE_3D + 1 is 6, so groups 3, 4 and 5 (SYSTEM, SE,
                // SE_3D) get the SE volume.
                for (int i = seCategoryBegin; i < seCategoryEnd; i++)
                {
                    m_sourceGroups[i].masterVolume = m_seGroupVolume;
                }
            }
        }

        /// <summary>
        /// These ranges rely on the enum order; reordering Category changes which groups each
        /// volume reaches.
        /// </summary>
        private int bgmCategoryBegin    { get { return (int)Category.BGM; } }
        private int bgmCategoryEnd      { get { return (int)Category.JINGLE + 1; } }
        private int voiceCategoryStart  { get { return (int)Category.VOICE; } }
        private int voiceCategoryEnd    { get { return (int)Category.VOICE + 1; } }
        private int seCategoryBegin     { get { return (int)Category.SYSTEM; } }
        private int seCategoryEnd       { get { return (int)Category.SE_3D + 1; } }

        #endregion

        #region SoundManager Function
        protected override void OnAwake()
        {
            base.OnAwake();

            DontDestroyOnLoad(gameObject);

            Initialize();
        }

        private void Initialize()
        {
            // Counts every name including NONE, so seven groups are created; the categories cast
            // to indices 0 to 5, and NONE cast to -1 is outside the array.
            int sourceGroupNum = Enum.GetNames(typeof(Category)).Length;

            m_sourceGroups = new SoundSourceGroup[sourceGroupNum];

            for (int i = 0; i < sourceGroupNum; i++)
            {
                m_sourceGroups[i] = new SoundSourceGroup();
            }

            m_3dSourcesRoot = new GameObject("3DSourcesRoot").transform;
            m_3dSourcesRoot.transform.SetParent(transform);

            // Self-assignments push the stored defaults into the new groups through the setters,
            // so they must follow the group creation above.
            SeVolume = SeVolume;
            BgmVolume = BgmVolume;
        }

        public IEnumerator LoadSettingData()
        {
            var op = ResourceManager.Instance.LoadBuildInResouce(ResourceCategory.SoundData, m_soundPresetDataDir, m_soundManagerSetting);

            while (!op.isDone)
            {
                // Polls once per frame until the load finishes.
                yield return null;
            }

            // Every later line reads m_settingFile, so the resource must load as
            // SoundManagerSettings or a NullReferenceException follows.
            m_settingFile = ResourceManager.Instance.GetResource(ResourceCategory.SoundData, m_soundManagerSetting) as SoundManagerSettings;

            // Built only on the first call, so later calls reload volumes but keep the limits
            // already in force.
            if (m_playingLimitManager == null)
            {
                m_playingLimitManager = new SoundPlayLimitManager(m_settingFile.clipCategory, m_settingFile.clipGroups);
            }

            BgmVolume = m_settingFile.BgmVolume;
            SeVolume = m_settingFile.SeVolume;

            yield return null;
        }

        public void LoadBgmVolumeFromSettingData()
        {
            if( m_settingFile != null ){
                BgmVolume = m_settingFile.BgmVolume;
            }
        }
        public void LoadSeVolumeFromSettingData()
        {
            if( m_settingFile != null ){
                SeVolume = m_settingFile.SeVolume;
            }
        }
        public bool isLoadedSettingFile { get { return m_settingFile != null; } }

        public IEnumerator LoadSoundData(string soundAsset = "" ,bool isPresetData = true )
        {
            // Counts loads in flight: the loaded flag drops with the first of overlapping loads
            // and rises only when the last one finishes. Example: two loads start (count 1, then
            // 2), the first ends (1, still false), the second ends (0, true).
            if(m_isLoadSoundAssetNum == 0){
                m_isLoadSoundAsset = false;
            }
            m_isLoadSoundAssetNum++;

            string dirName = m_soundPresetDataDir;

            // An empty name loads the default title clip asset.
            if(soundAsset == string.Empty){
                soundAsset = m_soundDefaultAssetName;
            }

            ResourceManager.LoadAsyncOperation op = null;

            // Preset data comes from the built-in PresetData directory; otherwise the name goes to
            // the general resource load.
            if(isPresetData){
                op = ResourceManager.Instance.LoadBuildInResouce(ResourceCategory.SoundData, m_soundPresetDataDir, soundAsset);
            }else{
                op = ResourceManager.Instance.LoadResource(ResourceCategory.SoundData, soundAsset);
            }

            while(!op.isDone)
            {
                yield return null;
            }

            m_isLoadSoundAssetNum--;
            if(m_isLoadSoundAssetNum == 0){
                m_isLoadSoundAsset = true;
            }
            yield return null;
        }
        public string soundDefaultAssetName
        {
            get { return m_soundDefaultAssetName; }
        }
        public bool isLoadSoundAsset
        {
            get { return m_isLoadSoundAsset; }
        }
        
        /// <summary>
        /// Returns null when no resource of that name is loaded as an AudioClipParameter.
        /// </summary>
        private AudioClipParameter GetAudioClipData(string soundName)
        {
            return ResourceManager.Instance.GetResource(ResourceCategory.SoundData, soundName) as AudioClipParameter;
        }

        /// <summary>
        /// category picks the source group, while the limits use the clip's own category and group,
        /// so the two can differ, as in Se3DPlay.
        /// </summary>
        private SoundManager.SoundPlayingInfo CreateSoundPlayerInfo(SoundManager.Category category, AudioClipParameter clipParameter)
        {
            SoundPlayerList.Data categoryData = null;
            SoundPlayerList.Data groupData = null;

            if (m_playingLimitManager == null)
            {
                return null;
            }

            // Both checks run before either add, so a refusal leaves both lists untouched.
            if (!m_playingLimitManager.CheckCategory(clipParameter.clipCategory, clipParameter.priopity) ||
                !m_playingLimitManager.CheckGroup(clipParameter.clipGroup, clipParameter.priopity))

            {
                return null;        //登録限界
            }

            // Either add may stop the lowest-ranked player of a full list to make room.
            categoryData = m_playingLimitManager.AddCategory(clipParameter.clipCategory, clipParameter.priopity);
            groupData = m_playingLimitManager.AddGroup(clipParameter.clipGroup, clipParameter.priopity);

            return new SoundPlayingInfo(m_sourceGroups[(int)category], categoryData, groupData);
        }

        /// <summary>
        /// Does nothing until the settings have loaded.
        /// </summary>
        public void RemoveLink(SoundPlayer soundPlayer, SoundPlayerLink link)
        {
            if (m_playingLimitManager != null)
            {
                m_playingLimitManager.RemoveLink(soundPlayer, link);
            }
        }

        #endregion


        #region public function
        public static void Stop(SoundPlayer soundPlayer)
        {
            // Does nothing when no manager instance exists.
            if(SoundManager.Instance == null) return;

            if(null != soundPlayer){
                soundPlayer.Stop();
            }
        }

        public void Pause(SoundPlayer soundPlayer, bool pause)
        {
            if (null != soundPlayer)
            {
                soundPlayer.Pause(pause);
            }
        }

        public void FadeIn(SoundPlayer soundPlayer, float time, float startVolume = 0.0f)
        {
            if (soundPlayer != null)
            {
                // Starts from startVolume and fades to 1.0 over time seconds.
                soundPlayer.volume = startVolume;
                soundPlayer.FadeVolume(FadeType.VolumeChange, 1.0f, time);
            }
        }

        public void FadeIn(Category sourceId, float time, float startVolume = 0.0f)
        {
            m_sourceGroups[(int)sourceId].FadeInStart(time, startVolume);
        }

        public void FadeOut(SoundPlayer soundPlayer, float time, bool isStop)
        {
            if (soundPlayer != null)
            {
                soundPlayer.FadeVolume(isStop ? FadeType.PlayStop : FadeType.VolumeChange, 0.0f, time);
            }
        }

        public void FadeOut(Category sourceId, float time, bool isStop)
        {
            m_sourceGroups[(int)sourceId].FadeOutStart(isStop ? FadeType.PlayStop : FadeType.VolumeChange, time);
        }

        public bool IsPlaying(SoundPlayer soundPlayer)
        {
            bool isPlaying = false;
            if (soundPlayer != null)
            {
                isPlaying = soundPlayer.isPlaying;
            }
            return isPlaying;
        }

        #endregion

        #region BGM

        public SoundPlayer BgmPlay(string soundName, float crossFadeTime = 0)
        {
            // Returns null when the user has BGM turned off; a missing UserDataManager counts as
            // on.
            if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null && 
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataBgmSetting() == false)
            {
                return null;
            }

            SoundPlayer lastBgm = m_sourceGroups[(int)Category.BGM].lastSoundPlayer;

            // Asking for the clip that was last started returns null without touching the current
            // BGM.
            if (lastBgm != null &&
                    lastBgm.clipName == soundName)
            {
                return null;
            }

            // The current BGM group is faded out with the stop type before the new player is
            // created, and the new player is then faded in from zero over the same crossFadeTime.
            FadeOut(Category.BGM, crossFadeTime, true);
            SoundPlayer bgmPlayer = Play(Category.BGM, soundName, true);

            FadeIn(bgmPlayer, crossFadeTime);

            return bgmPlayer;
        }
        public void BgmStop()
        {
            m_sourceGroups[(int)Category.BGM].Stop();
        }

        public void BgmPause(bool sw)
        {
            Pause(Category.BGM, sw);
        }

        public void BgmFadeOut(float fadeOutTime, bool isStop)
        {
            FadeOut(Category.BGM, fadeOutTime, isStop);
        }

        #endregion


        //<!-- System Manager SE Control -->
        #region System


        public SoundPlayer SystemPlay(string cueName)
        {
            // Unlike the other play methods, this one is not gated by a user setting.
            return Play(Category.SYSTEM, cueName);
        }

        public void SystemPause(bool sw)
        {
            Pause(Category.SYSTEM, sw);
        }

        public void SystemStop()
        {
            m_sourceGroups[(int)Category.SYSTEM].Stop();
        }

        #endregion


        #region SE

        public SoundPlayer SePlay(string cueName, bool loopFlag = false)
        {
            if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null && 
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataSeSetting() == false)
            {
                return null;
            }

            // Gated by the SE user setting; a missing UserDataManager counts as on.
            return Play(Category.SE, cueName, loopFlag);
        }

        public void SePause(bool sw)
        {
            Pause(Category.SE, sw);
        }

        public void SeStop()
        {
            m_sourceGroups[(int)Category.SE].Stop();
        }

        public SoundPlayer Se3DPlay(GameObject guideObject, string cueName, Se3DType type = Se3DType.Sync)
        {
            if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null && 
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataSeSetting() == false)
            {
                return null;
            }

            AudioClipParameter clipParameter = GetAudioClipData(cueName);

            if (clipParameter == null)
            {
                return null;
            }

            // Plays in the SE_3D source group, while the limits follow the clip's own category.
            SoundPlayingInfo playingInfo = CreateSoundPlayerInfo(Category.SE_3D, clipParameter);

            if (playingInfo == null)
            {
                return null;
            }

            SoundPlayer player = null;
            Transform parentObjectTransform = null;

            switch (type)
            {
                // OneShot puts the player on guideObject itself, so it lives and moves with that
                // object.
                case Se3DType.OneShot:
                    player = guideObject.AddComponent<SoundPlayer>();
                    break;

                default:
                    // Other types get a new SoundActor object; Sync parents it to guideObject,
                    // while Attach passes no parent and sets the flag that Play3D receives.
                    GameObject playerObject = new GameObject("SoundActor");
                    player = playerObject.AddComponent<SoundPlayer>();

                    if (type == Se3DType.Sync)
                    {
                        parentObjectTransform = guideObject.transform;
                    }

                    break;
            }

            player.Play3D(clipParameter, false, parentObjectTransform,
                type == Se3DType.Attach, playingInfo);

            return player;
        }

        public void Se3DPause(bool sw)
        {
            Pause(Category.SE_3D, sw);
        }

        public void Se3DStop()
        {
            m_sourceGroups[(int)Category.SE_3D].Stop();
        }

        #endregion

        
        #region Jingle

        public SoundPlayer JinglePlay(string cueName)
        {
            // Jingles are gated by the BGM setting, not the SE one.
            if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null && 
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataBgmSetting() == false)
            {
                return null;
            }

            return Play(Category.JINGLE, cueName);
        }

        public void JinglePause(bool sw)
        {
            Pause(Category.JINGLE, sw);
        }

        public void JingleStop()
        {
            m_sourceGroups[(int)Category.JINGLE].Stop();
        }

        #endregion


        #region VOICE

        public SoundPlayer VoicePlay(string cueName)
        {
            // Voices are also gated by the BGM setting.
            if( App.SingletonMonoBehaviour<UserDataManager>.Instance != null && 
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetUserDataBgmSetting() == false)
            {
                return null;
            }

            return Play(Category.VOICE, cueName);
        }

        public void VoicePause(bool sw)
        {
            Pause(Category.VOICE, sw);
        }

        public void VoiceStop()
        {
            m_sourceGroups[(int)Category.VOICE].Stop();
        }



        #endregion


        #region OtherFunc

        public void StopAll()
        {
            // SYSTEM sounds are not stopped here.
            BgmStop();
            SeStop();
            Se3DStop();
            JingleStop();
            VoiceStop();
        }
        #endregion



        private SoundPlayer Play(Category sourceId, string soundName , bool loopFlag = false)
        {
            AudioClipParameter clipParameter = GetAudioClipData(soundName);

            if (clipParameter == null)
            {
                return null;
            }

            SoundPlayingInfo playingInfo = CreateSoundPlayerInfo(sourceId, clipParameter);

            if (playingInfo == null)
            {
                return null;
            }

            // Each sound adds its own SoundPlayer component to this persistent object.
            SoundPlayer player = gameObject.AddComponent<SoundPlayer>();
            player.Play(clipParameter, loopFlag,playingInfo);

            return player;
        }

        private void Stop(Category sourceId)
        {
            m_sourceGroups[(int)sourceId].Stop();
        }

        private void Pause(Category sourceId, bool pause)
        {
            m_sourceGroups[(int)sourceId].Pause(pause);
        }

        #region EnumDefine
        /// <summary>
        /// NONE is -1, so BGM starts at 0 and the values match the group indices.
        /// </summary>
        public enum Category
        {
            NONE = -1,
            BGM,
            JINGLE,
            VOICE,
            SYSTEM,
            SE,
            SE_3D,
        }
        #endregion

    }
}
