// Stands in for OneSignal's Unity SDK notification types, with only the fields the game reads.
using System.Collections.Generic;

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
    public Dictionary<string, object> additionalData;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}
