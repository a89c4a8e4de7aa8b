// Stand-ins for the game's Java plug-ins (device stand-ins), reached through AndroidJavaClass by
// their Java class names.
using System;
using System.Globalization;

namespace com.android.localnotification
{
	public static class LocalNotification
	{
		public static void pushLocalNotification(string title, string message, int seconds)
		{
			Console.WriteLine("[notification in " + seconds + " s] " + message);
		}

		public static void cancelAllNotifications() { Console.WriteLine("[notifications cancelled]"); }
	}
}

namespace com.test.test
{
	public static class DeviceLanguage
	{
		/// <summary>The process culture as Android writes a locale, e.g. zh_CN.</summary>
		public static string getDefaultLanguage() { return CultureInfo.CurrentCulture.Name.Replace('-', '_'); }
	}
}
