/*
 * Holds one ordered limit list per configured category and one per configured group name, and
 * answers whether a sound of a given priority may start. SoundManager calls both checks first,
 * then both adds, and keeps the two returned nodes in a SoundPlayerLink; RemoveLink later takes
 * the nodes out again. Categories and groups with no setting are unlimited and share one
 * placeholder node.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SoundControl
{
    public class SoundPlayLimitManager
    {

        /// <summary>
        /// Shared node handed out for every category or group without a limit list; it belongs to
        /// no list.
        /// </summary>
        private SoundPlayerList.Data m_noLinkData = new SoundPlayerList.Data();
        private Dictionary<SoundManager.Category, SoundPlayerList> m_CategoryPlayerList = new Dictionary<SoundManager.Category, SoundPlayerList>();
        private Dictionary<string, SoundPlayerList> m_GroupPlayerList = new Dictionary<string, SoundPlayerList>();

        /// <summary>
        /// コンストラクタ
        /// 名前とインデックスをキーにしてそれぞれ制限リストをつくる。
        /// カテゴリーとグループ名での発音数も制限も可能
        /// </summary>
        /// <param name="categorySettings"></param>
        /// <param name="groupSettings"></param>
        public SoundPlayLimitManager(SoundManagerSettings.ClipCategorySetting[] categorySettings, SoundManagerSettings.ClipGroupSetting[] groupSettings)
        {
            for (int i = 0; i < categorySettings.Length; ++i)
            {
                // Dictionary.Add throws on a repeated category or name, so each may appear only
                // once in the settings; a null settings array throws on Length.
                m_CategoryPlayerList.Add(categorySettings[i].category, new SoundPlayerList(categorySettings[i].limitCount));
            }

            for (int i = 0; i < groupSettings.Length; ++i)
            {
               m_GroupPlayerList.Add(groupSettings[i].name, new SoundPlayerList(groupSettings[i].limitCount));
            }
        }

        /// <summary>
        /// プレイヤーを追加する
        /// </summary>
        /// <param name="category"></param>
        /// <param name="priority"></param>
        /// <returns></returns>

        public SoundPlayerList.Data AddCategory(SoundManager.Category category, int priority)
        {
            SoundPlayerList.Data data;

            if (m_CategoryPlayerList.ContainsKey(category))
            {
                // May stop the lowest-ranked player of a full list before inserting the new node.
                data = m_CategoryPlayerList[category].Add(priority);
            }
            else
            {
                data = m_noLinkData;
            }

            return data;
        }
        public SoundPlayerList.Data AddGroup(string name, int priority)
        {
            SoundPlayerList.Data data;

            if (m_GroupPlayerList.ContainsKey(name))
            {
                data = m_GroupPlayerList[name].Add(priority);
            }
            else
            {
                data = m_noLinkData;
            }

            return data;
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <param name="category"></param>
        /// <param name="priority"></param>
        /// <returns></returns>
        public bool CheckCategory(SoundManager.Category category, int priority)
        {
            bool check = true;
            if (m_CategoryPlayerList.ContainsKey(category))
            {
                // No list for the key means no limit, so the check passes.
                check = m_CategoryPlayerList[category].Check(priority);
            }
            return check;
        }
        public bool CheckGroup(string name, int priority)
        {
            bool check = true;
            if (m_GroupPlayerList.ContainsKey(name))
            {
                check = m_GroupPlayerList[name].Check(priority);
            }
            return check;
        }

        /// <summary>
        /// プレイヤーを削除する
        /// </summary>
        /// <param name="player"></param>
        /// <param name="link"></param>
        public void RemoveLink(SoundPlayer player, SoundPlayerLink link)
        {

            // Looks up lists by the player's own category and group, and skips a node that has
            // already been cleared.
            if (m_CategoryPlayerList.ContainsKey(player.clipCategory) && link.categoryPlayListData != null)
            {
                m_CategoryPlayerList[player.clipCategory].Remove(link.categoryPlayListData);
            }

            if (player.clipGroup != null && m_GroupPlayerList.ContainsKey(player.clipGroup) && link.groupPlayListData != null)
            {
                m_GroupPlayerList[player.clipGroup].Remove(link.groupPlayListData);
            }

            link.ClearLink();
        }



    }
}
