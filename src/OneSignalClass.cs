/*
 * Init starts the OneSignal SDK with its app and sender ids and routes opened and received
 * notifications to the two static handlers. It also turns off in-focus display and automatic
 * permission prompting, and stores the user id in PlayerPrefs under "onesignal_userid" once ids
 * are available. Both handlers forward the notification body and additional data through the
 * static OnSetData event. Received notifications are forwarded only while the app is in focus,
 * with isActive true. Opened ones are forwarded only when the app was not in focus, with isActive
 * false.
 */
using UnityEngine;
using System.Collections.Generic;


public class OneSignalClass
{
    public delegate void EventHandler(string message, Dictionary<string, object> additionalData, bool isActive);
    public static event EventHandler OnSetData;

    public OneSignalClass()
    {
        // Adds an empty handler so the static event is non-null when the handlers raise it.
        OnSetData += delegate (string message, Dictionary<string, object> additionalData, bool isActive) {};
    }

    public void Init()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
                .HandleNotificationOpened(HandleNotificationOpened)
                .HandleNotificationReceived(HandleNotificationReceived)
                .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
                .Settings(new Dictionary<string, bool>() { { "kOSSettingsAutoPrompt", false } })
                .EndInit();

        OneSignal.IdsAvailable(IdsAvailable);
    }

    
    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        Debug.Log("HandleNotificationOpened");
        OSNotification notification = result.notification;

        Debug.Log("Invate from " + notification.payload.body + " " + true);
        Debug.Log("Display Type: " + notification.displayType);
        Debug.Log("Action: " + result.action.actionID);
        Debug.Log("Is App In Focus: " + notification.isAppInFocus);

        if (!notification.isAppInFocus)
        {
            OnSetData(notification.payload.body, notification.payload.additionalData, false);
        }
    }


    static void HandleNotificationReceived(OSNotification notification)
    {
        Debug.Log("HandleNotificationReceived");

        Debug.Log("Invate from " + notification.payload.body + " " + true);
        Debug.Log("Display Type: " + notification.displayType);
        Debug.Log("Is App In Focus: " + notification.isAppInFocus);
       
        if (notification.isAppInFocus)
        {
            OnSetData(notification.payload.body, notification.payload.additionalData, true);
        }          
    }

    void IdsAvailable(string userID, string pushToken)
    {
        Debug.Log("UserID:" + userID);
        Debug.Log("pushToken:" + pushToken);
        // PlayerPrefs.Save writes the stored preferences to disk immediately instead of waiting
        // for the application to quit.
        PlayerPrefs.SetString("onesignal_userid", userID);
        PlayerPrefs.Save();
    }
}
