/*
 * Runs the game scene footer. It passes initialization, display refresh and input locking on to
 * the phase controller and the rotation banner, and shows or hides its own widgets depending on
 * whether the map on screen belongs to a friend. On a friend's map it shows the like button, the
 * like count and the harvested help count, and hides the friend request button. Otherwise it hides
 * those and shows the request button, with its label and enabled state set by the user's
 * FriendStatus. The like, request and approve handlers start coroutines that lock input, call the
 * network, update the OtherUserData record and then unlock input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using SoundControl;

public class FooterController : MonoBehaviour {

    /// <summary>フェイズコントローラ</summary>
    [SerializeField] private PhaseController m_PhaseController = null;
    /// <summary>回転バナーパーツ</summary>
    [SerializeField] private RotationBannerParts m_RotationBannerParts = null;
    /// <summary>戻るボタン</summary>
    [SerializeField] private Button m_ReturnButton = null;

    /// <summary>いいねボタン</summary>
    [SerializeField] private Button m_GoodButton = null;
    /// <summary>いいね数</summary>
    [SerializeField] private Text m_GoodCount = null;
    /// <summary>いいねエフェクト</summary>
    [SerializeField] private GameObject m_GoodEffect = null;

    /// <summary>フレンドリクエストボタン</summary>
    [SerializeField] private Button m_RequestButton = null;
    /// <summary>フレンドリクエスト状態</summary>
    [SerializeField] private Text m_RequestState = null;   
    /// <summary>ヘルプ数</summary>
    [SerializeField] private Text m_HelpCount = null;     

    /// <summary>
    /// フェイズコントローラ
    /// </summary>
    public PhaseController GamePhaseCtrl { get { return m_PhaseController; } }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
        // The phase controller is initialized first, whichever map is shown.
        if (null != m_PhaseController)
        {
            m_PhaseController.Initialize();
        }

        // IsNowFriend decides which widget set is shown; Initialize, UpdateDataDisplay and
        // SetInteractable all branch on it the same way.
        if( App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowFriend )
        {
            var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();

            //◆いいね数と有効表示
            if( null != m_GoodButton )
            {
                m_GoodButton.transform.parent.gameObject.SetActive( true );

                if( null != userData )
                {
                    // This only disables the button; an enabled like leaves the button's current
                    // interactable state as it is.
                    if( false == userData.IsGoodEnable )
                    {
                        //無効
                        m_GoodButton.interactable = false;
                    }
                
                    if( null != m_GoodCount )
                    {
                        m_GoodCount.text = userData.Profile.m_GoodPoint.ToString();
                    }
                }
            }

            //◆収穫されたヘルプ数
            if ( null != m_HelpCount )
            {
                m_HelpCount.transform.parent.gameObject.SetActive( true );
                var helpHarvestText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201018);
                // The master data text is a format string whose placeholder gets LastHarvestCount,
                // or "0" when there is no user record, so the line still shows a count.
                m_HelpCount.text = string.Format( helpHarvestText, userData != null ? userData.LastHarvestCount.ToString() : "0" );
            }

            //◆フレンドリクエスト非表示
            if( null != m_RequestButton )
            {
                // The request button itself is hidden, not its parent as with the like and help
                // widgets.
                m_RequestButton.gameObject.SetActive( false );
            }
        }
        else
        {
            //◆いいね数と有効表示
            if( null != m_GoodButton )
            {
                m_GoodButton.transform.parent.gameObject.SetActive( false );
            }

            //◆フレンドリクエスト
            if( null != m_RequestButton)
            {
                m_RequestButton.gameObject.SetActive( true );

                var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
                if( null != userData )
                {
                    // FriendStatus 0 and 2 enable the button with their labels, 3 disables it with
                    // its label, and any other value, such as 1, which ApproveFlow sets, disables
                    // it and leaves the label unchanged.
                    switch( userData.FriendStatus )
                    {
                        //申請出来る
                    case 0:
                        {
                            m_RequestButton.interactable = true;
                            if( null != m_RequestState )
                            {
                                m_RequestState.text = "好友申请";
                            }
                        }
                        break;

                        //承認出来る
                    case 2:
                        {
                            m_RequestButton.interactable = true;
                            if( null != m_RequestState )
                            {
                                m_RequestState.text = "好友确认";
                            }
                        }
                        break;

                        //申請中
                    case 3:
                        {
                            m_RequestButton.interactable = false;
                            if( null != m_RequestState )
                            {
                                m_RequestState.text = "好友申请中";
                            }
                        }
                        break;

                    default:
                        {

                            m_RequestButton.interactable = false;
                        }
                        break;
                    }
                }
            }

            //◆収穫されたヘルプ数
            if( null != m_HelpCount )
            {
                m_HelpCount.transform.parent.gameObject.SetActive( false );
            }

            //◆回転バナーの初期化
            if (null != m_RotationBannerParts)
            {
                // The rotation banner is initialized only when the map is not a friend's.
                m_RotationBannerParts.Initialize();
            }
        }
    }

    /// <summary>
    /// 表示内容の更新
    /// </summary>
    public void UpdateDataDisplay()
    {
        // This refreshes texts and button states like Initialize does, but changes no visibility.
        if (null != m_PhaseController)
        {
            m_PhaseController.UpdateDataDisplay();
        }

        if( App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowFriend )
        {
            var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
            if( null != userData )
            {
                if( null != m_GoodButton )
                {
                    if( false == userData.IsGoodEnable )
                    {
                        //無効
                        m_GoodButton.interactable = false;
                    }

                    if( null != m_GoodCount )
                    {
                        m_GoodCount.text = userData.Profile.m_GoodPoint.ToString();
                    }
                }

                //◆収穫されたヘルプ数
                if( null != m_HelpCount )
                {
                    var helpHarvestText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201018);
                    // This runs only with a user record, so unlike Initialize there is no "0"
                    // fallback.
                    m_HelpCount.text = string.Format( helpHarvestText, userData.LastHarvestCount.ToString() );
                }
            }
        }
        else
        {
            var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
            // The status cases match Initialize, so a status changed by a callback shows up here
            // on the next refresh.
            if( null != userData && null != m_RequestButton)
            {
                switch( userData.FriendStatus )
                {
                    //申請出来る
                case 0:
                    {
                        m_RequestButton.interactable = true;
                        if( null != m_RequestState )
                        {
                            m_RequestState.text = "好友申请";
                        }
                    }
                    break;
                    
                    //承認出来る
                case 2:
                    {
                        m_RequestButton.interactable = true;
                        if( null != m_RequestState )
                        {
                            m_RequestState.text = "好友确认";
                        }
                    }
                    break;
                    
                    //申請中
                case 3:
                    {
                        m_RequestButton.interactable = false;
                        if( null != m_RequestState )
                        {
                            m_RequestState.text = "好友申请中";
                        }
                    }
                    break;
                    
                default:
                    {

                        m_RequestButton.interactable = false;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 操作ON/OFF
    /// </summary>
    /// <param name="isActive"></param>
    public void SetInteractable(bool isActive)
    {
        // Besides toggling input, this method reapplies visibility, labels and counts just as
        // Initialize does, so unlocking also refreshes the footer.
        if (null != m_PhaseController)
        {
            m_PhaseController.SetInteractable(isActive);
        }

        if (null != m_RotationBannerParts)
        {
            m_RotationBannerParts.SetInteractable(isActive);
        }

        if (null != m_ReturnButton)
        {
            m_ReturnButton.interactable = isActive;
        }

        if( App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowFriend )
        {
            var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();

            //◆いいね数と有効表示
            if( null != m_GoodButton )
            {
                m_GoodButton.transform.parent.gameObject.SetActive( true );

                if( null != userData )
                {
                    if( false == userData.IsGoodEnable )
                    {
                        //無効
                        m_GoodButton.interactable = false;
                    }

                    if( null != m_GoodCount )
                    {
                        m_GoodCount.text = userData.Profile.m_GoodPoint.ToString();
                    }

                    // The like button follows isActive only while the like is still available;
                    // once IsGoodEnable is false it stays disabled even on unlock.
                    if( userData.IsGoodEnable )
                    {
                        m_GoodButton.interactable = isActive;
                    }
                }
                else
                {
                    // Follows isActive when no user record exists; with a record, an
                    // already-used like stays disabled and an unused one also follows isActive.
                    m_GoodButton.interactable = isActive;
                }
            }

            //◆収穫されたヘルプ数
            if( null != m_HelpCount )
            {
                m_HelpCount.transform.parent.gameObject.SetActive( true );
                var helpHarvestText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1201018);
                m_HelpCount.text = string.Format(helpHarvestText, userData != null ? userData.LastHarvestCount.ToString() : "0");
            }

            //◆フレンドリクエスト非表示
            if( null != m_RequestButton )
            {
                m_RequestButton.gameObject.SetActive( false );
            }
        }
        else
        {
            //◆いいね数と有効表示
            if( null != m_GoodButton )
            {
                m_GoodButton.transform.parent.gameObject.SetActive( false );
            }

            //◆フレンドリクエスト
            if( null != m_RequestButton)
            {
                m_RequestButton.gameObject.SetActive( true );

                var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
                if( null != userData )
                {
                    switch( userData.FriendStatus )
                    {
                        //申請出来る
                    case 0:
                        {
                            // Statuses 0 and 2 follow isActive, while 3 and all other statuses
                            // stay disabled even when input is unlocked.
                            m_RequestButton.interactable = isActive;
                            if( null != m_RequestState )
                            {
                                m_RequestState.text = "好友申请";
                            }
                        }
                        break;

                        //承認出来る
                    case 2:
                        {
                            m_RequestButton.interactable = isActive;
                            if( null != m_RequestState )
                            {
                                m_RequestState.text = "好友确认";
                            }
                        }
                        break;

                        //申請中
                    case 3:
                        {
                            m_RequestButton.interactable = false;
                            if( null != m_RequestState )
                            {
                                m_RequestState.text = "好友申请中";
                            }
                        }
                        break;

                    default:
                        {

                            m_RequestButton.interactable = false;
                        }
                        break;
                    }
                }
            }

            //◆収穫されたヘルプ数
            if( null != m_HelpCount )
            {
                m_HelpCount.transform.parent.gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// 回転バナー終了
    /// </summary>
    public void CloseRotationBanner()
    {
        if (null != m_RotationBannerParts)
        {
            m_RotationBannerParts.PlayClose();
        }
    }

    /// <summary>
    /// 回転バナー開始
    /// </summary>
    public void OpenRotationBanner()
    {
        if (null != m_RotationBannerParts)
        {
            m_RotationBannerParts.PlayOpen();
        }
    }

    /// <summary>
    /// 回転バナー開始
    /// </summary>
    public void OpenRotationBannerFromTutorial()
    {
        if (null != m_RotationBannerParts)
        {
            // This differs from OpenRotationBanner only in the banner method it calls.
            m_RotationBannerParts.PlayOpenFromTutorial();
        }
    }

    /// <summary>
    /// 自分のマップに戻る
    /// </summary>
    public void OnReturnMyMap()
    {
        // The coroutine this starts never finishes on its own.
        StartCoroutine( ReturnMyMap() );
    }

    /// <summary>
    /// フレンドリクエスト
    /// </summary>
    public void OnFriendRequest()
    {
        var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
        if( null != userData )
        {
            // Only statuses 0 and 2 start a flow; any other status does nothing, which matches the
            // button being disabled for them.
            switch( userData.FriendStatus )
            {
                //申請出来る
            case 0:
                {
                    StartCoroutine( RequestFlow(userData) );
                }
                break;

                //承認出来る
            case 2:
                {
                    StartCoroutine( ApproveFlow(userData) );
                }
                break;
            }
        }
    }

    /// <summary>
    /// いいね
    /// </summary>
    public void OnGood()
    {
        StartCoroutine( SoGood() );
    }

    /// <summary>
    /// マイページに戻る
    /// </summary>
    private IEnumerator ReturnMyMap()
    {
        // Input is locked here and never turned back on by this coroutine.
        SetInteractable( false );

        //◆所持している他人の地図データはすべて破棄
        App.SingletonMonoBehaviour<OtherUserDataManager>.Instance.AllClear();
        //◆ゲームシーンに進む
        App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.EnterGame);
        // All other users' map data is cleared and the fade color is set before the game scene is
        // requested.
        App.SingletonMonoBehaviour<GameSceneController>.Instance.GoToGameScene();

        while( true )
        {
            yield return null;
        }
    }

    /// <summary>
    /// 申請フロー
    /// </summary>
    private IEnumerator RequestFlow(OtherUserData userData)
    {
        //想定外
        if (null == userData || 0 != userData.FriendStatus)
        {
            // This guard rechecks the status, so a request is sent only from status 0.
            yield break;
        }

        // On success the status becomes 3, and the SetInteractable(true) call then applies case 3,
        // so the button shows the pending label and stays disabled.
        System.Action successAction = () => 
        {
            userData.SetFriendStatus(3);
            SetInteractable( true );
        };
        System.Action failureAction = () => 
        {
            SetInteractable( true );
        };

        // Input is turned back on only inside the callbacks, so the lock lasts until FriendAPI
        // calls one of them.
        SetInteractable( false );
        yield return StartCoroutine( FriendAPI.CallFriendRequest(userData.Profile.m_UserID, successAction, failureAction) );

        yield return null;
    }

    /// <summary>
    /// 承認フロー
    /// </summary>
    private IEnumerator ApproveFlow(OtherUserData userData)
    {
        //想定外
        if (null == userData || 2 != userData.FriendStatus)
        {
            // This guard rechecks the status, so an accept is sent only from status 2.
            yield break;
        }

        System.Action successAction = () => 
        {
            // Status 1 falls into the default case of the footer's switch, so after success the
            // request button is disabled and its label is left as it was.
            userData.SetFriendStatus(1);
            App.SingletonMonoBehaviour<GameSceneController>.Instance.UpdateDispFriendState();
            SetInteractable( true );
        };
        System.Action failureAction = () => 
        {
            SetInteractable( true );
        };

        SetInteractable( false );
        yield return StartCoroutine( FriendAPI.CallFriendRequestAccept(userData.Profile.m_UserID, successAction, failureAction) );
    }

    /// <summary>
    /// いいね
    /// </summary>
    private IEnumerator SoGood()
    {
        // Input is locked before the send; when Request returns a handle of 0, input is unlocked
        // right away.
        SetInteractable( false );
        var userData = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
        //◆いいね送信
        int requestHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestFriendGood(userData.Profile.m_UserID) );
        // A handle of 0 skips the wait and the handle release.
        if( 0 != requestHandle )
        {
            // The request state is polled once per frame until NetworkManager reports it done.
            while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(requestHandle) )
            {
                yield return null;
            }
            // A result_code of 0 means success; any other code skips the local update but still
            // releases the handle and unlocks input.
            NetworkRequestFriendGood request = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( requestHandle ) as NetworkRequestFriendGood;
            //◆成功
            if( 0 == request.response.result_code )
            {
                if ( null != userData )
                {
                    // The mission count is raised by the friend_point value from the response.
                    App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.FriendPoint, 0, request.response.friend_point);

                    // The record is updated locally: the like is marked used and the count goes up
                    // by one, so the later SetInteractable(true) keeps the like button disabled.
                    userData.IsGoodEnable = false;
                    userData.Profile.m_GoodPoint++;
                    
                    if( null != m_GoodCount )
                    {
                        m_GoodCount.text = userData.Profile.m_GoodPoint.ToString();
                    }

                    if( null != m_GoodEffect && null != m_GoodButton )
                    {
                        // The effect is made a child of the like button, placed at its local
                        // origin, scaled by 100 and put on the button's layer.
                        var effect = GameObject.Instantiate( m_GoodEffect );
                        effect.transform.parent = m_GoodButton.gameObject.transform;
                        effect.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
                        effect.transform.localScale = new Vector3( 100.0f, 100.0f, 100.0f );
                        effect.layer =  m_GoodButton.gameObject.layer;
                        App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay("SE_happy", false);
                        ParticleSystem particle = effect.GetComponent<ParticleSystem>();
                        //④パーティクルエフェクトの再生後の●●のミリ秒の間は　プレイヤーの操作を受け付けない
                        if( null!= particle )
                        {
                            particle.playbackSpeed = 1.0f;
                            // Input stays locked until the particle system stops being alive; the
                            // effect object is destroyed only when it has a ParticleSystem.
                            while( particle.IsAlive() )
                            {
                                yield return null;
                            }

                            GameObject.Destroy( effect );
                        }
                    }
                }
            }
            // The request handle is released before input is unlocked.
            App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( requestHandle );
            SetInteractable( true );
        }
        else
        {
            SetInteractable( true );
        }

        yield return null;
    }
}
