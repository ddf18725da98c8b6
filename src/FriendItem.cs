/*
 * Displays one row of the friend table. It fills an avatar, the name, level, happy points, last
 * login and a new badge from a FriendItemData, then shows the controls that fit the row's tab.
 * UpdateContent passes the data to Setup, which stores it and calls SettingDisplayOfType. The
 * button handlers later pass taps to the delegates on that stored data, so they do nothing until a
 * row has been filled.
 */
using UnityEngine;
using System;

public class FriendItem : UITableViewCell<FriendItemData>
{
	[SerializeField]
	private GameObject			m_AvatarRoot;
	[SerializeField]
	private UnityEngine.UI.Text	m_NameText;

	[SerializeField]
	private UnityEngine.UI.Text	m_RankText;

	[SerializeField]
	private GameObject			m_HappyPointRoot;
	[SerializeField]
	private UnityEngine.UI.Text	m_HappyPointText;

	[SerializeField]
	private UnityEngine.UI.Text	m_LastLoginDateText;

	[SerializeField]
	private GameObject			m_IsNewObject;

	[SerializeField]
	private FriendWishButton	m_WishButton;

	[SerializeField]
	private GameObject 			m_ApproveButtonRoot;

	[SerializeField]
	private GameObject			m_RequestButtonRoot; 

	private FriendItemData 		m_ItemData;
	/// <summary>
	/// Created on the first successful Setup and kept for later UpdateContent calls on this cell.
	/// </summary>
	private AvatarCordeSelector	m_Avatar;

	public override void UpdateContent(FriendItemData itemData)
	{
		// Null data leaves the cell showing whatever it showed before.
		if(itemData == null)						return;

		base.UpdateContent(itemData);
		Setup(itemData);
	}

	private void Setup(FriendItemData itemData)
	{
		if(itemData == null)						return;

        // The avatar prefab is instantiated only once. If the resource is missing or is not a
        // GameObject, m_Avatar stays null and the load is tried again on the next update.
        if(m_Avatar == null)
        {
            var avatar_fix_ = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "AvatarBodyFix");
            var avataer_fix = avatar_fix_ as GameObject;
            if(avataer_fix != null)
            {
                var body = UnityEngine.Object.Instantiate(avataer_fix);
                if(body != null)
                {
                    if(m_AvatarRoot != null)
                    {
                        // After parenting, the local position and scale are reset so the body sits
                        // at the root's origin at unit scale. If m_AvatarRoot is null, the body is
                        // left unparented.
                        body.transform.parent = m_AvatarRoot.transform;
                        body.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        body.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    }
                    m_Avatar = body.GetComponent<AvatarCordeSelector>();
                }
            }
        }

		if(m_Avatar != null)
		{
			//コルデの着せ替え
			AvatarCordeSelector.AvatarCustomParam param = new AvatarCordeSelector.AvatarCustomParam(itemData.CordeSet);
			m_Avatar.CustomSelector(param);
			// Copies m_AvatarRoot's layer to every child of the avatar.
			MenuUtility.SetLayerChildren(m_Avatar.gameObject, m_AvatarRoot.layer);
			//アニメーション止める
			MenuUtility.SetAnimPauseChildren(m_Avatar.gameObject, 0f);
		}

	    if(m_NameText != null)          	m_NameText.text		= itemData.FriendInfo.user_name;
		if(m_RankText != null)          	m_RankText.text		= itemData.FriendInfo.user_level.ToString();
		if(m_HappyPointText != null)		m_HappyPointText.text	= itemData.FriendInfo.happy_point.ToString();
		if(m_LastLoginDateText != null)		
		{
			// Home text entry 1201004 is used as a format string, with last_login inserted at {0}.
			string text  = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201004);
			m_LastLoginDateText.text			= string.Format(text, itemData.FriendInfo.last_login);
		}

		if(m_IsNewObject != null)			m_IsNewObject.SetActive(itemData.FriendInfo.is_new);

		// Stored after the visible fields are filled; SettingDisplayOfType and the button handlers
		// read it from here.
		m_ItemData = itemData;

		SettingDisplayOfType();

	}

	/// <summary>
	/// The wish button, last login and happy points are shown only on the Friend tab. Both button
	/// roots are hidden first and then at most one is shown again, so a reused cell never keeps
	/// another tab's buttons.
	/// </summary>
	private void SettingDisplayOfType()
	{
		bool isFriend = m_ItemData.DisplayType == FriendWindowFullDialog.TabType.Friend;
		if(m_WishButton != null)
		{
			m_WishButton.gameObject.SetActive(isFriend);
			// The wish button is set up only for Friend rows, the only rows on which it is shown.
			if(isFriend == true)	m_WishButton.Setup(m_ItemData);
		}

		if(m_LastLoginDateText != null)						m_LastLoginDateText.gameObject.SetActive(isFriend);
		if(m_HappyPointRoot != null)						m_HappyPointRoot.SetActive(isFriend);

		if(m_RequestButtonRoot != null)						m_RequestButtonRoot.SetActive(false);
		if(m_ApproveButtonRoot != null)						m_ApproveButtonRoot.SetActive(false);

		switch (m_ItemData.DisplayType)
		{
		case FriendWindowFullDialog.TabType.Approve:
			if(m_ApproveButtonRoot != null)					m_ApproveButtonRoot.SetActive(true);
			break;
		case FriendWindowFullDialog.TabType.Request:
			if (m_RequestButtonRoot != null) 				m_RequestButtonRoot.SetActive(true);
			break;
		}
	}

	public void OnItemButton()
	{
		if(m_ItemData == null)								return;

		if(m_ItemData.ClickAction != null)					m_ItemData.ClickAction(m_ItemData);
	}

	/// <summary>
	/// Approve and Deny share ApproveAction and differ only in the bool they pass: true here, false
	/// in OnDenyButton.
	/// </summary>
	public void OnApproveButton()
	{
		if(m_ItemData == null)								return;

		if(m_ItemData.ApproveAction != null)				m_ItemData.ApproveAction(m_ItemData, true);
	}

	public void OnDenyButton()
	{
		if(m_ItemData == null)								return;

		if(m_ItemData.ApproveAction != null)				m_ItemData.ApproveAction(m_ItemData, false);
	}

	public void OnCancelButton()
	{
		if(m_ItemData == null)								return;

		if(m_ItemData.RequestCancelAction != null)			m_ItemData.RequestCancelAction(m_ItemData);
	}

}
