/*
 * While enabled, subscribes a static handler to the plugin's local-notification event and removes
 * it on disable; the handler only writes a log line.
 */
using UnityEngine;

public class NotificationListener : MonoBehaviour
{
	private void OnEnable()
	{
		VoxelBusters.NativePlugins.NotificationService.DidReceiveLocalNotificationEvent += DidReceiveLocalNotificationEvent;
	}

	private void OnDisable()
	{
		VoxelBusters.NativePlugins.NotificationService.DidReceiveLocalNotificationEvent -= DidReceiveLocalNotificationEvent;
	}




	public static void DidReceiveLocalNotificationEvent (VoxelBusters.NativePlugins.CrossPlatformNotification _notification)
	{
		Debug.Log("NOTIFICATION FIRED!!!");
	}
}
