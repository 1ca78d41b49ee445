/*
 * On Start, shows the notification object when DailyTaskManager reports that a daily reward is
 * due.
 */
using UnityEngine;

public class DailyTaskController : MonoBehaviour
{

		public GameObject notification;

		// Use this for initialization
		void Start ()
		{
				this.notification.SetActive (DailyTaskManager.GetNotifiCation ());
		}
}
