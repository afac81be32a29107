// Stand-in for the DataEye analytics SDK: each call prints one line instead of reporting.
using System;

public class DCAgent
{
    private static readonly DCAgent instance = new DCAgent();

    public static DCAgent getInstance()
    {
        return instance;
    }

    public void initWithAppIdAndChannelId(string appId, string channelId)
    {
        Console.WriteLine("DataEye: init " + appId + " " + channelId);
    }

    public static void onKillProcessOrExit()
    {
        Console.WriteLine("DataEye: exit");
    }
}

public class DCEvent
{
    public static void onEvent(string eventId, string label)
    {
        Console.WriteLine("DataEye: event " + eventId + " " + label);
    }
}

public class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, double amount, string currency, string payType)
    {
        Console.WriteLine("DataEye: payment " + orderId + " " + amount + " " + currency + " " + payType);
    }
}
