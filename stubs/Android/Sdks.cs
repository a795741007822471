// Stand-ins for the Android side: Unity's player activity, the ad SDK and the billing SDK. Plain:
// each prints what it was asked; the billing answers unpaid. C# namespace = Java package.
using com.unity3d.player;
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static AndroidJavaObject currentActivity = new AndroidJavaObject("android.app.Activity");

		/// <summary>Queued and delivered on the next frame to the named GameObject, as Unity does.</summary>
		public static void UnitySendMessage(string gameObject, string method, string message)
		{
			Host.Post(() => { var o = GameObject.Find(gameObject); if (o) o.SendMessage(method, message); });
		}
	}
}

namespace com.sdkUnity
{
	public static class UnityApiAbuse
	{
		public static AndroidJavaObject activity;
		public static string handleName;
		private static float[] icon;

		public static void init(AndroidJavaObject currentActivity) { activity = currentActivity; }
		public static void setHandleName(AndroidJavaObject currentActivity, string name) { handleName = name; }
		public static void showFullAd(AndroidJavaObject currentActivity, string type) { Debug.Log("[ad sdk] interstitial " + type); }

		/// <summary>The video is taken as watched: "1" goes back to the handle's object.</summary>
		public static void showVideo(AndroidJavaObject currentActivity, string type)
		{
			Debug.Log("[ad sdk] video " + type + " watched");
			UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
		}

		public static void showExitDialog(AndroidJavaObject currentActivity, string message) { Debug.Log("[ad sdk] exit dialog: " + message); }
		public static void showAlertDialog(string message) { Debug.Log("[ad sdk] toast: " + message); }

		/// <summary>Keeps the icon's rectangle in screen pixels; 0 for w or h is a 100 px placeholder.</summary>
		public static void showVideoIcon(string image, string position, int x, int y, int w, int h, bool animation)
		{
			icon = new float[] { x, y, w == 0 ? 100 : w, h == 0 ? 100 : h };
			Debug.Log("[ad sdk] video icon " + image + " at " + x + "," + y + " " + icon[2] + "x" + icon[3]);
		}

		public static void hiddenVideoIcon()
		{
			if (icon != null) Debug.Log("[ad sdk] video icon hidden");
			icon = null;
		}

		public static bool checkVideoIconClick(float x, float y)
		{
			return icon != null && x >= icon[0] && x < icon[0] + icon[2] && y >= icon[1] && y < icon[1] + icon[3];
		}
	}
}

namespace pay.unity
{
	public static class UnityPayAbuse
	{
		public static AndroidJavaObject activity;
		public static string handleName;

		public static void onCreate(AndroidJavaObject currentActivity) { activity = currentActivity; }
		public static void setHandleName(string name) { handleName = name; }

		/// <summary>Answers unpaid: "0,payId".</summary>
		public static void doCharge(int payId)
		{
			Debug.Log("[pay sdk] charge " + payId + ": not paid");
			UnityPlayer.UnitySendMessage(handleName, "handleResult", "0," + payId);
		}
	}
}
