/*
 * Menu screen behaviour that, on opening, plays a character message sequence while a first-info
 * status holds, then sets and saves a profile flag. It also adds one to a mission counter when the
 * mission manager exists.
 */
using UnityEngine;

/// <summary>
/// 他ユーザーマップ画面制御
/// </summary>
public class OtherUserMapBehaviour : MenuBehaviour
{

	// ------------------------------------------------- //
	//  publicメソッド
	// ------------------------------------------------- //
	/// <summary>
	/// Openアニメーション前処理
	/// </summary>
	public override void OpenReady()
	{
		base.OpenReady();
	}

	/// <summary>
	/// Open処理
	/// </summary>
	public override void Open()
	{
		base.Open();
        
        if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.FriendMap) == true)
        {
            // The message coroutine is started but not awaited, so the flag is set and saved while
            // the messages are still playing.
            StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(600501));

            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[5] = true;
            App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
        }

        if (App.SingletonMonoBehaviour<MissionManager>.Instance != null)
        {
            App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom(7000507, 1);
        }


    }
}
