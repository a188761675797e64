/*
 * Sets up the comScore Android analytics class in Awake with the customer and secret values from
 * the inspector, keeps this object across scene loads, and reports application pause and resume as
 * foreground exit and entry. Each static method reaches the Java classes through JNI, and its
 * using blocks dispose every Java handle it opens.
 */
using UnityEngine;

public class ComScore : MonoBehaviour {

	public string customerC2;
	public string publisherSecret;

	void Awake()
	{
		Initialize(customerC2, publisherSecret);
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Pausing reports leaving the foreground, and resuming reports entering it again.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			ExitForeground();
		}
		else {
			EnterForeground();
		}
	}

	/// <summary>
	/// The current Unity activity is passed as the app context before the two identifiers are set.
	/// </summary>
	public static void Initialize(string customerC2, string publishedSecret) {
		Debug.Log("Initializing ComScore Android Plugin");

		using (AndroidJavaClass jc0 = new AndroidJavaClass("com.comscore.analytics.comScore"))
		using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jc0.CallStatic("setAppContext", activity );
				jc0.CallStatic("setCustomerC2", customerC2);
				jc0.CallStatic("setPublisherSecret", publishedSecret);
			}
		}
	}

	public static void EnterForeground() {
		using (AndroidJavaClass jc0 = new AndroidJavaClass("com.comscore.analytics.comScore"))
		using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jc0.CallStatic("onEnterForeground");
			}
		}
	}

	public static void ExitForeground() {
		using (AndroidJavaClass jc0 = new AndroidJavaClass("com.comscore.analytics.comScore"))
		using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jc0.CallStatic("onExitForeground");
			}
		}
	}
}
