/*
 * Sends gameplay and account analytics to the DataEye agent classes from one MonoBehaviour, which
 * callers reach through the static instance property. Every public reporting method first reads
 * GameClient.instance.preferences.WorkWithDataEye and returns silently when it is false, so
 * callers need no checks of their own. Init sets the report mode and resumes the agent. After
 * that, Unity's pause and quit callbacks keep the agent's session in step with the app. SetAccount
 * and OnLevelUp read their values from GameClient.instance.playerContext.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using ProtoBuf;

public class DataEyeManger : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this unconditionally, so the most recently awoken DataEyeManger wins. It stays
    /// null until one has run Awake.
    /// </summary>
    static DataEyeManger _instance;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Picks the test app id when UseDataEyeTestAppId is set and the live one otherwise. The id is
    /// chosen before the WorkWithDataEye check and is used only in the log line below.
    /// </summary>
    public void Init()
    {
        string dataEyeAppId = string.Empty;
        if (!GameClient.instance.preferences.UseDataEyeTestAppId)
        {
            dataEyeAppId = GameClient.instance.preferences.DataEyeAppID;
        }
        else
        {
            dataEyeAppId = GameClient.instance.preferences.DataEyeAppIDTest;
        }
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }
        Debug.LogError("dataEyeAppId: " + dataEyeAppId);
        DCAgent.setReportMode(DCReportMode.DC_AFTER_LOGIN);//设置数据收集模式
        DCAgent.onResume();
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it comes back. The
    /// agent is paused or resumed to match.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        if (pauseStatus)
        {
            DCAgent.onPause();
        }
        else
        {
            DCAgent.onResume();
        }
    }

    private void OnApplicationQuit()
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }
        DCAgent.onKillProcessOrExit();
    }

    /// <summary>
    /// Logs the player in to the agent under an id built from the client's ChannelID and UserUID.
    /// </summary>
    public void OnLoginSuccess()
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCAccount.login(GameClient.instance.ChannelID + GameClient.instance.UserUID);
    }

    /// <summary>
    /// Pushes the current server name, player level and both currency balances from playerContext.
    /// The two CoinSetNum calls repeat the enabled check, which is already known to be true here.
    /// </summary>
    public void SetAccount()
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCAccount.setGameServer(GameClient.instance.playerContext.ServerDNName);
        DCAccount.setLevel(GameClient.instance.playerContext.bjLevel);
        CoinSetNum(GameClient.instance.playerContext.gameMoney, "GameMoney");
        CoinSetNum(GameClient.instance.playerContext.goldMoney, "GoldMoney");
    }

    public void LevelBegin(int levelNumber, string levelId)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCLevels.begin(levelNumber, levelId);
    }

    public void LevelComplete(string levelId)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCLevels.complete(levelId);
    }

    public void LevelFail(string levelId, string failPoint)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCLevels.fail(levelId, failPoint);
    }

    /// <summary>
    /// The level argument is not passed on. The reported level is read from playerContext.bjLevel,
    /// so that field has to be updated before this is called.
    /// </summary>
    public void OnLevelUp(int level)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCAccount.setLevel(GameClient.instance.playerContext.bjLevel);
    }

    public void TaskBegin(string taskName, DCTaskType taskType)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCTask.begin(taskName, taskType);
    }

    public void TaskFail(string taskName, string reason)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCTask.fail(taskName, reason);
    }

    public void TaskComplete(string taskName)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCTask.complete(taskName);
    }

    public void ItemBuy(string itemId, string itemType, int itemCnt, long vituralCurrency, string currencyType, string consumePoint)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCItem.buy(itemId, itemType, itemCnt, vituralCurrency, currencyType, consumePoint);
    }

    public void ItemGet(string itemId, string itemType, int itemCnt, string reason)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCItem.get(itemId, itemType, itemCnt, reason);
    }

    public void ItemConsume(string itemId, string itemType, int itemCnt, string reason)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCItem.consume(itemId, itemType, itemCnt, reason);
    }

    /// <summary>
    /// Sets the absolute balance of one currency type. CoinLost and CoinGain instead report a
    /// change together with the remaining amount.
    /// </summary>
    public void CoinSetNum(long coinNum, string coinType)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCCoin.setCoinNum(coinNum, coinType);
    }

    /// <summary>
    /// Lost is the amount spent and left is the balance after it. For example, spending 30 from 100
    /// is reported as Lost 30, left 70.
    /// </summary>
    public void CoinLost(string reason, string coinType, int Lost, int left)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCCoin.lost(reason, coinType, Lost, left);
    }

    public void CoinGain(string reason, string coinType, int gain, int left)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCCoin.gain(reason, coinType, gain, left);
    }

    public void OnCharge(string orderId, double currencyAmount)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }
    }

    public void OnChargeSuccess(string orderId)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        Debug.Log("DataEyeManger::OnChargeSuccess");
    }

    public void OnEvent(string eventName)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCEvent.onEvent(eventName);
    }

    public void OnEvent(string eventName, string label)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCEvent.onEvent(eventName, label);
    }

    public void OnEvent(string eventName, Dictionary<string, string> dict)
    {
        if (!GameClient.instance.preferences.WorkWithDataEye)
        {
            return;
        }

        DCEvent.onEvent(eventName, dict);
    }

    string channelName
    {
        get
        {
             return "IOSUnkonwChannel";
        }
    }

    /// <summary>
    /// Registers this component as the shared instance. A later Awake on another DataEyeManger
    /// replaces it.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }
    /// <summary>
    /// If Awake has not run yet, this logs an error and still returns null, so a caller that uses
    /// the result at once gets a NullReferenceException.
    /// </summary>
    public static DataEyeManger instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("DataEyeManager is Null!");
            }
            return _instance;
        }
    }
}
