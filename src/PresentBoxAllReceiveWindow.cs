/*
 * Shows the items from a bulk present-box claim and credits them to the user when the dialog is
 * closed. SetCustomParam keeps the passed item array. OnOpenAnimEnd then merges entries that share
 * a category and item id into single rows and loads them into the scroll view, once per instance.
 * OnCloseButton closes the dialog, adds each merged row as a reward through UserDataManager, and
 * then refreshes the full-dialog header and the game menu display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// メニューダイアログ. 一括受け取りの結果表示
/// </summary>
public class PresentBoxAllReceiveWindow : MenuDialogBase
{
	/// <summary>
	/// ReceiveDataList must not be null when both the scroll view and the parameter are set,
	/// because OnOpenAnimEnd reads its Length.
	/// </summary>
	public class OpenParameter
	{
		public PresentItemData[] ReceiveDataList;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////
	
	[SerializeField]
	private PresentBoxReceiveScroll m_Scroll = null;
	
	private OpenParameter m_CustomParam = null;
	
	private bool m_IsOpen = false;
	
	/// <summary>
	/// Merged rows built in OnOpenAnimEnd; while this is still null, OnCloseButton grants nothing.
	/// </summary>
	private List<PresentItemData> m_ReceiveDataList;
	
	
	////////////////////////////////////////////////////////////////////////////////////////////
	// overwrite.
	////////////////////////////////////////////////////////////////////////////////////////////
	
	
	public override void OnOpenAnimEnd ()
	{	
		// The flag makes the merge and the scroll load run once, even if the open animation end
		// fires again.
		if (this.m_IsOpen){
			return;
		}
		base.OnOpenAnimEnd();
		
		if(m_Scroll != null && m_CustomParam != null) {
			m_ReceiveDataList = new List<PresentItemData>();
		
			// カテゴリ＆アイテムで合わせて表示方法
			for (int i=0; i<m_CustomParam.ReceiveDataList.Length; i++){
				// Linear search over the rows merged so far; for input (category 1, id 5, 3), (1,
				// 5, 2), (2, 5, 1), the result is two rows: (1, 5, 5) and (2, 5, 1).
				PresentItemData hit = m_ReceiveDataList.FirstOrDefault(item => item.Category == m_CustomParam.ReceiveDataList[i].Category && item.ItemId == m_CustomParam.ReceiveDataList[i].ItemId);
				if (hit != null){
					// The first entry of each group is stored by reference, so this count is added
					// into an object from the caller's array.
					hit.ItemNum += m_CustomParam.ReceiveDataList[i].ItemNum;
				}else{
					m_ReceiveDataList.Add(m_CustomParam.ReceiveDataList[i]);
				}
			}
		
			m_Scroll.LoadData(m_ReceiveDataList.ToArray());
		}
		
		this.m_IsOpen = true;
	}
	
	protected override void SetCustomParam(System.Object arg)
	{
		base.SetCustomParam(arg);

		OpenParameter param = arg as OpenParameter;
		if (param == null) {
			return;
		}
		m_CustomParam =  param;
	}
	
	public override void OnAndroidBackButton(){
		base.OnAndroidBackButton();
		this.OnCloseButton();
	}

	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
			
		if (m_ReceiveDataList == null){
			return;
		}
			
		// 実際プレゼントBOXの(//UserDataManager.cs において//NetworkRequestMenu.cs #PresentBoxReceivedCatchup 内でのサーバー返却書類.）を受け取り処理を行うのはボタンを押したとき。
		for (int i=0; i<m_ReceiveDataList.Count; i++){
			PresentItemData data = m_ReceiveDataList[i];
			App.SingletonMonoBehaviour<UserDataManager>.Instance.AddRewardItem((GameDefs.RewardItemType)data.Category, data.ItemId, data.ItemNum);
		}
		
		HeaderController headerController = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
		if (headerController != null){
			FullDialogHeaderController fullHeaderController = headerController.GetFullDialogHeaderReference();
			if (fullHeaderController != null){
				fullHeaderController.UpdateContents();
			}
		}
		
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
	}
}
