// Stand-in of the TalkingData game analytics SDK: it keeps nothing and sends nothing.
using System.Collections.Generic;

public static class TalkingDataGA
{
	public static void SetVerboseLogEnabled()
	{
	}

	public static void OnStart(string appId, string channelId)
	{
	}

	public static void OnEnd()
	{
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
	}
}

public enum AccountType
{
	ANONYMOUS,
	REGISTERED
}

/// <summary>
/// The account the reports are made for, as SetAccount returns it.
/// </summary>
public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId)
	{
		return new TDGAAccount();
	}

	public void SetAccountType(AccountType type)
	{
	}

	public void SetAccountName(string accountName)
	{
	}

	public void SetGameServer(string gameServer)
	{
	}

	public void SetLevel(int level)
	{
	}
}

/// <summary>
/// Charge and reward reports; nothing is sent, and nothing is paid or checked here.
/// </summary>
public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
	}

	public static void OnChargeSuccess(string orderId)
	{
	}

	public static void OnReward(double amount, string reason)
	{
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int number, double priceInVirtualCurrency)
	{
	}
}

public static class TDGAMission
{
	public static void OnBegin(string mission)
	{
	}

	public static void OnCompleted(string mission)
	{
	}

	public static void OnFailed(string mission, string cause)
	{
	}
}
