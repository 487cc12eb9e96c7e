// Stands in for OneSignal's Unity SDK entry point: there is no push service, so posts go to Player.log.
using System;
using System.Collections;
using System.Collections.Generic;
using OneSignalPush.MiniJSON;
using UnityEngine;

public static class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
    public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

    private static NotificationOpened notificationOpened;

    // A new run of the player has not initialised the SDK yet.
    static OneSignal()
    {
        Engine.Resetting += () => notificationOpened = null;
    }

    public class UnityBuilder
    {
        private NotificationOpened notificationOpened;

        // Received notifications and the in-focus display need a device; kept for the API only.
        public UnityBuilder HandleNotificationReceived(NotificationReceived handler)
        {
            return this;
        }

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            notificationOpened = handler;
            return this;
        }

        public void EndInit()
        {
            OneSignal.notificationOpened = notificationOpened;
        }
    }

    public static UnityBuilder StartInit(string appId)
    {
        return new UnityBuilder();
    }

    public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess, OnPostNotificationFailure onFailure)
    {
        Debug.Log("OneSignal notification: " + Json.Serialize(data));
        // The REST API answers with the new notification's id and how many players it reached.
        object playerIds;
        data.TryGetValue("include_player_ids", out playerIds);
        var response = new Dictionary<string, object>
        {
            { "id", Guid.NewGuid().ToString() },
            { "recipients", playerIds is ICollection ids ? ids.Count : 0 }
        };
        onSuccess?.Invoke(response);
    }

    /// <summary>
    /// Stand-in only, for the host's notification command: the player opens a push notification
    /// carrying additionalData.
    /// </summary>
    public static void OpenNotification(Dictionary<string, object> additionalData)
    {
        var notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData } };
        notificationOpened?.Invoke(new OSNotificationOpenedResult { notification = notification });
    }
}
