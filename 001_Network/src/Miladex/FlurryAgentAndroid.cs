namespace Miladex
{
	using UnityEngine;
	using System.Collections;
	
	/// <summary>
	/// Android implementation of FlurryAgent: every call is forwarded as a static call on the Java
	/// bridge class, so method names and argument types here must match that class exactly or the
	/// call fails at runtime.
	/// </summary>
	public class FlurryAgentAndroid : FlurryAgent
	{
		#region private member
		/// <summary>
		/// Flurry Android Analytics Java Object.
		/// </summary>
		private readonly AndroidJavaClass m_flurryAnalytics = new AndroidJavaClass("jp.co.miladex.unity.flurry.FlurryAnalytics");
		
		/// <summary>
		/// Unity Android Player Java Object.
		/// </summary>
		private readonly AndroidJavaClass m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		#endregion
		
		#region public method
		/// <summary>
		/// Start Session.
		/// </summary>
		public override void OnStartSession(string apiKey)
		{
			// The activity reference is fetched fresh on every start and disposed after use, so
			// the local Java reference is released instead of being held by this object.
			using(AndroidJavaObject activity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Logging is set before init so that messages produced during init follow the same
				// debug flag.
				m_flurryAnalytics.CallStatic("setLogEnabled", m_enableDebugLog);
				// Init must come before onStartSession, since the session is opened against an
				// agent that has already been given the key.
				m_flurryAnalytics.CallStatic("init", activity, apiKey, m_enableDebugLog);
				m_flurryAnalytics.CallStatic("onStartSession", activity);
			}
		}
		
		/// <summary>
		/// Ends the Session.
		/// </summary>
		public override void OnEndSession()
		{
			using(AndroidJavaObject activity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Uses the current activity at the time of the call, which must be the same one
				// the session was started with for the pair to match.
				m_flurryAnalytics.CallStatic("onEndSession", activity);
			}
		}
		
		/// <summary>
		/// Record an eventId (unique key).
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		public override int LogEvent(string eventId)
		{
			// The returned int is cast by the manager to its status enum, so its values must line
			// up with that enum's numbering.
			return m_flurryAnalytics.CallStatic<int>("logEvent", eventId); 
		}
		
		/// <summary>
		/// Record an eventId (unique key).
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		/// <param name='param'>
		/// Param.
		/// </param>
		public override int LogEvent(string eventId, Hashtable param)
		{
			// The converted map is only used for the duration of the call and is disposed
			// afterwards.
			using(AndroidJavaObject j_param = convertHashtableCS2Java(param))
			{
				return m_flurryAnalytics.CallStatic<int>("logEvent", eventId, j_param);
			}
		}
		
		/// <summary>
		/// Record an eventId (unique key).
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		/// <param name='timed'>
		/// Timed.
		/// </param>
		public override int LogEvent(string eventId, bool timed)
		{
			return m_flurryAnalytics.CallStatic<int>("logEvent", eventId, timed);
		}
		
		/// <summary>
		/// Record an eventId (unique key).
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		/// <param name='param'>
		/// Param.
		/// </param>
		/// <param name='timed'>
		/// Timed.
		/// </param>
		public override int LogEvent(string eventId, Hashtable param, bool timed)
		{
			using(AndroidJavaObject j_param = convertHashtableCS2Java(param))
			{
				return m_flurryAnalytics.CallStatic<int>("logEvent", eventId, j_param, timed);
			}
		}
		
		/// <summary>
		/// Convert the Hashtable to java object.
		/// </summary>
		/// <returns>
		/// The java object.
		/// </returns>
		/// <param name='param'>
		/// Param.
		/// </param>
		private AndroidJavaObject convertHashtableCS2Java(Hashtable param)
		{
			// Builds a Java HashMap of string to string; the put method is looked up once and
			// reused for every entry.
			AndroidJavaObject j_param = new AndroidJavaObject("java.util.HashMap");
			System.IntPtr method = AndroidJNIHelper.GetMethodID(j_param.GetRawClass(), "put", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;");

		    // One argument array is reused for each entry, which is fine because it is rebuilt
		    // before every put call.
		    object[] args = new object[2];
		    // A null table throws here; an empty table gives an empty map.
		    foreach( DictionaryEntry pairs in param)
		    {
		        // Keys and values are turned into text by concatenating with an empty string, so a
		        // null value becomes an empty string and a number such as 5 becomes "5".
		        AndroidJavaObject jobj1 = new AndroidJavaObject("java.lang.String", pairs.Key  + "");
		        AndroidJavaObject jobj2 = new AndroidJavaObject("java.lang.String", pairs.Value + "");
		        args[0] = jobj1;
		        args[1] = jobj2;
		        AndroidJNI.CallObjectMethod(j_param.GetRawObject(),
		                method, AndroidJNIHelper.CreateJNIArgArray(args));
		    }
			
			return j_param;
		}
		
		/// <summary>
		/// Error the specified e and message.
		/// </summary>
		/// <param name='errorId'>
		/// Error identifier.
		/// </param>
		/// <param name='message'>
		/// Message.
		/// </param>
		/// <param name='exception'>
		/// Exception.
		/// </param>
		public override void OnError(string errorId, string message, System.Exception exception)
		{
			// The header and footer frame the text so the exception block stands out inside the
			// reported error.
			string exceptionStr = "\nUnity Exception\n===========================================\n";
			do
            {
				// Walks the inner exception chain, appending type, message and stack trace for
				// each level, outermost first; the exception passed in must not be null.
				exceptionStr += exception.GetType() + " : " + exception.Message + "\n" + exception.StackTrace + "\n";
            } while ((exception = exception.InnerException) != null);
			exceptionStr += "\n===========================================\n";
			
			m_flurryAnalytics.CallStatic("onError", errorId, message, exceptionStr);
		}
		
		/// <summary>
		/// End record the specified eventId.
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		public override void EndTimedEvent(string eventId)
		{
			m_flurryAnalytics.CallStatic("endTimedEvent", eventId);
		}
		
		/// <summary>
		/// End record the specified eventId and param.
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		/// <param name='param'>
		/// Param.
		/// </param>
		public override void EndTimedEvent(string eventId, Hashtable param)
		{
			// Unlike LogEvent, this map is not disposed after the call.
			m_flurryAnalytics.CallStatic("endTimedEvent", eventId, convertHashtableCS2Java(param));
		}
		
		/// <summary>
		/// on page view.
		/// </summary>
		public override void OnPageView()
		{
			m_flurryAnalytics.CallStatic("onPageView");
		}
		
		/// <summary>
		/// Sets the current user's age.
		/// </summary>
		/// <param name='age'>
		/// Age.
		/// </param>
		public override void SetAge(int age)
		{
			m_flurryAnalytics.CallStatic("setAge", age);
		}
		
		/// <summary>
		/// Sets the current user's gender.
		/// </summary>
		/// <param name='gender'>
		/// Gender.
		/// </param>
		public override void SetGender(UserGender gender)
		{
			using(AndroidJavaClass constants = new AndroidJavaClass("com.flurry.android.Constants"))
			{
				// Anything other than Male is reported as female, because the choice is binary
				// here.
				byte userGender = gender == UserGender.MALE ? constants.GetStatic<byte>("MALE") : constants.GetStatic<byte>("FEMALE");
				m_flurryAnalytics.CallStatic("setGender", userGender);
			}
		}
		
		/// <summary>
		/// Sets the current user's identifier.
		/// </summary>
		/// <param name='userId'>
		/// User identifier.
		/// </param>
		public override void SetUserId(string userId)
		{
			m_flurryAnalytics.CallStatic("setUserId", userId);
		}
		
		/// <summary>
		/// Sets whether logging is enabled.
		/// </summary>
		/// <param name='enabled'>
		/// Enabled.
		/// </param>
		public override void SetLogEnabled(bool enabled)
		{
			m_flurryAnalytics.CallStatic("setLogEnabled", enabled);
		}
		
		/// <summary>
		/// Sets the log level.
		/// </summary>
		/// <param name='logLevel'>
		/// Log level.
		/// </param>
		public override void SetLogLevel(int logLevel)
		{
			m_flurryAnalytics.CallStatic("setLogLevel", logLevel);
		}
		
		/// <summary>
		/// Sets the name of the version.
		/// </summary>
		/// <param name='versionName'>
		/// Version name.
		/// </param>
		public override void SetVersionName(string versionName)
		{
			m_flurryAnalytics.CallStatic("setVersionName", versionName);
		}
		
		/// <summary>
		/// Sets whether to report location information with events.
		/// </summary>
		/// <param name='reportLocation'>
		/// Report location.
		/// </param>
		public override void SetReportLocation(bool reportLocation)
		{
			m_flurryAnalytics.CallStatic("setReportLocation", reportLocation);
		}
		
		/// <summary>
		/// Sets the location.
		/// </summary>
		/// <param name='lat'>
		/// Lat.
		/// </param>
		/// <param name='lon'>
		/// Lon.
		/// </param>
		/// <param name='horizontalAccuracy'>
		/// Horizontal accuracy.
		/// </param>
		/// <param name='verticalAuccuracy'>
		/// Vertical auccuracy.
		/// </param>
		public override void SetLocation(float lat, float lon, int horizontalAccuracy, int verticalAuccuracy)
		{
			m_flurryAnalytics.CallStatic("setLocation", lat, lon, horizontalAccuracy, verticalAuccuracy);
		}
		
		/// <summary>
		/// Clears the location.
		/// </summary>
		public override void ClearLocation()
		{
			m_flurryAnalytics.CallStatic("clearLocation");
		}
		
		/// <summary>
		/// Sets the continue session in unit millis.
		/// </summary>
		/// <param name='milliseconds'>
		/// Milliseconds.
		/// </param>
		public override void SetContinueSessionMillis(long milliseconds)
		{
			m_flurryAnalytics.CallStatic("setContinueSessionMillis", milliseconds);
		}
		
		/// <summary>
		/// Sets to use logging.
		/// </summary>
		/// <param name='enable'>
		/// Enable.
		/// </param>
		public override void SetLogEvents(bool enable)
		{
			m_flurryAnalytics.CallStatic("setLogEvents", enable);
		}
		
		/// <summary>
		/// Sets uncaught exceptions.
		/// </summary>
		/// <param name='enable'>
		/// Enable.
		/// </param>
		public override void SetCaptureUncaughtExceptions(bool enable)
		{
			m_flurryAnalytics.CallStatic("setCaptureUncaughtExceptions", enable);
		}
		
		/// <summary>
		/// Adds the origin info.
		/// </summary>
		/// <param name='name'>
		/// Name.
		/// </param>
		/// <param name='version'>
		/// Version.
		/// </param>
		public override void AddOrigin(string name, string version)
		{
			m_flurryAnalytics.CallStatic("addOrigin", name, version);
		}
		
		/// <summary>
		/// Adds the origin info.
		/// </summary>
		/// <param name='name'>
		/// Name.
		/// </param>
		/// <param name='version'>
		/// Version.
		/// </param>
		/// <param name='param'>
		/// Param.
		/// </param>
		public override void AddOrigin(string name, string version, Hashtable param)
		{
			m_flurryAnalytics.CallStatic("addOrigin", name, version, convertHashtableCS2Java(param));
		}
		
		/// <summary>
		/// Sets the pulse enabled.
		/// </summary>
		/// <param name='enable'>
		/// Enable.
		/// </param>
		public override void SetPulseEnabled(bool enable)
		{
			m_flurryAnalytics.CallStatic("setPulseEnabled", enable);
		}
		
		/// <summary>
		/// Sets the crash reporting.
		/// </summary>
		/// <param name='enabled'>
		/// Enabled.
		/// </param>
		public override void SetCrashReporting(bool enabled)
		{
     		// Crash reporting is mapped onto the same Java call as uncaught-exception capture, so
     		// the two setters have the same effect.
     		m_flurryAnalytics.CallStatic("setCaptureUncaughtExceptions", enabled);
		}
		#endregion
	}
}
