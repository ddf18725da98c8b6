/*
 * Runs the title screen and the game start sequence. Open marks the scene as the title scene and
 * starts DispInfo, which waits for user data and a profile before filling the version and ID
 * labels, and the UIID and server labels outside product builds. The start handlers disable
 * m_PushStartButton and run GameStartFlow. GameStartFlow chains access and maintenance checks,
 * first-time registration and the pre-master load before moving to the game or movie menu, and
 * each failure re-enables the button and ends the flow. OnPushDownStartGame goes through SDK login
 * with a cooldown tracked by m_bCanEnterSDK.
 */
using App;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuTitle : MenuBehaviour
{
    [SerializeField]
    private Text m_bundleVersion;      //バンドルバージョン

    [SerializeField]
    private Text m_dataVersion;        //データバージョン

    [SerializeField]
    private Text m_userID;             //ユーザーID

    [SerializeField]
    private Text m_UIID;               //UIID

    [SerializeField]
    private Text m_serverName;         //サーバー名

    [SerializeField]
    private Button m_PushStartButton;

    [SerializeField]
    private GameObject LoginWindow;

    public InputField account;


    /// <summary>
    /// OnUpdate advances this once per frame while it is not null.
    /// </summary>
    private AssetLoadingController m_Loader;

    /// <summary>
    /// False during the login cooldown started by OnPushDownStartGame. While it is false, presses
    /// skip SDK login.
    /// </summary>
    private bool m_bCanEnterSDK = true;
    /// <summary>
    /// Cooldown length in seconds, passed to WaitForSeconds in SetBottonActive.
    /// </summary>
    private float m_fTimeSpace=3;

    /// <summary>
    /// Handle of the running cooldown, kept so StopSDKTimeSpace can cancel it.
    /// </summary>
    private Coroutine m_SetBottonActiveCoroutine;

    //====================================================================================================
    // 基本メソッド
    //====================================================================================================
    public override void Open()
    {
        base.Open();

        DebugCommon.Log("MenuTitle Open!!");

        SingletonMonoBehaviour<SceneLoader>.Instance.SetSceneType(SceneLoader.SceneType.TitleScene);
        StartCoroutine(DispInfo());
    }
    IEnumerator DispInfo()
    {
        // Waits first for the manager to exist and then for its Profile, because the second loop
        // and the label code dereference both.
        while ((SingletonMonoBehaviour<UserDataManager>.Instance == null))
        {
            yield return null;
        }

        while (SingletonMonoBehaviour<UserDataManager>.Instance.Profile == null)
        {
            yield return null;
        }

        // UI部品生成
        this.m_bundleVersion.text = PackageInfo.version;

        // An empty or null display ID clears the label instead of showing a bare "ID:".
        if (string.IsNullOrEmpty(SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID))
        {
            this.m_userID.text = string.Empty;
        }
        else
        {
            this.m_userID.text = "ID:" + SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserDisplayID;
        }

        // Hides the login window.
        Login_Editor();
        // The UIID and server labels are filled only outside product builds. In product builds
        // they keep their serialized text.
        if (!App.Env.Product)
        {
            if (string.IsNullOrEmpty(SingletonMonoBehaviour<UserDataManager>.Instance.GetUIID()))
            {
                this.m_UIID.text = string.Empty;
            }
            else
            {
                this.m_UIID.text = "UIID:" + SingletonMonoBehaviour<UserDataManager>.Instance.GetUIID();
            }
            // Shows the name of the Env.ServerType.Development member.
            this.m_serverName.text = "SERVER:" + Env.ServerType.Development.ToString();
        }
    }

    public override void Begin()
    {
        base.Begin();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void End()
    {
        base.End();


    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (this.m_Loader != null)
        {
            if (this.m_Loader.Update() == true)
            {
            }
        }
    }


    /// <summary>
    /// Logs each child Image's material, then calls Resources.UnloadUnusedAssets once per Image
    /// found. GameStartFlow calls this just before leaving the title menu.
    /// </summary>
    private void MaterialUnload()
    {
        Image[] m_ImageList = this.gameObject.GetComponentsInChildren<Image>();
        foreach (Image m_Image in m_ImageList)
        {
            Debug.Log("object : " + m_Image.gameObject.name + " material : " + m_Image.material);
            Material m_Material = m_Image.material;
            if (m_Material != null)
            {
                Debug.Log("unload material: "  + m_Material);
                m_Material = null;
            }

            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// On every change of the field, copies the typed account into UserDataManager as the UIID and
    /// persists it in PlayerPrefs under "AccountName".
    /// </summary>
    public void OnInputValueChange()
    {
        SingletonMonoBehaviour<UserDataManager>.Instance.SetUIID(account.text);
        PlayerPrefs.SetString("AccountName", account.text);
    }

    private void Login_Editor(){
        LoginWindow.gameObject.SetActive(false);
    }
    /// <summary>
    /// Every step that fails destroys its request handle, re-enables the start button and ends the
    /// coroutine. On success the button is left disabled.
    /// </summary>
    IEnumerator GameStartFlow()
    {
         Login_Editor();
        //アクセスチェック
        string  networkType = NetWorkURL.GetURLDomain();
        Debug.Log("networkurl:"+ networkType);

        {
            // The domain from NetWorkURL.GetURLDomain is sent to the access check.
            var handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestAccessCheck(networkType));
            // A handle of 0 skips both the wait and the result check, and the flow goes on to the
            // next step.
            if (handle != 0)
            {
                while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
                {
                    yield return null;
                }
                {
                    // A missing response or any nonzero result_code counts as failure. The handle
                    // is destroyed on both branches, so no request object is left behind.
                    var response = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestAccessCheck;
                    if (response == null || response.response.result_code != 0)
                    {
                        //アクセス失敗
                        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                        if (m_PushStartButton != null) m_PushStartButton.interactable = true;
                        yield break;
                    }
                    else
                    {
                        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                    }
                }
            }
        }

        {
            // The maintenance check is handled the same way as the access check, including the
            // skip when the handle is 0.
            var handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestMaintenanceCheck());
            if (handle != 0)
            {
                while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
                {
                    yield return null;
                }
                {
                    var response = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestMaintenanceCheck;
                    if (response == null || response.response.result_code != 0)
                    {
                        //アクセス失敗
                        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                        if (m_PushStartButton != null) m_PushStartButton.interactable = true;
                        yield break;
                    }
                    else
                    {
                        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                    }
                }
            }
        }

        // Registration runs only for a user who is not yet registered: the name dialog first, then
        // the costume dialog, then the registration request.
        if (!SingletonMonoBehaviour<UserDataManager>.Instance.IsRegisted)
        {
            // The Menu master data must be ready before the name dialog opens.
            yield return StartCoroutine(LoadMasterUserNameData());

            {
                bool isRegistration = true;
                // The close callback clears the captured flag, and the loop below yields each
                // frame until the dialog closes.
                MenuDialogManager.OnDialogClose endCallback = delegate (object arg)
                {
                    isRegistration = false;
                };
                SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.GameDialogLast, endCallback, null, true);
                while (isRegistration)
                {
                    yield return null;
                }
            }

            // Costume master data and avatar resources are loaded before the costume dialog opens.
            yield return StartCoroutine(LoadMasterCordeData());

            {
                bool isRegistration = true;
                MenuDialogManager.OnDialogClose endCallback = delegate (object arg)
                {
                    isRegistration = false;
                };
                SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeSetting, endCallback, null, true);
                while (isRegistration)
                {
                    yield return null;
                }

            }

            int handle;
            // Sends the profile's user name and default wear parts list.
            handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestInitReg(
                SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName,
                SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_DefaultWears.PartsList,
                //語尾は0しかマスタ無いので固定してます
                0));
            Debug.Log("handle=" + handle);
            if (handle != 0)
            {
                while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
                {
                    Debug.Log("state:" + SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle));
                    yield return null;
                }
                {
                    var response = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestInitReg;
                    // On success, the user data is saved before the handle is released.
                    if (response != null && response.response.result_code == 0)
                    {
                        //保存
                        SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
                        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);

                     
                    }
                    else
                    {
                        //取得失敗
                        SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
                        if (m_PushStartButton != null) m_PushStartButton.interactable = true;
                        yield break;
                    }
                }
            }
        }

        // Yields one frame before the pre-master load starts.
        yield return null;


        //API Premaster状況確認
        SingletonMonoBehaviour<UserDataManager>.Instance.LoadFromAPIPreMaster();
        // Waits while the state is WAITING or INITIAL. ERROR aborts, and any other state continues.
        while (SingletonMonoBehaviour<UserDataManager>.Instance.GetStateFromAPIPreMaster() == UserDataManager.UserDataAPIState.WAITING ||
            SingletonMonoBehaviour<UserDataManager>.Instance.GetStateFromAPIPreMaster() == UserDataManager.UserDataAPIState.INITIAL)
        {
            yield return null;
        }

        // When the state is ERROR, the start button is re-enabled so the start press can be
        // repeated.
        if (SingletonMonoBehaviour<UserDataManager>.Instance.GetStateFromAPIPreMaster() == UserDataManager.UserDataAPIState.ERROR)
        {
            if (m_PushStartButton != null) m_PushStartButton.interactable = true;
            yield break;
        }

        //シーン遷移
        SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator().Show(MenuIndicator.Types.Loading);
        // The loading indicator and this EnterGame fade color are both set before MaterialUnload
        // and the menu change.
        SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.EnterGame);

        MaterialUnload();

        // A player who has not seen the opening movie sees it first; its end goes on to GameScene.
        SingletonMonoBehaviour<MenuManager>.Instance.NextMenu(SingletonMonoBehaviour<UserDataManager>.Instance.IsMovieDisplayed ? MenuId.GameScene : MenuId.MovieScene);

        if (SingletonMonoBehaviour<UserDataManager>.Instance != null)
        {
            // The profile is marked as logged in only after NextMenu has been requested.
            SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsNowLogin = true;
        }
        yield break;
    }

    /// <summary>
    /// Initializes the Menu master data category only when it is not yet initialized, then polls
    /// until it is. The final yield adds one more frame.
    /// </summary>
    IEnumerator LoadMasterUserNameData()
    {
        if (SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Menu) == false)
        {
            SingletonMonoBehaviour<MasterDataManager>.Instance.Initialize(MasterDataManager.DataCategory.Menu);
            while (SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Menu) == false)
            {
                yield return null;
            }
        }
        yield return null;
    }

    IEnumerator LoadMasterCordeData()
    {
        if (SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.InitCordeSetting) == false)
        {
            SingletonMonoBehaviour<MasterDataManager>.Instance.Initialize(MasterDataManager.DataCategory.InitCordeSetting);
            while (SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.InitCordeSetting) == false)
            {
                yield return null;
            }
        }

        // Requests three avatar resources together and yields until loader.IsLoaded is true.
        ResourceManager.ResourceLoader loader = new ResourceManager.ResourceLoader();
        //ここでアバター衣装とかを表示しているため
        //読み込んでいる
        loader.Add(SingletonMonoBehaviour<ResourceManager>.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameMenuAvatarResource"));
        loader.Add(SingletonMonoBehaviour<ResourceManager>.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameAvatarCordeResource"));
        loader.Add(SingletonMonoBehaviour<ResourceManager>.Instance.LoadResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource"));

        while (!loader.IsLoaded)
        {
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Disables the button first so repeated presses cannot start a second flow. Only a failure
    /// path in GameStartFlow re-enables it.
    /// </summary>
    public void OnPushStart()
    {
        if (m_PushStartButton != null)
        {
            m_PushStartButton.interactable = false;
        }

        DebugCommon.Log("OnPushStart!");
        StartCoroutine(GameStartFlow());
    }
    /// <summary>
    /// Cancels any running login cooldown first, because SetBottonActive would otherwise re-enable
    /// the button partway through the flow.
    /// </summary>
    public void StartGame()
    {

        StopSDKTimeSpace();

        if (m_PushStartButton != null)
        {
            m_PushStartButton.interactable =false;
        }

        StartCoroutine(GameStartFlow());
    }

    /// <summary>
    /// Blocks SDK login for m_fTimeSpace seconds (3 by default), then allows it again and
    /// re-enables the start button.
    /// </summary>
    IEnumerator SetBottonActive()
    {
        m_bCanEnterSDK = false;
        yield return new WaitForSeconds(m_fTimeSpace);
        m_bCanEnterSDK = true;
        m_PushStartButton.interactable = true;
    }

    /// <summary>
    /// Does nothing when no cooldown is running.
    /// </summary>
    public void StopSDKTimeSpace()
    {
        if (m_SetBottonActiveCoroutine != null)
        {
            StopCoroutine(m_SetBottonActiveCoroutine);
            m_SetBottonActiveCoroutine = null;
        }
    }

    /// <summary>
    /// The button is disabled before any branch runs, so a press during the cooldown leaves it
    /// disabled until SetBottonActive re-enables it.
    /// </summary>
    public void OnPushDownStartGame()
    {
        if(m_PushStartButton != null)
        {
            m_PushStartButton.interactable = false;
        }

        SoundControl.SoundManager.Instance.SePlay("SE_sys_decide_L", false);

        //SDKエラー後、Loginを呼ぶと無限ループに入ってしまうバグ対策
        if (SingletonMonoBehaviour<SdkManagers>.Instance.ISChangeAccountState)
        {
            // The flag is cleared and the flow starts directly, with no SDK login and no cooldown.
            SingletonMonoBehaviour<SdkManagers>.Instance.ISChangeAccountState=false;
            StartCoroutine(GameStartFlow());
            return;
        }

        // While a cooldown is running, the press does nothing more.
        if (!m_bCanEnterSDK)
        {
            return;
        }

        // Starts SDK login and a new cooldown, whose handle replaces the stored one.
        SingletonMonoBehaviour<SdkManagers>.Instance.Login();
        m_SetBottonActiveCoroutine = StartCoroutine(SetBottonActive());
    }

    public void OnPushGoogleButton()
    {
        if (AchievementManager.IsActive())
        {
        }
    }
}
