/*
 * Records the two list nodes one playing sound holds, one in its category's limit list and one in
 * its group's. Both can then be bound to the player and later removed together.
 */
using UnityEngine;

namespace SoundControl
{
    public class SoundPlayerLink
    {
        public SoundPlayerList.Data categoryPlayListData { get; private set; }  //カテゴリーに登録していたデータ
        public SoundPlayerList.Data groupPlayListData { get; private set; }     //グループに登録していたデータ

        public SoundPlayerLink(SoundPlayerList.Data _categoryPlayListData, SoundPlayerList.Data _groupPlayListData)
        {
            this.categoryPlayListData = _categoryPlayListData;
            this.groupPlayListData = _groupPlayListData;
            
        }

        public void Initialize( SoundPlayer player)
        {
            // Gives both nodes the player, which the lists need in order to read its priority and
            // to stop it when it is displaced.
            categoryPlayListData.Initialize(player);
            groupPlayListData.Initialize(player);
        }

        public void ClearLink()
        {
            categoryPlayListData = null;
            // Cleared after removal, so a later RemoveLink with this link skips both lists.
            groupPlayListData = null;
        }
    }
}
