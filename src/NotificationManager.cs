/*
 * Schedules two local reminders through the VoxelBusters native plugin. The first instance
 * persists across scenes, reads Notifications.json from streaming assets, waits for
 * LocalizationManager and turns each message into a localized Notification. It then registers
 * alert, badge and sound types, cancels pending local notifications and clears shown ones. Finally
 * it schedules one randomly chosen message for a day later and another for a week later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NotificationManager : MonoBehaviour
{
    public static NotificationManager controller;



    //Vars 
    private VoxelBusters.NativePlugins.CrossPlatformNotification notificationTest;
    private VoxelBusters.NativePlugins.CrossPlatformNotification notificationDay;
    private VoxelBusters.NativePlugins.CrossPlatformNotification notificationWeek;

    private List<Notification> NotificationList;

    /// <summary>
    /// Both durations are in seconds, and CreateNotification also compares against them to choose
    /// the badge count.
    /// </summary>
    private long oneDay = 86400;
    private long oneWeek = 604800;



	//Unity functions
	//****************************************************

    void Awake()
    {
        // Only the first instance loads the file; a later copy destroys itself so the reminders
        // are set up once.
        if (controller == null)
        {
            DontDestroyOnLoad(gameObject);
            controller = this;

            string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "Notifications.json");
            StartCoroutine(LoadStreamingAsset(filePath));
        }
        else if (controller != this)
        {
            Destroy(gameObject);
        }
    }

    private IEnumerator LoadStreamingAsset(string filePath)
    {
        string result;
        // Paths with a URL scheme must be fetched through WWW, which the coroutine waits on; plain
        // paths are read synchronously.
        if (filePath.Contains("://") || filePath.Contains(":///"))
        {
            WWW www = new WWW(filePath);
            yield return www;
            result = www.text;
        }
        else
        {
            result = System.IO.File.ReadAllText(filePath);
        }

        // Setup runs as its own coroutine because it may have to wait on localization.
        StartCoroutine(SetupNotifications(result));
    }

    private IEnumerator SetupNotifications(string dataAsJson)
    {
        // i advances twice per wait, so at most six one-second waits happen; after that, setup
        // goes on whether or not localization is ready.
        for (int i = 0; i < 11; i++)
        {
            if (!LocalizationManager.instance.GetIsReady())
            {
                yield return new WaitForSeconds(1);
                i++;
            }
            else
            {
                break;
            }
        }

        NotificationList = new List<Notification>();
        NotificationData loadedData = JsonUtility.FromJson<NotificationData>(dataAsJson);

        // Each message's name and info keys are looked up in LocalizationManager and stored
        // together with its id and name.
        for (int i = 0; i < loadedData.messages.Length; i++)
        {
            string li_name = LocalizationManager.instance.GetLocalizedValue(loadedData.messages[i].localizationNameKey);
            string li_info = LocalizationManager.instance.GetLocalizedValue(loadedData.messages[i].localizationInfoKey);
            NotificationList.Add(new Notification(loadedData.messages[i].id, loadedData.messages[i].name, li_name, li_info));
        }

        //Register for notifications
        NPBinding.NotificationService.RegisterNotificationTypes(VoxelBusters.NativePlugins.NotificationType.Alert |
                                                            VoxelBusters.NativePlugins.NotificationType.Badge |
                                                                 VoxelBusters.NativePlugins.NotificationType.Sound);
        //Cancel all
        NPBinding.NotificationService.CancelAllLocalNotification();
        //reset badge
        NPBinding.NotificationService.ClearNotifications();

        // Random.Range with ints excludes the upper bound, so the day message is list position 0,
        // 1 or 2 and the week message is 3, 4 or 5; the list therefore needs at least six entries.
        int randomDayMessageId = RandomNotificationMessage(0, 3);
        string dayTitle = NotificationList[randomDayMessageId].localizationNameKey;
        string dayInfo = NotificationList[randomDayMessageId].localizationInfoKey;
        // CreateNotification takes the body before the title.
        notificationDay = CreateNotification(oneDay, VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, dayInfo, dayTitle);

        int randomWeekMessageId = RandomNotificationMessage(3, 6);
        string weekTitle = NotificationList[randomWeekMessageId].localizationNameKey;
        string weekInfo = NotificationList[randomWeekMessageId].localizationInfoKey;
        notificationWeek = CreateNotification(oneWeek, VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE, weekInfo, weekTitle);

        // Scheduling comes after the cancel above, so each setup replaces earlier reminders
        // instead of adding to them.
        NPBinding.NotificationService.ScheduleLocalNotification(notificationDay);
        NPBinding.NotificationService.ScheduleLocalNotification(notificationWeek);
    }

    /// <summary>
    /// Builds, but does not schedule, a notification set to fire _fireAfterSec seconds after the
    /// current local time; the title reaches only the Android properties, while the body becomes
    /// AlertBody.
    /// </summary>
    VoxelBusters.NativePlugins.CrossPlatformNotification CreateNotification(long _fireAfterSec, VoxelBusters.NativePlugins.eNotificationRepeatInterval _repeatInterval, string _localizedBodyMsg, string _localizedTitleMsg)
    {
        //Create a local notification request
        System.Collections.IDictionary _dict = new Dictionary<string, string>();
        _dict ["data"] = string.Empty;

        //setup platform specific properties
        //iOS specific settings
        VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties _iosProperties   = new  VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties();
        _iosProperties.HasAction        = false;
        // The badge count is 2 for the week delay and 1 for the day delay or any other delay.
        if (_fireAfterSec == oneDay) _iosProperties.BadgeCount = 1;
        else if (_fireAfterSec == oneWeek) _iosProperties.BadgeCount = 2;
        else _iosProperties.BadgeCount = 1;

        //Android specific settings
        VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new  VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties();
        _androidProperties.ContentTitle      = _localizedTitleMsg;
        _androidProperties.TickerText        = "ticker ticks over here";
        _androidProperties.LargeIcon         = "icon128.png";
        if (_fireAfterSec == oneDay) _androidProperties.BadgeCount = 1;
        else if (_fireAfterSec == oneWeek) _androidProperties.BadgeCount = 2;
        else _androidProperties.BadgeCount = 1;

        VoxelBusters.NativePlugins.CrossPlatformNotification _scheduleNotification = new VoxelBusters.NativePlugins.CrossPlatformNotification()
        {
            AlertBody           = _localizedBodyMsg,
            FireDate            = System.DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval      = _repeatInterval,
            UserInfo            = _dict,
            iOSProperties       = _iosProperties, 
            AndroidProperties   = _androidProperties
        };
        return _scheduleNotification;
    }

    //returns IDs
    int RandomNotificationMessage(int startNum, int endNum)
    {
        return Random.Range(startNum, endNum);
    }
	//Unity functions
	//****************************************************
	
}
