/*
 * Confirms strengthening one decoration part by consuming another. SetCustomParam looks up both
 * parts by unique ID and fills the title, the target preview, the apple balance before and after
 * the cost, and the before/after stats panel. The yes button runs a coroutine that sends the
 * level-up request and waits for it. It then raises the target's level up to its maximum, deletes
 * the material, recomputes happy points, reports the gain to missions, refreshes the menu
 * underneath and closes the dialog. The reported gain is parsed from the stats panel's texts, so
 * it depends on SetCustomParam having filled them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecoPartsStrengthenCheckWindow : MenuDialogBase 
{
    public class OpenParameter
    {
        public int Id;
        public int TargetUniqueId;
        public int ExpendUniqueId;
        public int UseAppleNum;
    }

    [SerializeField]
    private Text m_WindowTitleText;
    [SerializeField]
    private DecoDataDisplay m_DecoDataDisplay;
    [SerializeField]
    private Text m_BeforeAppleNumText;
    [SerializeField]
    private Text m_AfterAppleNumText;
    [SerializeField]
    private DecoPartsStrengthenBeforeAfter m_BeforeAfter;
    
    private UserDecopartsData m_TargetData;
    private UserDecopartsData m_ExpendData;
    private OpenParameter m_CustomParam;

    protected override void SetCustomParam( object arg ) 
    {
        base.SetCustomParam( arg );

        // An argument of another type leaves every field untouched, so m_CustomParam stays unset.
        var param = arg as OpenParameter;
        if( param == null )
        {
            return;
        }

        m_TargetData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData( param.TargetUniqueId );
        m_ExpendData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData( param.ExpendUniqueId );

        // タイトル
        if( m_WindowTitleText != null )
        {
            // m_TargetData is dereferenced here without a null check, so TargetUniqueId must name
            // an existing part.
            var name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.DecoName , m_TargetData.MasterData.NameId );
            m_WindowTitleText.text = string.Format( "{0}の強化をしますか？" , name );
        }

        // 強化対象
        if( m_DecoDataDisplay != null )
        {
            m_DecoDataDisplay.Setup( m_TargetData.MasterId , m_TargetData.Level );
        }

        // 必要なアップル
        if( m_BeforeAppleNumText != null )
        {
            m_BeforeAppleNumText.text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple.ToString();
        }
        if( m_AfterAppleNumText != null )
        {
            // Shows the balance after paying, e.g. 100 apples with a cost of 35 shows 65.
            m_AfterAppleNumText.text = ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple - param.UseAppleNum ).ToString();
        }

        // 強化前後
        if( m_BeforeAfter != null )
        {
            m_BeforeAfter.Setup( m_TargetData , m_ExpendData );
        }

        m_CustomParam = param;
    }

    public override object Close()
    {
        base.Close();
        return null;
    }


    /// <summary>
    /// 強化中
    /// </summary>
    /// <returns></returns>
    private IEnumerator StrengtheningFlow()
    {
        int requestHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestDecoLevelUp( m_TargetData.UniqueId , m_ExpendData.UniqueId ) );

        // A handle of 0 skips the wait, but the request object is still looked up and the handle
        // is still destroyed.
        if( requestHandle != 0 )
        {
            while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( requestHandle ) )
            {
                yield return null;
            }
        }

        yield return null;
        NetworkRequestDecoLevelUp requestObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( requestHandle ) as NetworkRequestDecoLevelUp;
        if( requestObj != null )
        {
            if( requestObj.response.result_code != NetworkDefine.RESULT_CODE.SUCCESS )
            {
                // 何かしらエラー対応
                DebugCommon.LogError( "NetworkError:" + requestObj.response.result_code );
            }
        }

        // Released only after the response has been read above.
        App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( requestHandle );
        
        // Level更新と餌の割合のデータを破棄
        m_TargetData.Level = Mathf.Min( m_TargetData.Level + m_ExpendData.Level , m_TargetData.MasterData.MaxLevel );
		// The line above raises the target level by the material's level, capped at MaxLevel, e.g.
		// 2 + 3 with a maximum of 4 gives 4; the material record is removed only after that.
		App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.DeleteUserDecopartsData( m_ExpendData.UniqueId );
        
		// 理想郷戦力計算
		int addPoint = ( int.Parse( m_BeforeAfter.AfterDataParam.HappyPointText.text ) - int.Parse( m_BeforeAfter.BeforeDataParam.HappyPointText.text ) ) ;
		// addPoint, computed just above, is the stats panel's after happy point text minus its
		// before text, e.g. 30 − 12 = 18.
		App.SingletonMonoBehaviour<FieldMapController>.Instance.CalculateHappypoint();

		// ミッションチェック
		App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get( MissionDefs.ItemType.HappyPoint , 0 , addPoint );

        // 背面データ更新
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
        // Re-fetched by the stored unique ID so the list row receives the level updated above.
        UserDecopartsData data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData( m_CustomParam.TargetUniqueId );
        App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay( data.MasterData , data.Level , false );

        yield return null;

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
    }
    

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    public void OnCloseButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
    }

    /// <summary>
    /// はいボタン
    /// </summary>
    public void OnYesButton()
    {
        // Keeps the flow from starting when the open parameter did not resolve both parts.
        if( m_TargetData == null || m_ExpendData == null)
        {
            return;
        }

        StartCoroutine( StrengtheningFlow() );
    }

    /// <summary>
    /// いいえボタン
    /// </summary>
    public void OnNoButtoon()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
    }
}
