using UnityEngine;
using System;

public class Flurry : NUSingleton<Flurry>
{
#if UNITY_ANDROID && !UNITY_EDITOR
	private static void Flurry_Init(string appid){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.flurry.android.FlurryAgent"))
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{			
			using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jc.CallStatic("init", activity, appid);
			}			
		}	
	}
	
	private static void Flurry_Initialize(string appid){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.flurry.android.FlurryAgent"))
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{			
			using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jc.CallStatic("onStartSession", activity, appid);
			}			
		}	
	}
	
	private static void Flurry_Complete()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.flurry.android.FlurryAgent"))
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{			
			using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jc.CallStatic("onEndSession", activity);
			}			
		}	
	}
		
	private static void Flurry_LogEvent(String event_name){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.flurry.android.FlurryAgent"))
		{
			jc.CallStatic<AndroidJavaObject>("logEvent", event_name);
		}
	}
		
	private static void Flurry_LogEventWithValue(String event_name, String value){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.flurry.android.FlurryAgent"))
		// create Java HashMap object
		using(AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap")){
			IntPtr method_Put = AndroidJNIHelper.GetMethodID(jo.GetRawClass(), "put", 
			                                                 "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
			
			object[] args = new object[2];
			using(AndroidJavaObject k = new AndroidJavaObject("java.lang.String", event_name)){
				using(AndroidJavaObject v = new AndroidJavaObject("java.lang.String", value)){
					args[0] = k;
					args[1] = v;
					AndroidJNI.CallObjectMethod(jo.GetRawObject(), 
					                                     method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
				}
			}
			jc.CallStatic<AndroidJavaObject>("logEvent", event_name, jo);
		}
	}
	
	public void Init(string appid){
		Flurry_Init(appid);
	}
	
	public void Initialize(string appid){
		Flurry_Initialize(appid);
	}
	
	public void LogEvent(String event_name){
		Flurry_LogEvent(event_name);
	}
		
	public void LogEventWithValue(String event_name, String value){
		Flurry_LogEventWithValue(event_name, value);
	}
	
	public void Complete(){
		Flurry_Complete ();
	}
	
#else

	public void Init(string appid){
		
	}
	
	public void Initialize(string appid){
		
	}
	
	public void LogEvent(String event_name){
		
	}
		
	public void LogEventWithValue(String event_name, String value){
		
	}	
	
	public void Complete(){

	}
	
#endif

}
