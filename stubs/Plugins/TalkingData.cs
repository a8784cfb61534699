// Stand-in of the TalkingData game analytics SDK: it keeps what it is told and sends nothing.
using System.Collections.Generic;

public static class TalkingDataGA
{
	public static bool VerboseLogEnabled;
	public static string AppId;
	public static string ChannelId;
	public static bool SessionOpen;
	public static int SessionStarts;
	public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public static void SetVerboseLogEnabled()
	{
		VerboseLogEnabled = true;
	}

	public static void OnStart(string appId, string channelId)
	{
		AppId = appId;
		ChannelId = channelId;
		SessionOpen = true;
		SessionStarts++;
	}

	public static void OnEnd()
	{
		SessionOpen = false;
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, object>>(actionId, parameters));
	}
}

public enum AccountType
{
	ANONYMOUS,
	REGISTERED
}

/// <summary>
/// The account the reports are made for; SetAccount makes it the current one.
/// </summary>
public class TDGAAccount
{
	public static TDGAAccount Current;

	public string AccountId;
	public AccountType Type;
	public string AccountName;
	public string GameServer;
	public int Level;

	public static TDGAAccount SetAccount(string accountId)
	{
		Current = new TDGAAccount();
		Current.AccountId = accountId;
		return Current;
	}

	public void SetAccountType(AccountType type)
	{
		Type = type;
	}

	public void SetAccountName(string accountName)
	{
		AccountName = accountName;
	}

	public void SetGameServer(string gameServer)
	{
		GameServer = gameServer;
	}

	public void SetLevel(int level)
	{
		Level = level;
	}
}

/// <summary>
/// Charge and reward reports. A reported success is only recorded: nothing is paid or checked here.
/// </summary>
public static class TDGAVirtualCurrency
{
	public static readonly List<(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)> ChargeRequests
		= new List<(string, string, double, string, double, string)>();
	public static readonly List<string> ChargeSuccesses = new List<string>();
	public static readonly List<(double amount, string reason)> Rewards = new List<(double, string)>();

	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		ChargeRequests.Add((orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType));
	}

	public static void OnChargeSuccess(string orderId)
	{
		ChargeSuccesses.Add(orderId);
	}

	public static void OnReward(double amount, string reason)
	{
		Rewards.Add((amount, reason));
	}
}

public static class TDGAItem
{
	public static readonly List<(string item, int number, double priceInVirtualCurrency)> Purchases = new List<(string, int, double)>();

	public static void OnPurchase(string item, int number, double priceInVirtualCurrency)
	{
		Purchases.Add((item, number, priceInVirtualCurrency));
	}
}

public static class TDGAMission
{
	public static readonly List<string> Begun = new List<string>();
	public static readonly List<string> Completed = new List<string>();
	public static readonly List<(string mission, string cause)> Failed = new List<(string, string)>();

	public static void OnBegin(string mission)
	{
		Begun.Add(mission);
	}

	public static void OnCompleted(string mission)
	{
		Completed.Add(mission);
	}

	public static void OnFailed(string mission, string cause)
	{
		Failed.Add((mission, cause));
	}
}
