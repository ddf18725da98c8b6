// Stand-in for the quicksdk plug-in (QuickSDK sign-in and payment SDK): answers through the game's
// QuickSDKListener. Sign-in answers with the user named by the environment variable QUICKSDK_USER
// (default "localuser"). Payment answers unpaid (onPayFailed); only a test's call to
// QuickSDK.PayNextOrder() makes the next order answer onPaySuccess. Nothing is sent anywhere.
using System;

namespace quicksdk
{
	public enum FuncType
	{
		QUICK_SDK_FUNC_TYPE_ENTER_BBS,
		QUICK_SDK_FUNC_TYPE_ENTER_USER_CENTER,
		QUICK_SDK_FUNC_TYPE_ENTER_CUSTOMER_CENTER,
		QUICK_SDK_FUNC_TYPE_PAUSED_GAME,
	}

	public enum ToolbarPlace
	{
		QUICK_SDK_TOOLBAR_BOT_LEFT,
	}

	public class UserInfo
	{
		public string uid;
		public string userName;
		public string token;
		public string errMsg;
	}

	public class GameRoleInfo
	{
		public string gameRoleBalance;
		public string gameRoleID;
		public string gameRoleLevel;
		public string gameRoleName;
		public string partyName;
		public string serverID;
		public string serverName;
		public string vipLevel;
		public string roleCreateTime;
	}

	public class OrderInfo
	{
		public string goodsID;
		public string goodsName;
		public string goodsDesc;
		public string quantifier;
		public string extrasParams;
		public int count;
		public float amount;
		public float price;
		public string callbackUrl;
		public string cpOrderID;
	}

	public class PayResult
	{
		public string orderId;
		public string cpOrderId;
		public string extraParam;
	}

	public class ErrorMsg
	{
		public string errMsg;
	}

	public abstract class QuickSDKListener : UnityEngine.MonoBehaviour
	{
		public abstract void onInitSuccess();
		public abstract void onInitFailed(ErrorMsg errMsg);
		public abstract void onLoginSuccess(UserInfo userInfo);
		public abstract void onSwitchAccountSuccess(UserInfo userInfo);
		public abstract void onLoginFailed(ErrorMsg errMsg);
		public abstract void onLogoutSuccess();
		public abstract void onPaySuccess(PayResult payResult);
		public abstract void onPayCancel(PayResult payResult);
		public abstract void onPayFailed(PayResult payResult);
		public abstract void onExitSuccess();
	}

	public class QuickSDK
	{
		private static readonly QuickSDK instance = new QuickSDK();
		private static bool payNextOrder;
		private QuickSDKListener listener;
		private UserInfo user;

		public static QuickSDK getInstance()
		{
			return instance;
		}

		/// <summary>For tests only: the next pay() answers onPaySuccess instead of onPayFailed.</summary>
		public static void PayNextOrder()
		{
			payNextOrder = true;
		}

		public void setListener(QuickSDKListener l)
		{
			listener = l;
		}

		public void login()
		{
			string name = Environment.GetEnvironmentVariable("QUICKSDK_USER");
			if (string.IsNullOrEmpty(name))
			{
				name = "localuser";
			}
			// The token is a random GUID made here, not one issued by a channel.
			user = new UserInfo { uid = name, userName = name, token = Guid.NewGuid().ToString("N"), errMsg = string.Empty };
			listener.onLoginSuccess(user);
		}

		public void logout()
		{
			user = null;
			listener.onLogoutSuccess();
		}

		public void pay(OrderInfo order, GameRoleInfo role)
		{
			PayResult result = new PayResult { orderId = Guid.NewGuid().ToString("N"), cpOrderId = order.cpOrderID, extraParam = order.extrasParams };
			// PayNextOrder is this stub's own test hook. The flag is static and covers one order
			// only, and it is cleared before onPaySuccess runs.
			if (payNextOrder)
			{
				payNextOrder = false;
				listener.onPaySuccess(result);
			}
			else
			{
				listener.onPayFailed(result);
			}
		}

		public void createRole(GameRoleInfo role)
		{
		}

		public void enterGame(GameRoleInfo role)
		{
		}

		public void updateRole(GameRoleInfo role)
		{
		}

		public bool isChannelHasExitDialog()
		{
			return false;
		}

		public void exit()
		{
			listener.onExitSuccess();
		}

		public void exitGame()
		{
			UnityEngine.Application.Quit();
		}

		public void showToolBar(ToolbarPlace place)
		{
		}

		public void hideToolBar()
		{
		}

		public string callFunction(FuncType type)
		{
			return string.Empty;
		}

		public bool isFunctionSupported(FuncType type)
		{
			return false;
		}

		public string userId()
		{
			return user != null ? user.uid : string.Empty;
		}

		public string channelName()
		{
			return string.Empty;
		}

		public int channelType()
		{
			return 0;
		}

		public string getConfigValue(string key)
		{
			return string.Empty;
		}
	}
}
