// Stands in for the game's Android activity, com.unity3d.player.UnityPlayer, with its ad SDK:
// an ad is shown when its position is listed in the setting AD_POSITIONS (comma-separated), and the result goes back to Unity by UnitySendMessage.
using System;
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static UnityPlayer currentActivity = new UnityPlayer();

		public bool unityIsEnabledAd(string position) => (Environment.GetEnvironmentVariable("AD_POSITIONS") ?? "").Split(',').Contains(position);

		public void unityShowAd(string position, string objectName, string method)
		{
			bool shown = unityIsEnabledAd(position);
			Console.WriteLine("[ad] " + position + (shown ? " shown" : " not configured"));
			UnitySendMessage(objectName, method, position + (shown ? "|0" : "|1"));
		}

		/// <summary>
		/// The message is delivered at once here, unlike Unity on Android, which queues it for the
		/// main thread.
		/// </summary>
		public static void UnitySendMessage(string objectName, string method, string message) => GameObject.Find(objectName)?.SendMessage(method, message);
	}
}
