/*
 * Lets the player choose another copy of a decoration part as material to strengthen a target
 * copy. SetCustomParam resolves the target by unique ID and fills the title, preview, before/after
 * stats, a zero apple cost and a disabled strengthen button. The material list is loaded only once
 * the open animation ends, and again whenever the dialog returns to the foreground. Clicking a
 * list item records it as material, computes the apple cost, enables the button only if the player
 * can pay and previews the after stats. The strengthen button opens the confirmation dialog with
 * target, material and cost; on return the screen is rebuilt from fresh user data and the
 * selection is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DecoPartsStrengthenWindow : MenuDialogBase 
{
    public class OpenParameter
    {
        public int Id;
        public int UniqueId;
    }

	[SerializeField]
	private Text m_WindowTitleText;
    [SerializeField]
    private DecoDataDisplay m_DecoDataDisplay;
    [SerializeField]
    private Text m_AppleNumText;
    [SerializeField]
    private DecoPartsScroll m_DecoPartsScroll;
    [SerializeField]
    private Button m_StrengthButton;
    [SerializeField]
    private DecoPartsStrengthenBeforeAfter m_BeforeAfter;
    [SerializeField]
    private Text m_StrengthenMessage;


    /// <summary>
    /// Assigned last in SetCustomParam and only when the target exists; LoadMaterialList,
    /// OnForeground and OnStrengthButton read it without a null check.
    /// </summary>
    private OpenParameter m_CustomParam;
	/// <summary>
	/// Selection record handed to the scroll through GetSelectItemData; ClickAction writes the
	/// chosen master ID and level into it.
	/// </summary>
	private DecoPartsSelectData m_SelectItemData;
    private UserDecopartsData m_TargetDecoData;
    /// <summary>
    /// Set only by ClickAction, so OnStrengthButton needs a prior click.
    /// </summary>
    private UserDecopartsData m_SelectMaterialData;
    /// <summary>
    /// Cost from the latest click, forwarded to the confirmation dialog as UseAppleNum.
    /// </summary>
    private int m_NeedAppleNum;

    public override void OnOpenAnimEnd()
    {
        base.OnOpenAnimEnd();
        // The list is built only here and in OnForeground, never during SetCustomParam.
        LoadMaterialList();
    }

    /// <summary>
    /// Loads the copies sharing the target's master ID, the target left out, into the material list.
    /// </summary>
    private void LoadMaterialList()
    {
        // Every owned copy with the target's master ID, which includes the target itself until it
        // is removed below.
        List<UserDecopartsData> list = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataListMasterID( m_CustomParam.Id ).ToList();

        // 対象のオブジェクト除外
        UserDecopartsData remove = null;
        foreach( UserDecopartsData userDecoPartsData in list )
        {
            // If several entries matched, the last one is kept, and List.Remove then drops only
            // that single reference.
            if( userDecoPartsData.UniqueId == m_CustomParam.UniqueId )
            {
                remove = userDecoPartsData;
            }
        }

        if( remove != null )
        {
            list.Remove( remove );
        }

        UserDecopartsData[] dataList = list.ToArray();
        // Ascending by level, e.g. levels 3, 1, 2 are listed as 1, 2, 3.
        Array.Sort( dataList , ( x , y ) => { return x.Level.CompareTo( y.Level ); } );

        if( m_DecoPartsScroll != null )
        {
            // The callbacks let the scroll report clicks and read the current selection and
            // target.
            m_DecoPartsScroll.LoadData( dataList , ClickAction , null , null , GetSelectItemData , GetDecoPartsData );

            // 強化がMaxの場合
            if( m_TargetDecoData.Level >= m_TargetDecoData.MasterData.MaxLevel )
            {
                // A target at max level gets every item button disabled, so no material can be
                // chosen.
                SetMaxLevelDecoPartsDisplay();
            }
        }
    }

    /// <summary>
    /// 前面復帰通知
    /// </summary>
    public override void OnForeground()
    {
        base.OnForeground();

        // Re-fetched because the confirmation dialog may have raised the level and deleted the
        // consumed material.
        UserDecopartsData data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData( m_CustomParam.UniqueId );
        m_TargetDecoData = data;

        // 強化対象
        if( m_DecoDataDisplay != null )
        {
            m_DecoDataDisplay.Setup( data.MasterId , data.Level );
        }

        // Reloading after the refetch leaves out a material that the confirmation dialog deleted.
        LoadMaterialList();

        // 強化前後
        if( m_BeforeAfter != null )
        {
            m_BeforeAfter.Setup( m_TargetDecoData , null );
        }

        // おさら初期化.
        if( m_SelectItemData != null )
        {
            m_SelectItemData.Initialize();
        }

        // 強化ボタン
        if( m_StrengthButton != null )
        {
            // Stays disabled until a new material is clicked.
            m_StrengthButton.interactable = false;
        }

        // 強化がMaxの場合
        if( m_TargetDecoData.Level >= m_TargetDecoData.MasterData.MaxLevel && m_StrengthenMessage != null )
        {
            m_StrengthenMessage.text = "最大レベルのため\nこれ以上レベルをあげられません";
        }
    }

    protected override void SetCustomParam( object arg ) 
    { 
        base.SetCustomParam( arg );

        var param = arg as OpenParameter;
        if( param == null )
        {
            return;
        }

		m_TargetDecoData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData( param.UniqueId );
        // Returning here leaves m_CustomParam and m_SelectItemData unset.
        if( m_TargetDecoData == null )
        {
            return;
        }

        // タイトル
        string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.DecoName , m_TargetDecoData.MasterData.NameId );
        if( m_WindowTitleText != null )
        {
            m_WindowTitleText.text = string.Format( "{0}の強化" , name );
        }

        // 強化対象
        if( m_DecoDataDisplay != null )
        {
            m_DecoDataDisplay.Setup( m_TargetDecoData.MasterId , m_TargetDecoData.Level );
        }

        // 強化前後
        if( m_BeforeAfter != null )
        {
            m_BeforeAfter.Setup( m_TargetDecoData , null );
        }

        // 必要なアップル
        if( m_AppleNumText != null )
        {
            m_AppleNumText.text = 0.ToString();
        }

        // 強化ボタン
        if( m_StrengthButton != null )
        {
            m_StrengthButton.interactable = false;
        }

        // 強化がMaxの場合
        if( m_TargetDecoData.Level >= m_TargetDecoData.MasterData.MaxLevel && m_StrengthenMessage != null )
        {
            m_StrengthenMessage.text = "最大レベルのため\nこれ以上レベルをあげられません";
        }

        // Created before m_CustomParam is assigned; the list callbacks need both.
        m_SelectItemData = new DecoPartsSelectData();

        m_CustomParam = param;
    }
    
    /// <summary>
    /// アイテムをクリックした時.
    /// </summary>
    /// <param name="item"></param>
    private void ClickAction( DecoPartsItem item )
    {
        if( item == null )
        {
            return;
        }

        // 初期化.
        if( m_SelectItemData != null )
        {
            m_SelectItemData.ID = item.ItemData.UserDecoData.MasterId;
            m_SelectItemData.Level = item.ItemData.UserDecoData.Level;
        }
        m_SelectMaterialData = item.ItemData.UserDecoData;

        // 見た目.
        m_DecoPartsScroll.UpdateScrollItems();

        if( m_AppleNumText != null )
        {
            // 必要なアップルの算出
            m_NeedAppleNum = DecoPartsUtility.GetNeedAppleNumForStrengthen( m_TargetDecoData.MasterData.Rarity , m_TargetDecoData.Level , item.ItemData.UserDecoData.Level );
            // Example: rarity 2, target level 3 and material level 1 cost round(4 × 3 × 7 / 1) =
            // 84; with 80 apples isInvalid is true and the cost shows in the invalid colour.
            bool isInvalid = m_NeedAppleNum > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple;

            // カラー付きテキスト
            if( isInvalid )
            {
                m_AppleNumText.text = MenuUtility.GetInvalidColorText( m_NeedAppleNum );
            }
            else 
            {
                m_AppleNumText.text = MenuUtility.GetValidColorText( m_NeedAppleNum );
            }

            // 強化ボタンの Interactable
            if( m_StrengthButton != null )
            {
                // The button state is only updated when m_AppleNumText is assigned.
                m_StrengthButton.interactable = !isInvalid;
            }
        }

        // 強化前後のデータを更新
        if( m_BeforeAfter != null )
        {
            // Previews stats at the target level plus the material level, clamped to the maximum.
            m_BeforeAfter.Setup( m_TargetDecoData , item.ItemData.UserDecoData );
        }
    }


    /// <summary>
    /// 装飾品データ取得
    /// </summary>
    /// <returns></returns>
    private DecoPartsSelectData GetSelectItemData()
    {
        return m_SelectItemData;
    }

    /// <summary>
    /// 装飾品データを取得
    /// </summary>
    /// <returns></returns>
    private UserDecopartsData GetDecoPartsData()
    {
        return m_TargetDecoData;
    }

    /// <summary>
    /// 最大レベルの装飾品を押せなくする
    /// </summary>
    private void SetMaxLevelDecoPartsDisplay()
    {
        // スクロールビューの中のMultiButtonを検索
        MultiButton[] multiButton = m_DecoPartsScroll.GetComponentsInChildren<MultiButton>();

        // Affects only the buttons present under the scroll at this moment.
        foreach( MultiButton button in multiButton )
        {
            button.interactable = false;   
        }
    }
    
    /// <summary>
    /// 閉じるボタン.
    /// </summary>
    public void OnCloseButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
    }

    /// <summary>
    /// 強化ボタン
    /// </summary>
    public void OnStrengthButton()
    {
        // 選択した素材のデータ
        UserDecopartsData data = m_SelectMaterialData;

        DecoPartsStrengthenCheckWindow.OpenParameter parambuf = new DecoPartsStrengthenCheckWindow.OpenParameter()
        { 
            Id = m_CustomParam.Id ,
            TargetUniqueId = m_CustomParam.UniqueId ,
            ExpendUniqueId = data.UniqueId ,
            UseAppleNum = m_NeedAppleNum
        };

        var param = new DialogParameter.OpenParameter(
            string.Empty, string.Empty, 
            null, parambuf, 
            TextAnchor.UpperCenter);

        // Opens the confirmation dialog, with parambuf carrying the target, the material and the
        // apple cost.
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
            MenuDialogId.DecoPartsStrengthCheck,
            null, param, true);
    }
}
