// Stand-in for the TalkingData Game Analytics plug-in (TalkingDataGA, TDGAAccount, TDGAVirtualCurrency,
// TDGAItem, TDGAMission): accepts the calls; the account holds what it is given; nothing is sent.
using System.Collections.Generic;

public enum AccountType
{
	REGISTERED,
}

public class TDGAAccount
{
	public string AccountId { get; private set; }
	public string AccountName { get; private set; }
	public AccountType Type { get; private set; }
	public int Level { get; private set; }
	public string GameServer { get; private set; }

	public static TDGAAccount SetAccount(string accountId)
	{
		return new TDGAAccount { AccountId = accountId };
	}

	public void SetAccountName(string accountName)
	{
		AccountName = accountName;
	}

	public void SetAccountType(AccountType type)
	{
		Type = type;
	}

	public void SetLevel(int level)
	{
		Level = level;
	}

	public void SetGameServer(string gameServer)
	{
		GameServer = gameServer;
	}
}

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
	}

	public static void OnEnd()
	{
	}

	public static void OnEvent(string eventId, Dictionary<string, object> parameters)
	{
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
	}

	public static void OnChargeSuccess(string orderId)
	{
	}

	public static void OnReward(double virtualCurrencyAmount, string reason)
	{
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
	}

	public static void OnUse(string item, int itemNumber)
	{
	}
}

public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
	}

	public static void OnCompleted(string missionId)
	{
	}

	public static void OnFailed(string missionId, string cause)
	{
	}
}
