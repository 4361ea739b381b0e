/*
 * Schedules device-local reminders through CocosPush when the app loses focus, and clears them all
 * when it regains focus. On losing focus it queues one-off alerts for when strength and energy
 * refill. NotificationByTime then adds reminders at fixed times of day, and
 * SetNotificationBiaojuCarArrive adds one alert per finished express slot. Every alert passes
 * through NotificationMessage, which only schedules target times still in the future. Each path
 * reads the player context from GameClient.instance, and player preferences switch reminder groups
 * on.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using System;
using Quaterex.ProjectM.LogicData;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;

public class NotificationManager : MonoBehaviour
{
    /// <summary>
    /// Registers the push service and clears any notifications still pending when the component
    /// starts.
    /// </summary>
    private void Awake()
    {
        Debug.Log("NotificationManager---Awake");
        CocosPush.RegisterNotificationService();
        CocosPush.CleanAllNotifications();
    }

    private void GetSettings()
    {
    }

    /// <summary>
    /// Stored as an int where 1 means enabled. A missing key also counts as enabled, and any other
    /// value, such as 0, turns off the strength-full alert.
    /// </summary>
    private bool strengthNotification
    {
        get { return PlayerPrefs.GetInt("StrengthFull", 1) == 1; }
    }

    private bool energyNotification
    {
        get { return PlayerPrefs.GetInt("EnergyFull", 1) == 1; }
    }

    /// <summary>
    /// Gates the noon and evening reminders in NotificationByTime.
    /// </summary>
    private bool getStrengthNotification
    {
        get { return PlayerPrefs.GetInt("Strength", 1) == 1; }
    }

    /// <summary>
    /// Unity passes true here when the app gains focus. True clears every pending alert, and false
    /// schedules the full set.
    /// </summary>
    private void OnApplicationFocus(bool paused)
    {
        Debug.Log("NotificationManager::OnApplicationFocus");
        PlayerContext playerContext = GameClient.instance.playerContext;
        // With no player context yet, nothing is scheduled or cleared.
        if (playerContext == null)
        {
            Debug.Log("NotificationManager::OnApplicationPause  PlayerContext is Null");
            return;
        }
        if (!paused)
        {
            if (strengthNotification)
            {
                // The full time is read as a remaining duration held as a time of day.
                // DateTime.Parse("00:00:00") gives today's midnight, so only a positive remainder
                // schedules an alert. For example, today at 01:30:00 gives 5400 seconds, so the
                // alert fires 90 minutes from now.
                if (DateTime.Compare(playerContext.GetStrengthFullTime(), DateTime.Parse("00:00:00")) > 0)
                {
                    Debug.Log("NotificationManager::strengthNotification  ok" + playerContext.GetStrengthFullTime().ToString() + " -00- " + DateTime.Parse("00:00:00").ToString());
                    // The int cast drops fractional seconds.
                    int strengthSeconds = (int)(playerContext.GetStrengthFullTime() - DateTime.Parse("00:00:00")).TotalSeconds;
                    // Strength uses id 11 and energy uses id 12.
                    NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("StrengthFullMessage", "StrengthFullMessage").Value, DateTime.Now.AddSeconds(strengthSeconds), false, 11);
                }
                Debug.Log("NotificationManager::strengthNotification  end " + playerContext.GetStrengthFullTime().ToString() + " -00- " + DateTime.Parse("00:00:00").ToString());
            }
            else
            {
                Debug.LogError("NotificationManager::strengthNotification  false " + playerContext.GetStrengthFullTime().ToString() + " -00- " + DateTime.Parse("00:00:00").ToString());
            }
            if (energyNotification)
            {
                if (DateTime.Compare(playerContext.GetEnergyFullTime(), DateTime.Parse("00:00:00")) > 0)
                {
                    Debug.Log("NotificationManager::strengthNotification  true " + playerContext.GetEnergyFullTime().ToString() + " -00- " + DateTime.Parse("00:00:00").ToString());
                    int energySeconds = (int)(playerContext.GetEnergyFullTime() - DateTime.Parse("00:00:00")).TotalSeconds;
                    NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EnergyFullMessage", "EnergyFullMessage").Value, DateTime.Now.AddSeconds(energySeconds), false, 12);
                }
                Debug.Log("NotificationManager::strengthNotification  end " + playerContext.GetEnergyFullTime().ToString() + " -00- " + DateTime.Parse("00:00:00").ToString());
            }
            else
            {
                Debug.LogError("NotificationManager::strengthNotification  false " + playerContext.GetEnergyFullTime().ToString() + " -00- " + DateTime.Parse("00:00:00").ToString());
            }
            // Time-of-day and express reminders are set only on losing focus, after the refill
            // alerts.
            NotificationByTime();
        }
        else
        {
            CocosPush.CleanAllNotifications();
        }
    }

    public void NotificationByTime()
    {
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        // All three targets are built on today's date.
        DateTime morning = new DateTime(year, month, day, 10, 0, 0);
        DateTime noon = new DateTime(year, month, day, 12, 0, 0);
        DateTime evening = new DateTime(year, month, day, 18, 0, 0);
        PlayerContext playerContext = GameClient.instance.playerContext;
        if (playerContext.bjLevel < 30)
        {
            // The morning reminder is only ever set for tomorrow at 10:00, and only once today's
            // 10:00 has passed. At 09:00 nothing is scheduled; at 11:00 tomorrow's 10:00 is.
            if (DateTime.Compare(morning, DateTime.Now) < 0)
            {
                NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GetUplineMessage", "GetUplineMessage").Value, morning.AddDays(1), true, 0);
                Debug.Log("NotificationManager::NotificationByTime 10:00 in tomorrow" + morning.AddDays(1).ToString() + "  " + playerContext.bjLevel);
            }
            else
            {
                Debug.Log("NotificationManager::NotificationByTime in tomorrow not happen" + morning.AddDays(1).ToString() + " " + playerContext.bjLevel);
            }
        }
        else
        {
            Debug.Log("NotificationManager::NotificationByTime 10:00  is higher than 30" + morning.AddDays(1).ToString() + " " + playerContext.bjLevel);
        }
        if (getStrengthNotification)
        {
            // Noon (id 1) and evening (id 2) each pick today's time if it is still ahead, else the
            // same time tomorrow. At 14:00 this gives tomorrow 12:00 and today 18:00.
            if (DateTime.Compare(noon, DateTime.Now) > 0)
            {
                NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GetStrengthMessage", "GetStrengthMessage").Value, noon, true, 1);
                Debug.Log("NotificationManager::NotificationByTime 12:00 in today");
            }
            else
            {
                NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GetStrengthMessage", "GetStrengthMessage").Value, noon.AddDays(1), true, 1);
            }
            if (DateTime.Compare(evening, DateTime.Now) > 0)
            {
                NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GetStrengthMessage", "GetStrengthMessage").Value, evening, true, 2);
                Debug.Log("NotificationManager::NotificationByTime 18:00 in today");
            }
            else
            {
                NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GetStrengthMessage", "GetStrengthMessage").Value, evening.AddDays(1), true, 2);
                Debug.Log("NotificationManager::NotificationByTime 18:00 in tomorrow");
            }
        }
        // Runs whatever the preference flags say.
        SetNotificationBiaojuCarArrive();
    }

    /// <summary>
    /// 本地推送
    /// </summary>
    public static void NotificationMessage(string message, DateTime newDate , bool isRepeatDay,int id)
    {
        Debug.Log("NotificationManager::NotificationMessage");
        // Target times at or before now are only logged, never scheduled.
        if (DateTime.Compare(newDate, DateTime.Now) > 0)
        {
            // The delay is the gap from now in milliseconds, truncated to an int.
            int time = (int)(newDate - DateTime.Now).TotalMilliseconds;
            // The title is left empty, and the id is passed straight to CocosPush.
            CocosPush.ShowLocalNotification(time, string.Empty, message, id);
            Debug.Log("NotificationManager::NotificationMessage:  delayTime" + time);
            Debug.Log("NotificationManager::NotificationMessage:" + newDate.ToString());
        }
        else
        {
            Debug.Log("NotificationManager::NotificationMessage:" + newDate.ToString());
        }
    }

    public static void SetNotificationBiaojuCarArrive()
    {
        List<DateTime> arriveTimes = GetSFExpressageTime();
        // Express alerts take ids from 3 upward, one per arrival, after the 0 to 2 used by the
        // time-of-day reminders. Two finished slots get ids 3 and 4.
        int id = 3;
        foreach (DateTime arriveTime in arriveTimes)
        {
            NotificationMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GetCarArriveMessage", "GetCarArriveMessage").Value, arriveTime, false, id);
            id++;
        }
    }

    public static List<DateTime> GetSFExpressageTime()
    {
        List<DateTime> times = new List<DateTime>();
        PlayerContext playerContext = GameClient.instance.playerContext;
        // Only slots whose State is 2 are collected, in list order. An empty list yields no
        // alerts.
        foreach (ProSFExpressTaskSlotInfo slotInfo in playerContext.SFExpressCtx.SFExpressTaskSlotInfoList)
        {
            if (slotInfo.State == 2)
            {
                // CompleteTime is taken as a tick count for the DateTime constructor.
                times.Add(new DateTime(slotInfo.CompleteTime));
            }
        }
        return times;
    }
}
