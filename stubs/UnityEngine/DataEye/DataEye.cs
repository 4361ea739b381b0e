// Stand-in for the DataEye analytics SDK: every call does nothing.
using System;
using System.Collections.Generic;

public static class DCAgent
{
    // DCReportMode and DCTaskType are the game's own enums (DCEnums.cs), so they arrive here as Enum.
    public static void setReportMode(Enum mode) { }
    public static void onResume() { }
    public static void onPause() { }
    public static void onKillProcessOrExit() { }
}

public static class DCAccount
{
    public static void login(string accountId) { }
    public static void setGameServer(string gameServer) { }
    public static void setLevel(int level) { }
}

public static class DCLevels
{
    public static void begin(int levelNumber, string levelId) { }
    public static void complete(string levelId) { }
    public static void fail(string levelId, string failPoint) { }
}

public static class DCTask
{
    public static void begin(string taskName, Enum taskType) { }
    public static void complete(string taskName) { }
    public static void fail(string taskName, string reason) { }
}

public static class DCItem
{
    public static void buy(string itemId, string itemType, int itemCount, long virtualCurrency, string currencyType, string consumePoint) { }
    public static void get(string itemId, string itemType, int itemCount, string reason) { }
    public static void consume(string itemId, string itemType, int itemCount, string reason) { }
}

public static class DCCoin
{
    public static void setCoinNum(long total, string coinType) { }
    public static void lost(string reason, string coinType, long lost, long left) { }
    public static void gain(string reason, string coinType, long gain, long left) { }
}

public static class DCEvent
{
    public static void onEvent(string eventId) { }
    public static void onEvent(string eventId, string label) { }
    public static void onEvent(string eventId, Dictionary<string, string> map) { }
}
