/*
 * Schedules Android local notifications when the app pauses and cancels them all when it resumes.
 * Start registers "channel_1" and builds the notification templates from Localizator strings, so
 * localization must already be loaded. SendLocalNotifications clears everything first. It then
 * schedules piggy-bank, daily-reward, weekly-offer and come-back reminders under fixed ids, each
 * subject to its own condition.
 */
using UnityEngine;
using Unity.Notifications.Android;
using System;

public class NotificationManager : MonoBehaviour
{

    public static NotificationManager instance;
    private AndroidNotificationChannel channel;

    // Notifications
    private AndroidNotification comeBackNotification;
    /// <summary>
    /// Fixed ids 1000 to 1004 let each reminder be cancelled individually and replaced on the next
    /// schedule.
    /// </summary>
    private int comeBackIdentifier = 1000;
    private AndroidNotification comeBackShortNotification;

    private int pigIdentifier = 1001;
    private AndroidNotification pigNotification;

    private int dailyIdentifier = 1002;
    private AndroidNotification dailyNotification;

    private int comeBackShortIdentifier = 1003;

    private int weeklyOfferIdentifier = 1004;
    private AndroidNotification weeklyOfferNotification;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        channel = new AndroidNotificationChannel("channel_1", "Notification Channel 1", "Generic notifications", Importance.High);
        AndroidNotificationCenter.RegisterNotificationChannel(channel);

        comeBackNotification = new AndroidNotification
        {
            Title = Evolution.Localizator.GetLoc("notification_comeback_title"),
            Text = Evolution.Localizator.GetLoc("notification_comeback_text"),
            SmallIcon = "icon_small",
            LargeIcon = "icon_large"
        };
        // The text inserts the creature name for evoMaxLevel padded to two digits, so level 5
        // reads key "creature_05".
        comeBackShortNotification = new AndroidNotification
        {
            Title = Evolution.Localizator.GetLoc("notification_comeback_short_title"),
            Text = string.Format(Evolution.Localizator.GetLoc("notification_comeback_short_text"), Evolution.Localizator.GetLoc("creature_" + PersistentDataManager.Instance.evoMaxLevel.ToString("D2"))),
            SmallIcon = "icon_small",
            LargeIcon = "icon_large"
        };
        pigNotification = new AndroidNotification
        {
            Title = Evolution.Localizator.GetLoc("notification_pig_title"),
            Text = Evolution.Localizator.GetLoc("notification_pig_text"),
            SmallIcon = "icon_small",
            LargeIcon = "icon_large"
        };
        dailyNotification = new AndroidNotification
        {
            Title = Evolution.Localizator.GetLoc("notification_daily_title"),
            Text = Evolution.Localizator.GetLoc("notification_daily_text"),
            SmallIcon = "icon_small",
            LargeIcon = "icon_large"
        };
        weeklyOfferNotification = new AndroidNotification
        {
            Title = Evolution.Localizator.GetLoc("notification_weekly_offer_title"),
            Text = Evolution.Localizator.GetLoc("notification_weekly_offer_text"),
            SmallIcon = "icon_small",
            LargeIcon = "icon_large"
        };
    }

    private void SendLocalNotifications()
    {
        ResetLocalNotifications();
        if (PersistentDataManager.Instance.upgradesData.piggyBank > 0)
        {
            // 30 minutes per piggyBank point, so a value of 3 fires after 90 minutes.
            pigNotification.FireTime = System.DateTime.UtcNow.AddMinutes(PersistentDataManager.Instance.upgradesData.piggyBank * 30);
            AndroidNotificationCenter.SendNotificationWithExplicitID(pigNotification, "channel_1", pigIdentifier);
        }
        if (PersistentDataManager.Instance.worldUnlocked > 0)
        {
            // Only after a world is unlocked, and skipped when one minute or less remains on the
            // daily reward.
            float minutesLeft = DailyRewardController.instance.GetSecondsLeft() / 60.0f;
            if (minutesLeft > 1)
            {
                dailyNotification.FireTime = System.DateTime.UtcNow.AddMinutes(minutesLeft);
                AndroidNotificationCenter.SendNotificationWithExplicitID(dailyNotification, "channel_1", dailyIdentifier);
            }
        }
        DateTime today = DateTime.UtcNow.Date;
        // Days until the next Saturday, or 0 on Saturday. Wednesday gives (6 - 3 + 7) % 7 = 3, and
        // the target is that date at 01:00 UTC.
        int daysUntilSaturday = ((int)DayOfWeek.Saturday - (int)today.DayOfWeek + 7) % 7;
        DateTime endDate = DateTime.UtcNow.AddDays(daysUntilSaturday).Date.AddHours(1);
        TimeSpan timeBeforeFinish = endDate - DateTime.UtcNow;
        // On Saturday after 01:00 UTC the difference is negative, so no weekly reminder is sent.
        if (timeBeforeFinish.TotalSeconds > 0)
        {
            weeklyOfferNotification.FireTime = System.DateTime.UtcNow.AddSeconds(timeBeforeFinish.TotalSeconds);
            AndroidNotificationCenter.SendNotificationWithExplicitID(weeklyOfferNotification, "channel_1", weeklyOfferIdentifier);
        }

        // The 48-hour come-back reminder is always scheduled, whatever the conditions above.
        comeBackNotification.FireTime = System.DateTime.UtcNow.AddHours(48);
        AndroidNotificationCenter.SendNotificationWithExplicitID(comeBackNotification, "channel_1", comeBackIdentifier);

        // Sent only while evoMaxLevel is below 8. The text is rebuilt because the level may have
        // changed since Start.
        if (PersistentDataManager.Instance.evoMaxLevel < 8)
        {
            comeBackShortNotification.Text = string.Format(Evolution.Localizator.GetLoc("notification_comeback_short_text"), Evolution.Localizator.GetLoc("creature_" + PersistentDataManager.Instance.evoMaxLevel.ToString("D2")));
            comeBackShortNotification.FireTime = System.DateTime.UtcNow.AddHours(24);
            AndroidNotificationCenter.SendNotificationWithExplicitID(comeBackShortNotification, "channel_1", comeBackShortIdentifier);
        }
    }

    public void ResetLocalNotifications()
    {
        AndroidNotificationCenter.CancelNotification(pigIdentifier);
        AndroidNotificationCenter.CancelNotification(dailyIdentifier);
        AndroidNotificationCenter.CancelNotification(comeBackIdentifier);
        AndroidNotificationCenter.CancelNotification(comeBackShortIdentifier);
        AndroidNotificationCenter.CancelNotification(weeklyOfferIdentifier);
        // Besides the five ids, every displayed and scheduled notification is cleared as well.
        AndroidNotificationCenter.CancelAllDisplayedNotifications();
        AndroidNotificationCenter.CancelAllScheduledNotifications();
        AndroidNotificationCenter.CancelAllNotifications();
    }

    private void SendNotification()
    {
    }

    /// <summary>
    /// Shows the current UTC time, a time one minute later, and the scheduled status of the
    /// come-back id in GameController's debug text.
    /// </summary>
    private void DebugNotifications()
    {
        GameController.instance.debugText.gameObject.SetActive(true);
        GameController.instance.debugText.text = "Sys  Date: " + DateTime.UtcNow.ToString();
        GameController.instance.debugText.text += "\nFire Date: " + DateTime.UtcNow.AddMinutes(1).ToString();
        GameController.instance.debugText.text += "\nidentifier = " + comeBackIdentifier;
        GameController.instance.debugText.text += "\nNotification status: " + AndroidNotificationCenter.CheckScheduledNotificationStatus(comeBackIdentifier);
    }

    private void OnApplicationPause(bool pause)
    {
        // Reminders are scheduled when the app goes to the background and cancelled on return, so
        // they only fire while the app is away.
        if (pause)
        {
            SendLocalNotifications();
        }
        else
        {
            ResetLocalNotifications();
        }
    }
}
