// Stand-in for the TalkingData Game Analytics SDK (outside code Unity compiled with the game): only the members
// the game calls. Nothing is sent anywhere; every call is recorded in TalkingDataGA.Events for tests to read.
// APP_ID is the project's own constant, not part of the SDK; it holds no real key.
using System.Collections.Generic;

public static class TalkingDataGA
{
	public const string APP_ID = "";

	/// <summary>One line per call, e.g. "OnEvent 刚刚进入游戏 device_model=..."; guarded by its own lock.</summary>
	public static readonly List<string> Events = new List<string>();

	internal static void Record(string line)
	{
		lock (Events) Events.Add(line);
	}

	public static void OnStart(string appId, string channelId)
	{
		Record("OnStart " + appId + " " + channelId);
	}

	public static void OnEnd()
	{
		Record("OnEnd");
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		var line = new System.Text.StringBuilder("OnEvent " + actionId);
		if (parameters != null) foreach (KeyValuePair<string, object> p in parameters) line.Append(' ').Append(p.Key).Append('=').Append(p.Value);
		Record(line.ToString());
	}
}

public class TDGAAccount
{
	string m_AccountId;

	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Record("SetAccount " + accountId);
		return new TDGAAccount { m_AccountId = accountId };
	}

	public void SetAccountName(string accountName)
	{
		TalkingDataGA.Record("SetAccountName " + m_AccountId + " " + accountName);
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		TalkingDataGA.Record("OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency);
	}
}
