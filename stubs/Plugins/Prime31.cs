// Stand-in for the Prime31 Facebook and Twitter Android plugins: sign-in services that log every call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum FacebookSessionLoginBehavior { SSO_WITH_FALLBACK, SSO_ONLY, SUPPRESS_SSO }

	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

	public static class FacebookAndroid
	{
		static bool s_sessionValid;

		public static void init(bool printDebugKeyHash)
		{
			Debug.Log("FacebookAndroid.init(" + printDebugKeyHash + ")");
		}

		public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior)
		{
			Debug.Log("FacebookAndroid.setSessionLoginBehavior(" + behavior + ")");
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			Debug.Log("FacebookAndroid.loginWithReadPermissions(" + string.Join(", ", permissions) + ")");
			// The session becomes valid at once, with no sign-in dialog, whereas the Prime31
			// plugin reports a login later through its events.
			s_sessionValid = true;
		}

		public static bool isSessionValid()
		{
			return s_sessionValid;
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
		{
			Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions(" + string.Join(", ", permissions) + ", " + audience + ")");
		}
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			Debug.Log("Facebook.postImage: \"" + message + "\", PNG " + image.Length + " bytes");
			if (completionHandler == null) return;
			// The handler runs before postImage returns, with an id made up from the image's byte
			// count, whereas the plugin answers only after its Graph API request completes.
			if (FacebookAndroid.isSessionValid())
				completionHandler(null, new Dictionary<string, object> { { "id", "photo_" + image.Length } });
			else
				completionHandler("Facebook session is not valid", null);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj is IEnumerable && !(obj is string) ? MiniJSON.Json.Serialize(obj) : "" + obj);
		}
	}

	public static class TwitterAndroid
	{
		static bool s_loggedIn;

		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
		{
			Debug.Log("TwitterAndroid.init(" + consumerKey + ", " + consumerSecret + ", " + callbackUrlScheme + ")");
		}

		public static void showLoginDialog(bool useExternalBrowser)
		{
			Debug.Log("TwitterAndroid.showLoginDialog(" + useExternalBrowser + ")");
			// Login succeeds at once, with no dialog shown.
			s_loggedIn = true;
		}

		public static bool isLoggedIn()
		{
			return s_loggedIn;
		}

		public static void postStatusUpdate(string status, byte[] image)
		{
			Debug.Log("TwitterAndroid.postStatusUpdate: \"" + status + "\", PNG " + image.Length + " bytes");
		}
	}
}
