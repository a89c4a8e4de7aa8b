/*
 * Routes a callback message to a crash-report callback, calling OnPreviousSessionCrash when the
 * message's method is onPreviousSessionCrash.
 */
using UnityEngine;

namespace Muneris.CrashReport
{
	public class CrashReportUnityMessageHandler : IMunerisCallbackUnityMessageHandler
	{
		public void HandleMessage(MunerisCallbackUnityMessage munerisUnityMessage, IMunerisCallback munerisCallback)
		{
			// Other callback types and unknown method names are silently ignored.
			if (munerisCallback is ICrashReportCallback)
			{
				switch (munerisUnityMessage.Method)
				{
				case "onPreviousSessionCrash":
					((ICrashReportCallback) munerisCallback).OnPreviousSessionCrash();
					break;
				}
			}
		}
	}
}
