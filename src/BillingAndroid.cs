/*
 * Forwards billing and app actions to the current Android activity. Each public method calls
 * CallAndroid with a Java method name and, for some, one string argument. CallAndroid then posts
 * that call onto the activity's UI thread. The singleton holds no state, so every instance behaves
 * the same.
 */
using System;
using UnityEngine;
using VelnoLia.TunnelRush;

public class BillingAndroid : IBilling {

	private static BillingAndroid _instance = null;

	public BillingAndroid()
	{
	}

	public static BillingAndroid Instance
	{
		get{
			if (_instance == null) 
			{
				_instance = new BillingAndroid ();
			}

			return _instance;
		}
	}

	public void StartPay(string jsonString)
	{
		BillingAndroid.CallAndroid ("startPay",jsonString);
	}

	public void ExitGame()
	{
		MyDebug.print ("BillingAndroid ExitGame()");
		BillingAndroid.CallAndroid ("exitGame");
	}

	public void MoreGame()
	{
		BillingAndroid.CallAndroid ("moreGame");
	}

	public void Share(string path)
	{
		BillingAndroid.CallAndroid ("share",path);
	}


	public static void CallAndroid(String method,string jsonparam)
	{
		// The activity is fetched from UnityPlayer.currentActivity on every call, and the Java
		// method is looked up by name at run time.
		AndroidJavaClass  jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The lambda captures the activity and the arguments and runs later on the UI thread, so
		// CallAndroid returns before the Java method executes.
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			curActivity.Call(method,jsonparam);
		}));   
	}

	public static void CallAndroid(String method)
	{
		AndroidJavaClass  jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			curActivity.Call(method);
		}));   
	}
}
