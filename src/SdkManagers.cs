/*
 * Connects the game to a native login and payment SDK proxy (AndroidAndIosQuickSdk) and to
 * TalkingDataManager analytics, and keeps the Android screen in immersive fullscreen. Awake builds
 * child objects that hold both components. Start keeps this object across scenes, sets up
 * analytics after 0.1 s, and stores the activity's decor view so the fullscreen flags can be set
 * again on each focus change. Game-facing methods forward to the SDK proxy. The SDK then calls
 * back into the public on* methods, which fill in the shared UID, Access_Token and
 * Android_Current_CID fields. On login success a coroutine checks the user with the server and
 * starts the game from the title menu.
 */
using System.Collections;
using System.Collections.Generic;
using App;
using SoundControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SdkManagers : SingletonMonoBehaviour<SdkManagers>
{
    /// <summary>
    /// These values match Android's View system UI flags. TurnImmersiveModeOn ORs them: 4096 | 4 |
    /// 2 = 4102.
    /// </summary>
    private const int SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 4096;
    private const int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;
    private const int SYSTEM_UI_FLAG_FULLSCREEN = 4;
    /// <summary>
    /// UID, DeviceId, Channel and Access_Token hold "0" until an SDK callback or onGetCid replaces
    /// them.
    /// </summary>
    public string UID = "0";
    public string DeviceId="0";
    public string Channel = "0";
    public string ChannelName = string.Empty;
    public string Access_Token = "0";
    public string User_Name = string.Empty;
    public string Nick_Name = string.Empty;
    private GameObject _obj_sdk = null;
    public bool LoginState = false;
    public bool ISChangeAccountState = false;          //true 切换账号成功 false切换账号失败 或未执行
    /// <summary>
    /// Set only by onGetCid. It is the prefix of the user id that login and account switch build as
    /// "CID_uid".
    /// </summary>
    public string Android_Current_CID;
    /// <summary>
    /// Passed unchanged as the order id on every Buy call. This class never assigns it, so it stays
    /// empty unless set from outside.
    /// </summary>
    public string CpOrderId = string.Empty;

    //存储chaping回调 成功还是失败状态
    public int payResult = (int)payResultEnum.DEFINE;
    /// <summary>
    /// DEFINE (-1) means no payment callback has arrived yet. The other values are written by
    /// onPaySuccess, onPayFailed and onPayCancel.
    /// </summary>
    public enum payResultEnum//支付结果状态枚举
    {
        SUCCESS = 0,
        FAILED = 1,
        CANCLE = 2,
        DEFINE = -1
    }

    /// <summary>
    /// _obj_sdk must be set before CreateAndoridSDK runs, because that method does nothing when
    /// _obj_sdk is null.
    /// </summary>
    protected override void OnAwake()
    {
        //获取当前GameObject对象  
      _obj_sdk=  this.gameObject;

        // This runs in Awake, so the SDK proxy and TalkingDataManager exist before Start schedules
        // InitTalkingData.
        CreateAndoridSDK();
    }

    /// <summary>
    /// The channel is read first, so analytics starts with the SDK's channel id and not the default
    /// "0".
    /// </summary>
    private void InitTalkingData()
    {
         onGetCid();
        TalkingDataManager.Instance.OnInit(Channel);
    }

	void Start () {

		DontDestroyOnLoad(gameObject);
       
	    // The method is invoked by its name string, so renaming InitTalkingData would make this
	    // call do nothing, with no compile error.
	    Invoke("InitTalkingData",0.1f);

	    // Walks from UnityPlayer.currentActivity to its window and then to the decor view. The
	    // view is kept in a field so focus changes can reuse it and OnDestroy can release it.
	    AndroidJavaClass jcla = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jcla.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject win = jo.Call<AndroidJavaObject>("getWindow");
        decorView = win.Call<AndroidJavaObject>("getDecorView");
        TurnImmersiveModeOn();
    }

    /// <summary>
    /// Runs on every focus change, whether focus is gained or lost, and sets the flags again each
    /// time.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        TurnImmersiveModeOn();
    }

    void TurnImmersiveModeOn()
    {
        decorView.Call("setSystemUiVisibility",
            SYSTEM_UI_FLAG_IMMERSIVE_STICKY |
            SYSTEM_UI_FLAG_FULLSCREEN |
            SYSTEM_UI_FLAG_HIDE_NAVIGATION);
    }

    /// <summary>
    /// Releases the Java reference held since Start.
    /// </summary>
    void OnDestroy()
    {
        //释放AndroidJavaObject变量
        decorView.Dispose();
    }

    private void Update()
    {
        //press the Back on the phone
       if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the hardware Back button is reported as Escape. Releasing it asks the SDK
            // to run its exit flow.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                onExit();
            }
        }
    }
    //创建SDK资源
    void CreateAndoridSDK()
    {
        // Builds AndroidPlugins with two children: AndroidForQuick holds the SDK proxy and
        // objTalkingData holds TalkingDataManager.
        if (null != _obj_sdk)
        {
            //添加SDK集合节点
            GameObject objUtils = new GameObject();
            objUtils.name = "AndroidPlugins";
            objUtils.transform.parent = _obj_sdk.transform;

            //添加SDK代理类
            GameObject objSdkAndroid = new GameObject() { name = "AndroidForQuick", transform = { parent = objUtils.transform } };
            AndroidAndIosQuickSdk sdk = objSdkAndroid.AddComponent<AndroidAndIosQuickSdk>();

            //添加Talking Data代理类
            GameObject objSdkTD = new GameObject() { name = "objTalkingData", transform = { parent = objUtils.transform } };
            TalkingDataManager td = objSdkTD.AddComponent<TalkingDataManager>();
        }
    }

    /// <summary>
    /// Uses the same layout as CreateAndoridSDK under an iOSPlugins node. Calling both methods
    /// would add a second SDK proxy and a second TalkingDataManager.
    /// </summary>
    public void CreateIosSDK()
    {
        if (null != _obj_sdk)
        {
            //添加SDK集合节点
            GameObject objUtils = new GameObject();
            objUtils.name = "iOSPlugins";
            objUtils.transform.parent = _obj_sdk.transform;

            //添加SDK代理类
            GameObject objSdkAndroid = new GameObject() { name = "objIOSForQuick", transform = { parent = objUtils.transform } };
            AndroidAndIosQuickSdk sdk = objSdkAndroid.AddComponent<AndroidAndIosQuickSdk>();

            //添加Talking Data代理类
            GameObject objSdkTD = new GameObject() { name = "objTalkingData", transform = { parent = objUtils.transform } };
            TalkingDataManager td = objSdkTD.AddComponent<TalkingDataManager>();
        }
    }

    /// <summary>
    /// 调用登录
    /// </summary>
    public void Login()
    {
        AndroidAndIosQuickSdk.Instance.onLogin();
    }

    /// <summary>
    /// 设置角色信息
    /// </summary>
    public void SetUserInfo(SdkNeedSetUserInfoType _id, string roleId, string roleName, string roleLevel, string serverId, string serverName, string balance, string viplevel, string parytName, string roleCTime)
    {
        // Role data is sent on every call, before the event call for that type. Any type other
        // than the three below only updates role info.
        AndroidAndIosQuickSdk.Instance.setRoleInfo(roleId, roleName, roleLevel, serverId, serverName, balance, viplevel, parytName, roleCTime);

        if (_id == SdkNeedSetUserInfoType.Login)
        {
            AndroidAndIosQuickSdk.Instance.onEnterGame();
            // int.Parse throws on a non-numeric level. For example, "12" becomes 12, but an empty
            // string fails before analytics is called.
            TalkingDataManager.Instance.OnLogin(roleId, int.Parse(roleLevel),App.Env.ApiHostName);
        }
        else if (_id == SdkNeedSetUserInfoType.CreateRole)
        {
            AndroidAndIosQuickSdk.Instance.onCreatRole();
            TalkingDataManager.Instance.OnCreateUser(roleId, roleName);
        }
        else if (_id == SdkNeedSetUserInfoType.LevelUp)
        {
            AndroidAndIosQuickSdk.Instance.onUpdateRoleInfo();
            TalkingDataManager.Instance.OnLevelUp(int.Parse(roleLevel));
        }
    }

    /// <summary>
    /// 调用支付
    /// </summary>
    public void Buy(string productId, string productName, string goodsDesc, int price, int count, string payDes)
    {
        // The int price is widened to float without rounding, so 600 becomes 600f.
        float payPrice = price;
        AndroidAndIosQuickSdk.Instance.onPay(productId, productName, goodsDesc, payPrice, count, CpOrderId, payDes);
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public void onLogout()
    {
        AndroidAndIosQuickSdk.Instance.onLogout();
    }

    /// <summary>
    /// 获取渠道名
    /// </summary>
    public void onGetChannelName()
    {
        ChannelName = AndroidAndIosQuickSdk.Instance.onGetChannelName();
    }

    /// <summary>
    /// 获取渠道号
    /// </summary>
    public void onGetCid()
    {
        // Keeps Channel and Android_Current_CID the same. Both login paths build the user id from
        // the CID value.
        Channel = AndroidAndIosQuickSdk.Instance.onGetCid();
        //记录当前CID
        Android_Current_CID = Channel;
    }

    public void onExit()
    {
        AndroidAndIosQuickSdk.Instance.onExit();
    }

    /// <summary>
    /// show balance Toolbar
    /// </summary>
    public void onShowToolbar()
    {
        AndroidAndIosQuickSdk.Instance.onShowToolbar();
    }

    /// <summary>
    /// hide balance Toolbar
    /// </summary>
    public void onHideToolbar()
    {
        AndroidAndIosQuickSdk.Instance.onHideToolbar();
    }

    /// <summary> 
    /// get sdk name
    /// </summary>
    /// <returns></returns>
    public string getSDKType()
    {
        // This identifier is sent to the server with the check-user request.
        return "quick";
    }
    void showLog(string title, string message)
    {
        Debug.Log("SdkManager: " + title + ", message: " + message);
    }

    private AndroidJavaObject decorView;

    /// <summary>
    /// Android and Ios quick SDK return
    /// 初始化成功回调
    /// </summary>
    public void onInitSuccess()
    {
    }
    /// <summary>
    /// Android and Ios quick SDK return
    /// 初始化失败或超时回调
    /// </summary>
    /// <param name="errMsg"></param>
    public void onInitFailed(string errMsg)
    {
        showLog("onInitFailed", "msg: " + errMsg);
    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 登录成功回调
    /// </summary>
    /// <param name="access_Token"></param>
    /// <param name="uid"></param>
    public void onLoginSuccess(string access_Token, string uid)
    {
        // The CID is refreshed before the user id is built. For example, CID "12" and uid "abc"
        // give "12_abc".
        Access_Token = access_Token;
        onGetCid();
        UID = uid;
        UserDataManager.Instance.SetUIID(this.Android_Current_CID + "_" + uid);

        // The server check runs as a coroutine, so the callback returns at once.
        StartCoroutine(StartCheckUser());
    }
    
    /// <summary>
    /// A handle of 0 means no request was issued, and the coroutine ends without stopping the title
    /// timer or starting the game. Otherwise it checks the request once per frame until it is done.
    /// </summary>
    IEnumerator StartCheckUser()
    {

        var handle = NetworkManager.Instance.Request(new NetworkRequestCheckUser(Access_Token, UID, Android_Current_CID, getSDKType()));
        Debug.Log("handle=" + handle);
        if (0 != handle)
        {
            while (!NetworkManager.Instance.RequestIsDone(handle))
            {
                Debug.Log("state:" + NetworkManager.Instance.RequestIsDone(handle));
                yield return null;

            }
            NetworkRequestCheckUser res = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestCheckUser;
            // Returns null when the title menu is not present. In that case the request result is
            // still checked, but nothing starts.
            var titleObj = GameObject.Find("MenuManagerTitle/CanvasLow/MenuTitle(Clone)");
            var enterScene = titleObj != null ? titleObj.GetComponent<MenuTitle>() : null;
            if(enterScene != null)
            {
                // The title's SDK timer is stopped whether the check succeeds or fails.
                enterScene.StopSDKTimeSpace();
            }
            // The game starts only when the response result code is SUCCESS. The handle is
            // destroyed in both branches.
            if (null != res && res.response.result_code == NetWorkError.ErrorStatus.SUCCESS)
            {
                //登录成功
                if (enterScene != null)
                {
                    enterScene.StartGame();
                }
                NetworkManager.Instance.Destroy(handle);

            }

            else
            {
                NetworkManager.Instance.Destroy(handle);
                yield break;
            }

         }
       
    }

    /// <summary>
    /// 从SDK which called the successful account transfer,return UID,Token
    /// </summary>
    /// <param name="access_Token"></param>
    /// <param name="uid"></param>
    public void onSwitchAccountSuccess(string access_Token, string uid)
    {
        // Unlike login, this does not call onGetCid, so the user id reuses the last stored CID.
        Access_Token = access_Token;
        UID = uid;
        Debug.Log("android_call_u3d_tbl_switch_account_response");
        ChangeAccountLogin();
    }
    //切换账号Loging 操作
    void ChangeAccountLogin()
    {
        // The scene name must match exactly, so a renamed title scene would trigger a jump every
        // time.
        string sceneName = SceneManager.GetActiveScene().name;
        //如果当前场景不是Title场景，先转过去
        if (!sceneName.Equals("TitleScene"))
        {
            GameSceneController.Instance.StartTitleJump();
        }
        UserDataManager.Instance.SetUIID(this.Android_Current_CID + "_" + UID);

        // Nothing in this class sets this flag back to false.
        ISChangeAccountState = true;

    }

    /// <summary>
    /// Login failed
    /// </summary>
    /// <param name="errMsg"></param>
    public void onLoginFailed(string errMsg)
    {
        //登录失败弹出错误提示框
        //关闭游戏之前，关闭时间框
        MenuTitle mt = MenuManager.Instance.m_MenuPrefabList[0].GetComponent<MenuTitle>();
        // Treats the first entry of m_MenuPrefabList as the title menu and stops its timer before
        // the error dialog opens.
        mt.StopSDKTimeSpace();
        // Both texts come from master data by numeric id: 103 from Global for the button, 3600011
        // from Home for the message.
        string text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
        MenuDialogDecide.OpenParameter select = new MenuDialogDecide.OpenParameter
        {
            ButtonName = text,
        };


        string textContent = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3600011);
        DialogParameter.OpenParameter init = new DialogParameter.OpenParameter(string.Empty,
            textContent,
            null,
           select);

        // The close handler is empty, so closing the dialog does nothing more.
        MenuDialogManager.OnDialogClose close = (data) =>
       {
       };

        //在游戏异常状态下所弹出的提示框
        MenuDialogId DialogId = MenuDialogId.SysDialogStart;
        // If there is no dialog manager, a login failure only stops the timer and shows nothing.
        if (MenuDialogManager.Instance != null)
        {
            MenuDialogManager.Instance.OpenDialog(DialogId, close, init);
        }
    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 退出登录成功回调
    /// </summary>
    public void onLogoutSuccess()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        //如果当前场景不是Title场景，先转过去
        if (!sceneName.Equals("TitleScene"))
        {
            GameSceneController.Instance.StartTitleJump();
        }
    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 支付成功回调
    /// </summary>
    /// <param name="extraParam"></param>
    /// <param name="orderId"></param>
    /// <param name="cpOrderId"></param>
    public void onPaySuccess(string extraParam = "", string orderId = "", string cpOrderId = "")
    {
        // The three payment callbacks only record their outcome in payResult and ignore the order
        // ids they receive.
        payResult = (int)payResultEnum.SUCCESS;
    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 支付取消回调
    /// </summary>
    /// <param name="extraParam"></param>
    /// <param name="orderId"></param>
    /// <param name="cpOrderId"></param>
    public void onPayCancel(string extraParam = "", string orderId = "", string cpOrderId = "")
    {
        payResult = (int)payResultEnum.CANCLE;
    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 支付失败回调
    /// </summary>
    /// <param name="extraParam"></param>
    /// <param name="orderId"></param>
    /// <param name="cpOrderId"></param>
    public void onPayFailed(string extraParam = "", string orderId = "", string cpOrderId = "")
    {
        payResult = (int)payResultEnum.FAILED;
    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 退出游戏回调
    /// </summary>
    public void onExitSuccess()
    {

    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 分享成功回调
    /// </summary>
    public void onShareSuccess()
    {
        // The share callbacks only write a log line.
        showLog("onShareSuccess", "msg: ");
    }

    /// <summary>
    /// Android and Ios quick SDK return
    /// 分享取消回调
    /// </summary>
    public void onShareCancel()
    {
        showLog("onShareCancel", "msg: ");
    }
    /// <summary>
    /// Android and Ios quick SDK return
    /// 分享失败回调
    /// </summary>
    /// <param name="errMsg"></param>
    public void onShareFiled(string errMsg)
    {
        showLog("onShareFiled", "msg: " + errMsg);
    }
}
