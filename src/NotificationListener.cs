using UnityEngine;

public class NotificationListener : MonoBehaviour
{
	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}




	/// <summary>
	/// Only logs; the received notification is not used.
	/// </summary>
	public static void DidReceiveLocalNotificationEvent (NotificationListener instance)
	{
		Debug.Log("NOTIFICATION FIRED!!!");
	}
}
