/*
 * Thin static bridge from Unity to Android Java libraries, where each public method forwards to a
 * private helper that opens an AndroidJavaClass, calls one static Java method and returns its
 * result. Most helpers fetch the current activity from UnityPlayer through getContext and dispose
 * it after the call. Push registration is posted to the Android UI thread rather than called
 * directly. These calls work only on an Android player, where the Java classes they name must be
 * present.
 */
using UnityEngine;
using System;

public static class GencyManager
{
	public static string GetAID()
	{
		string aid = null;
		using(var jc = new AndroidJavaClass("com.gency.aid.GencyAID"))
		{
			AndroidJavaObject context = getContext();
			aid = jc.CallStatic<string>("getGencyAID", context);
			// getContext leaves disposal of the activity wrapper to its caller, so it is released
			// here once the call is done.
			context.Dispose();
		}
		return aid;
	}

    public static void RegisterPUSH()
    {
		// runGCM is not called directly but handed to runOnUIThread, which posts it to the
		// activity's UI thread.
		runOnUIThread(runGCM);
    }

	public static string EncodePopgate(string val)
	{
		val = encodePopGate(val);
		return val;
	}

	public static string DecodePopgate(string val)
	{
		val = decodePopGate(val);
		return val;
	}

	public static bool IsUserData()
	{
		return isUserData();
	}
	
	public static void SetDebuggable(bool enable)
	{
		setDebuggable(enable);
	}
	
	private static void setDebuggable(bool enable)
	{
		using(var jc = new AndroidJavaClass("com.gency.commons.log.GencyDLog"))
		{
			AndroidJavaObject context = getContext();
			jc.CallStatic("setDebuggable", enable);
			context.Dispose();
		}
	}
	
    private static void runGCM()
    {
		using(var jc = new AndroidJavaClass("com.gency.gcm.GencyGCMUtilities"))
		{
			AndroidJavaObject context = getContext();
			jc.CallStatic("runGCM", context);
			context.Dispose();
		}
	}
	
	private static AndroidJavaObject getContext()
	{
		AndroidJavaObject activity;
		using(var jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			// The UnityPlayer class wrapper is disposed, but the returned activity object outlives
			// this block and must be disposed by the caller.
			activity = jc1.GetStatic<AndroidJavaObject>("currentActivity");
		}
		return activity;
	}
	
	private static void runOnUIThread(System.Action action)
	{
		using (AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// AndroidJavaRunnable wraps the C# delegate so the Java side can invoke it as a
				// Runnable.
				jo1.Call("runOnUiThread", new AndroidJavaRunnable(action));
			}
		}
	}
	
	private static string encodePopGate(string val)
	{
		using(var jc = new AndroidJavaClass("jp.co.miladex.app.android.lib.commons.security.popgate.Codec"))
		{
			// Encoding and decoding use the same Java class, calling its static encode and decode
			// methods respectively, and the input string is replaced by the Java result.
			val = jc.CallStatic<string>("encode", val);
		}
		return val;
	}
	
	private static string decodePopGate(string val)
	{
		using(var jc = new AndroidJavaClass("jp.co.miladex.app.android.lib.commons.security.popgate.Codec"))
		{
			val = jc.CallStatic<string>("decode", val);
		}
		return val;
	}
	
	private static bool isUserData()
	{
		bool ret;
		using(var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// Uses raw JNI instead of AndroidJavaClass, looking up static method b whose signature
			// string takes a Context and returns a Java boolean.
			IntPtr cls = AndroidJNI.FindClass("jp/co/miladex/app/android/lib/utils/a");
			
			IntPtr method = AndroidJNI.GetStaticMethodID(cls, "b", "(Landroid/content/Context;)Z");
			// CreateJNIArgArray turns the activity wrapper into the jvalue array that the JNI call
			// expects.
			jvalue[] args = AndroidJNIHelper.CreateJNIArgArray(new AndroidJavaObject[]{context});
			ret = AndroidJNI.CallStaticBooleanMethod(cls, method, args);
		}
		return ret;
	}
}
