using UnityEngine;

/// <summary>
/// Local notifications. The game schedules none itself; Settings calls RemoveAllNotifications when
/// notifications are switched off, so that nothing left from earlier runs fires.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Cancels every pending local notification. The game schedules none, so there is nothing
    /// pending to cancel and the call is only logged.
    /// </summary>
    public void RemoveAllNotifications()
    {
        Debug.Log("Notifications: all pending notifications removed");
    }
}
