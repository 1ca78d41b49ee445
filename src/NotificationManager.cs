using System;
using UnityEngine;

/// <summary>
/// Schedules the local notifications that call the player back: the free spin when its countdown
/// ends, and the daily gift a day later.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    const int ID_FREE_SPIN = 1;
    const int ID_DAILY_GIFT = 2;

    public void PushNotification()
    {
        int secFreeSpin = Singleton<ItemManager>.Instance.secFreeSpin;
        if (secFreeSpin > 0)
        {
            LocalNotification.SendNotification(ID_FREE_SPIN, TimeSpan.FromSeconds(secFreeSpin), Application.productName, "Your free spin is ready!");
        }
        LocalNotification.SendNotification(ID_DAILY_GIFT, TimeSpan.FromDays(1), Application.productName, "Your daily gift is waiting for you!");
    }
}
