/*
 * Bridges the game to the quicksdk channel SDK. Start publishes this MonoBehaviour as the static
 * Instance, registers it as the SDK listener, and creates the shared role record. The public
 * methods (login, logout, pay, role reporting, toolbar, exit) call the SDK singleton. The
 * overridden listener callbacks receive the results and forward most of them to SdkManagers.
 * m_GameRoleInfo is shared state: setRoleInfo fills it, and onPay, onCreatRole, onEnterGame and
 * onUpdateRoleInfo send it, so setRoleInfo has to run first for those calls to carry role data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AndroidAndIosQuickSdk : quicksdk.QuickSDKListener
{
    /// <summary>
    /// Seconds that exitGame waits after onExitSuccess before telling the SDK to end the game.
    /// </summary>
    private const float _WAITING_EXIT_TIME = 3.0f;

    /// <summary>
    /// Assigned only in Start, so Instance is null until then; a later instance's Start overwrites
    /// it.
    /// </summary>
    private static AndroidAndIosQuickSdk _instance;

    private quicksdk.UserInfo m_userInfo;

    private quicksdk.GameRoleInfo m_GameRoleInfo;

    /// <summary>
    /// Set by onInitSuccess and cleared by onInitFailed; nothing in this class reads it.
    /// </summary>
    public bool m_bIsInit = false;

    /// <summary>
    /// Set true at the end of LoginSucess; nothing here resets it, including onLogoutSuccess.
    /// </summary>
    public bool bLogined = false;

    public static AndroidAndIosQuickSdk Instance { get { return _instance; } }

    /// <summary>
    /// Null until the first non-null onLoginSuccess; switching accounts does not replace it.
    /// </summary>
    public quicksdk.UserInfo LoginUserInfo { get { return m_userInfo; } }
    public quicksdk.GameRoleInfo GetGameRoleInfo { get { return m_GameRoleInfo; } }

    void showLog(string title, string message)
    {
        Debug.Log("QuickSDK: " + title + ", message: " + message);
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("quick  start ");
        _instance = this;
        // Registering this object is what routes every listener override below back to this
        // instance.
        quicksdk.QuickSDK.getInstance().setListener(this);

        // Created once and then changed in place by setRoleInfo, so role and pay calls made before
        // Start pass null.
        m_GameRoleInfo = new quicksdk.GameRoleInfo();
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))          //点击返回键 
        {
        }
    }

    // 调用登陆接口
    public void onLogin()
    {
        // The outcome comes back through onLoginSuccess or onLoginFailed rather than as a return
        // value.
        quicksdk.QuickSDK.getInstance().login();
    }

    public void onLogout()
    {
        // Success is reported through onLogoutSuccess.
        quicksdk.QuickSDK.getInstance().logout();
    }

	/// <summary>
	/// 调起支付 
	/// </summary>
	/// <param name="productId">产品的 ID</param>
	/// <param name="productName">产品的名称</param> 
	/// <param name="goodsDesc">产品描述信息</param>
	/// <param name="price">产品的价格，保留小数点两位</param>	
	/// <param name="count">产品的数量，默认填1</param>
	/// <param name="cpOrderID">游戏生成的订单号，储值游戏必传，单机游戏传空</param> 
	/// <param name="payDes">支付透传字段，该参数会回传给游戏服务器</param>
    public void onPay(
        string productId, string productName,
        string goodsDesc, float price,
        int count, string cpOrderID,
        string payDes)
    {
        quicksdk.OrderInfo inParams = new quicksdk.OrderInfo();
        inParams.goodsID = productId; //32位以内字母或数字
        inParams.goodsName = productName;
        inParams.goodsDesc = goodsDesc;
        // Every order uses the same fixed unit label, whatever the product.
        inParams.quantifier = "个";
        inParams.extrasParams = payDes;//支付透传字段，该参数会回传给游戏服务器 
        inParams.count = count;
    
        //单位：元
        inParams.amount = price;
        // amount and price both receive the same price argument.
        inParams.price = price;
        // Every order carries the same fixed server endpoint.
        inParams.callbackUrl = "http://203.0.113.10/api/quick/sdk/quick/pay";
        inParams.cpOrderID = cpOrderID;

        // Sends whatever role data m_GameRoleInfo holds at this moment; the result arrives through
        // onPaySuccess, onPayCancel or onPayFailed.
        quicksdk.QuickSDK.getInstance().pay(inParams, m_GameRoleInfo);
    }
    /*
        * 注意： setRoleInfo 就是原来的submitRoleData 方法，代码内已经处理兼容
        * */
    public void setRoleInfo(
        string roleId,
        string roleName,
        string roleLevel,
        string serverId,
        string serverName,
        string balance,
        string vipLevel,
        string parytName,
        string roleCTime
        )
    {
        quicksdk.GameRoleInfo roleInfo = new quicksdk.GameRoleInfo();
        // Values go into the shared m_GameRoleInfo rather than a new object, so they persist until
        // the next setRoleInfo; every value is stored as the string given.
        m_GameRoleInfo.gameRoleBalance = balance;
        m_GameRoleInfo.gameRoleID = roleId;
        m_GameRoleInfo.gameRoleLevel = roleLevel;
        m_GameRoleInfo.gameRoleName = roleName;
        m_GameRoleInfo.partyName = parytName;
        m_GameRoleInfo.serverID = serverId;
        m_GameRoleInfo.serverName = serverName;
        m_GameRoleInfo.vipLevel = vipLevel;
        m_GameRoleInfo.roleCreateTime = roleCTime;
    }

    public void onCreatRole()
    {
        // createRole, enterGame and updateRole each send the shared record as it stands, with no
        // check that setRoleInfo ran.
        quicksdk.QuickSDK.getInstance().createRole(m_GameRoleInfo);
    }

    public void onEnterGame()
    {
        quicksdk.QuickSDK.getInstance().enterGame(m_GameRoleInfo);
    }

    public void onUpdateRoleInfo()
    {
        quicksdk.QuickSDK.getInstance().updateRole(m_GameRoleInfo);
    }

    public void onExit()
    {
        // A channel with its own exit dialog is handed to the SDK's exit; otherwise the game's
        // MenuSysManager runs its own exit flow.
        if (quicksdk.QuickSDK.getInstance().isChannelHasExitDialog())
        {
            quicksdk.QuickSDK.getInstance().exit();
        }
        else
        {
            App.SingletonMonoBehaviour<MenuSysManager>.Instance.onGameExit();
        }
    }
    
    public void onShowToolbar()
    {
        // The toolbar position is fixed to the bottom-left.
        quicksdk.QuickSDK.getInstance().showToolBar(quicksdk.ToolbarPlace.QUICK_SDK_TOOLBAR_BOT_LEFT);
    }

    public void onHideToolbar()
    {
        quicksdk.QuickSDK.getInstance().hideToolBar();
    }
    
    //进入SDK的个人中心
    public void onEnterUserCenter()
    {
        // The returned string is discarded, as it is in onEnterBBS, onEnterCustomer and
        // onPauseGame.
        string result = quicksdk.QuickSDK.getInstance().callFunction(
			quicksdk.FuncType.QUICK_SDK_FUNC_TYPE_ENTER_USER_CENTER);
    }

    /// <summary>
    /// 进入BBS
    /// </summary>
    public void onEnterBBS()
    {
        string result = quicksdk.QuickSDK.getInstance().callFunction(
			quicksdk.FuncType.QUICK_SDK_FUNC_TYPE_ENTER_BBS);
    }

    /// <summary>
    /// 进入客服中心
    /// </summary>
    public void onEnterCustomer()
    {
        string result = quicksdk.QuickSDK.getInstance().callFunction(
			quicksdk.FuncType.QUICK_SDK_FUNC_TYPE_ENTER_CUSTOMER_CENTER);
    }

    /*
     * 获取渠道用户的uid
     * */
    public void onUserId()
    {
        string userId = quicksdk.QuickSDK.getInstance().userId();
        // The id is only logged, not returned or stored.
        showLog("userId", userId);
    }

    /*
    * 获取渠道名称
    * */
    public string onGetChannelName()
    {
        string name = quicksdk.QuickSDK.getInstance().channelName();
        // Concatenating with string.Empty turns a null name into an empty string for the log only;
        // the raw value is returned.
        showLog("channelName", string.Empty + name);
        return name;
    }
    /*
    * 获取渠道的id，为了额外校验，如部分游戏需要对接渠道的服务器API，获取登陆校验结果
    * */
    public string onGetCid()
    {
        int type = quicksdk.QuickSDK.getInstance().channelType();
        showLog("channelType", string.Empty + type);
        // The integer channel type is returned as decimal text, e.g. 9 becomes "9".
        return type.ToString();
    }
    /*
    * 当前渠道是否支持该功能，对于游戏中的功能按钮如论坛，切换帐号等，可以在登录成功后，选择不支持的隐藏掉
    * FuncType.QUICK_SDK_FUNC_TYPE_ENTER_BBS             //论坛
    * FuncType.QUICK_SDK_FUNC_TYPE_ENTER_USER_CENTER     //进入渠道个人中心
    * FuncType.QUICK_SDK_FUNC_TYPE_ENTER_CUSTOMER_CENTER //进入客户中心
    * FuncType.QUICK_SDK_FUNC_TYPE_SHOW_TOOLBAR          //显示浮动工具条
    * FuncType.QUICK_SDK_FUNC_TYPE_HIDE_TOOLBAR          //隐藏浮动工具条
    * FuncType.QUICK_SDK_FUNC_TYPE_PAUSED_GAME			  //暂停游戏
    * */
    public void onFuctionSupport(int type)
    {
        // The int is cast to FuncType without a range check; the answer is only logged.
        bool support = quicksdk.QuickSDK.getInstance().isFunctionSupported(
			(quicksdk.FuncType)type);
        showLog("fuctionSupport", (support ? "yes" : "no"));
    }

    /*
     * 获取mysdk.xml或config.xml里面配置的字段信息
     * */
    public void onGetConfigValue(string key)
    {
        string value = quicksdk.QuickSDK.getInstance().getConfigValue(key);
        showLog("onGetConfigValue", key + ": " + value);
    }

    /*
     * 游戏暂停时调用
     * */
    public void onPauseGame()
    {
        // While timeScale is 0, WaitForSeconds does not advance, so the delayed exitGame coroutine
        // stays stalled until onResumeGame restores it.
        Time.timeScale = 0;
        string result = quicksdk.QuickSDK.getInstance()
			.callFunction(quicksdk.FuncType.QUICK_SDK_FUNC_TYPE_PAUSED_GAME);

    }
    /*
     * 游戏暂停中恢复游戏时调用
     * */
    public void onResumeGame()
    {
        // Always restores 1, not whatever scale was in effect before the pause.
        Time.timeScale = 1;
    }

    /// <summary>
    /// 初始化回调
    /// </summary>
    public override void onInitSuccess()
    {
        showLog("onInitSuccess", string.Empty);
        m_bIsInit = true;
    }

    /// <summary>
    /// 初始化失败回调
    /// </summary>
    /// <param name="errMsg">初始化失败信息</param>
    public override void onInitFailed(quicksdk.ErrorMsg errMsg)
    {
        m_bIsInit = false;
        showLog("onInitFailed", "msg: " + errMsg.errMsg);
    }

    /// <summary>
    /// 登录成功回调
    /// </summary>
    /// <param name="userInfo">登录成功之后的用户信息</param>
    public override void onLoginSuccess(quicksdk.UserInfo userInfo)
    {
        // A null userInfo is ignored: nothing is logged, stored or forwarded, and bLogined stays
        // unchanged.
        if (userInfo != null)
        {
            showLog("onLoginSuccess", "uid: " + userInfo.uid + " ,username: " + userInfo.userName + ", msg: " + userInfo.errMsg);
            LoginSucess(userInfo);
        }
    }

    //登陆成功
    private void LoginSucess(quicksdk.UserInfo userInfo)
    {
		Debug.Log ("------State : CODE_SUCCESS ");	
		m_userInfo = userInfo;
        // onGetCid runs before Access_Token and UID are assigned, and onLoginSuccess after them,
        // so SdkManagers sees the new token only in the later call.
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onGetCid();
        App.SingletonMonoBehaviour<SdkManagers>.Instance.Access_Token = userInfo.token;
        App.SingletonMonoBehaviour<SdkManagers>.Instance.UID = userInfo.uid;

        Debug.Log("Show MessageBox");
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onLoginSuccess(userInfo.token, userInfo.uid);
        // Set last, after SdkManagers has handled the success.
        bLogined = true;
		Debug.Log ("Finish !!!~!");	
    }

    /// <summary>
    /// 切换账号成功回调
    /// </summary>
    /// <param name="userInfo">切换账号成功之后的用户信息</param>
    public override void onSwitchAccountSuccess(quicksdk.UserInfo userInfo)
    {
        // Unlike onLoginSuccess, there is no null check, and m_userInfo and bLogined are left
        // unchanged; only SdkManagers receives the new token and uid.
        showLog("onLoginSuccess", "uid: " + userInfo.uid + " ,username: " + userInfo.userName + ", msg: " + userInfo.errMsg);

        Debug.Log("android_call_u3d_tbl_switch_account_response");
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onSwitchAccountSuccess(userInfo.token, userInfo.uid);
    }

	
    /// <summary>
    /// 登录失败回调
    /// </summary>
    public override void onLoginFailed(quicksdk.ErrorMsg errMsg)
    {
        // Only the error text is forwarded; no state here changes.
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onLoginFailed(errMsg.errMsg);
    }

    /// <summary>
    /// 注销成功回调
    /// </summary>
    public override void onLogoutSuccess()
    {
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onLogoutSuccess();
    }

    /// <summary>
    /// 支付成功回调
    /// </summary>
    /// <param name="payResult">支付成功之后的数据</param>		
    public override void onPaySuccess(quicksdk.PayResult payResult)
    {
        // The success, cancel and failure callbacks each forward the same three PayResult fields,
        // so SdkManagers can match a result to its order.
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onPaySuccess(payResult.extraParam, payResult.cpOrderId, 
						payResult.orderId);

    }

    /*
    * 支付取消回调(部分渠道没有)
    * */
    public override void onPayCancel(quicksdk.PayResult payResult)
    {
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onPayCancel(payResult.extraParam, payResult.cpOrderId, 
						payResult.orderId);
    }

    /*
    * 支付失败回调
    * */
    public override void onPayFailed(quicksdk.PayResult payResult)
    {
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onPayFailed(payResult.extraParam, payResult.cpOrderId, 
						payResult.orderId);

    }

    /*
    * 退出回调(用于游戏退出确认框消失后，关闭)
	* 两种情况下触发： 
	1、如果渠道没有退出框，在退出弹出我们自己的退出确认框，游戏确认退出，则触发回调通知游戏关闭界面，退出游戏。
	2、如果渠道有退出框，在退出时会弹出渠道退出框，直接触发回调，通知我们的游戏界面直接退出。				
    * */
    public override void onExitSuccess()
    {
        // The coroutine is started first but yields immediately, so SdkManagers is notified before
        // the SDK exit; disabling or destroying this object within the wait stops the coroutine.
        StartCoroutine(exitGame());
        App.SingletonMonoBehaviour<SdkManagers>.Instance.onExitSuccess();
    }

    private IEnumerator exitGame()
    {
        //处理SDK退出后,回调界面返回太快问题，通知游戏延时3秒,SDK退出
        yield return new WaitForSeconds(_WAITING_EXIT_TIME);
        // Runs only after the wait measured in scaled time.
        quicksdk.QuickSDK.getInstance().exitGame();
    }
}
