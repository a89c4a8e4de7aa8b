/*
 * Keeps one persistent instance that uses a Java class through AndroidJavaClass to manage Android
 * local notifications. When the app loses focus it schedules a localized reminder for 12 hours
 * later. When the app regains focus, or when the first instance wakes, it cancels all pending
 * ones, so a reminder fires only if the app stays away.
 */
using UnityEngine;
using System;
public class LocalNotificationController : MonoBehaviour {
	
	private static LocalNotificationController _instance;

	public static LocalNotificationController sharedInstance(){
		return _instance;
	}

	public void Awake() {   
		if (_instance != null)
		{
			Destroy(this.gameObject);
			return;
		}

		// Only the surviving instance cancels, clearing reminders left from a previous session.
		_Native_cancelAllLocalNotifications ();
		_instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	public static void _Native_pushLocalNotification(string title, string message,int seconds){
		// The using block releases the Java class reference after each call.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.android.localnotification.LocalNotification")) {
			jc.CallStatic("pushLocalNotification", title, message, seconds);
		}
	}
	public static void _Native_cancelAllLocalNotifications() {

		using (AndroidJavaClass jc = new AndroidJavaClass("com.android.localnotification.LocalNotification")) {
			jc.CallStatic("cancelAllNotifications");
		}
	}

	void OnApplicationFocus(bool isFocus) {
		Debug.Log ("LocalNotificationController::OnApplicationFocus: " + isFocus);
		if (!isFocus) {
			// A negative id from DataHelper falls back to the default note id.
			int noteId = DataHelper.GetNextNoteId();
			if (noteId<0){
				noteId = DataHelper.defaultNoteId;
			}
			// Note 1 joins prefix text, NoticeVariable_Note1 and suffix text, while any other id
			// uses only its "Notification_<id>" text; the delay is 12 hours, which is 43200
			// seconds.
			_Native_pushLocalNotification(string.Empty,Localization.Get("Notification_" + noteId + (noteId == 1 ? "_prefix" : string.Empty)) + ((noteId == 1) ? (DataHelper.NoticeVariable_Note1 + " " + Localization.Get ("Notification_" + noteId + "_suffix")) : string.Empty),(int)(TimeSpan.FromHours(12).TotalSeconds));
		} else {
			_Native_cancelAllLocalNotifications();
		}
	}
}
