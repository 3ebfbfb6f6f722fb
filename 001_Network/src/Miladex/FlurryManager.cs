namespace Miladex
{
	using UnityEngine;
	using System.Collections;

	public class FlurryManager : MonoBehaviour
	{
	    #region public enum type
	
		/// <summary>
		/// Flurry events recourd status.
		/// </summary>
		public enum FlurryEventRecourdStatus {
			None		= 0,
			FlurryEventRecorded         = 1,
			FlurryEventUniqueCountExceeded  = 2,
			FlurryEventParamsCountExceeded  = 3,
			FlurryEventLogCountExceeded = 4,
			FlurryEventLoggingDelayed   = 5,
			FlurryEventFailed           = 6
		};
		#endregion
		
		#region private const
		/// <summary>
		/// Flurry android api key.
		/// </summary>
		private static string API_KEY_ANDROID;
		
		/// <summary>
		/// Flurry ios api key.
		/// </summary>
		private static string API_KEY_IOS;
		#endregion
		
		#region private var member
		/// <summary>
		/// Flurry api key.
		/// </summary>
		private string m_apiKey;
		
		/// <summary>
		/// The enable error receiver.
		/// </summary>
		private bool m_enableErrorReceiver;
		#endregion
		
		#region properties
		/// <summary>
		/// Gets or sets the s instance.
		/// </summary>
		/// <value>
		/// The s instance.
		/// </value>
		static FlurryManager s_instance { get; set; }
		
	    /// <summary>
		/// Gets or sets the flurry agent.
		/// </summary>
		/// <value>
		/// The flurry agent.
		/// </value>
		static FlurryAgent s_flurryAgent{ get; set; }
		#endregion
		
		#region public method
		public static void Create()
		{
			new GameObject("FlurryManager").AddComponent<FlurryManager>();
		}
		
		/// <summary>
		/// Awake of this instance.
		/// </summary>
		public void Awake()
		{
			if (s_instance == null)
			{
				s_instance = this;
				DontDestroyOnLoad(gameObject);
				gameObject.name = "FlurryManager";
				
				#if UNITY_EDITOR
    		    m_apiKey = "";
        		
        		#elif UNITY_ANDROID
    		    m_apiKey = "FLURRY_API_KEY_PLACEHOLDER";
        			
    			#elif UNITY_IPHONE
    		    m_apiKey = API_KEY_IOS;
        		
        		#endif
				
        		if (m_apiKey != null)
        		{
        				#if UNITY_EDITOR
        			    s_flurryAgent = null;

        				#elif UNITY_ANDROID
        			    s_flurryAgent = new FlurryAgentAndroid();
            			
        				#elif UNITY_IPHONE
        			    s_flurryAgent = new FlurryAgentIOS();

        				#endif
        		}

				init();
			}
			else
			{
				Destroy(gameObject);
			}
		}
		
		/// <summary>
		/// Raises the enable event.
		/// </summary>
		public void OnEnable()
		{
			SetUpUncaughtErrorReceiver(m_enableErrorReceiver);
		}
		
		/// <summary>
		/// Raises the disable event.
		/// </summary>
		public void OnDisable()
		{
			SetUpUncaughtErrorReceiver(false);
		}
		
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static FlurryManager instance { 
			get {
				if (s_instance == null)
				{
					return new GameObject("FlurryManager").AddComponent<FlurryManager>();
				}

				return s_instance;
			}
		}
		
		/// <summary>
		/// Init
		/// </summary>
		private void init()
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.OnStartSession(m_apiKey);
			}
		}

		/// <summary>
		/// Record an eventId (unique key).
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		public FlurryEventRecourdStatus LogEvent(string eventId)
		{
			if (s_flurryAgent != null)
			{
				return (FlurryEventRecourdStatus)s_flurryAgent.LogEvent(eventId);
			}
			
			return FlurryEventRecourdStatus.None;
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
		public FlurryEventRecourdStatus LogEvent(string eventId, Hashtable param)
		{
			if (s_flurryAgent != null)
			{
				return (FlurryEventRecourdStatus)s_flurryAgent.LogEvent(eventId, param);
			}
			
			return FlurryEventRecourdStatus.None;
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
		public FlurryEventRecourdStatus LogEvent(string eventId, bool timed)
		{
			if (s_flurryAgent != null)
			{
				return (FlurryEventRecourdStatus)s_flurryAgent.LogEvent(eventId, timed);
			}
			
			return FlurryEventRecourdStatus.None;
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
		public FlurryEventRecourdStatus LogEvent(string eventId, Hashtable param, bool timed)
		{
			if (s_flurryAgent != null)
			{
				return (FlurryEventRecourdStatus)s_flurryAgent.LogEvent(eventId, param, timed);
			}
			
			return FlurryEventRecourdStatus.None;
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
		public void OnError(string errorId, string message, System.Exception exception)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.OnError(errorId, message, exception);
			}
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
		public void OnError(string errorId, string message, string exception)
		{
			if (s_flurryAgent != null)
			{
				FlurryPluginException flurryPluginException = new FlurryPluginException("Unity Exception\n===========================================\n" + exception + "\n===========================================\n");
				s_flurryAgent.OnError(errorId, message, flurryPluginException);
			}
		}

		/// <summary>
		/// End record the specified eventId.
		/// </summary>
		/// <param name='eventId'>
		/// Event identifier.
		/// </param>
		public void EndTimedEvent(string eventId)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.EndTimedEvent(eventId);
			}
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
		public void EndTimedEvent(string eventId, Hashtable param)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.EndTimedEvent(eventId, param);
			}
		}
		
		/// <summary>
		/// on page view.
		/// </summary>
		public void OnPageView()
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.OnPageView();
			}
		}
		
		/// <summary>
		/// Sets the current user's age.
		/// </summary>
		/// <param name='age'>
		/// Age.
		/// </param>
		public void SetAge(int age)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetAge(age);
			}
		}
		
		/// <summary>
		/// Sets the current user's gender.
		/// </summary>
		/// <param name='gender'>
		/// Gender.
		/// </param>
		public void SetGender(UserGender gender)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetGender(gender);
			}
		}
		
		/// <summary>
		/// Sets the current user's identifier.
		/// </summary>
		/// <param name='userId'>
		/// User identifier.
		/// </param>
		public void SetUserId(string userId)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetUserId(userId);
			}
		}
		
		/// <summary>
		/// Sets whether logging is enabled.
		/// </summary>
		/// <param name='enabled'>
		/// Enabled.
		/// </param>
		public void SetLogEnabled(bool enabled)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetLogEnabled(enabled);
			}
		}
		
		/// <summary>
		/// Sets the log level.
		/// </summary>
		/// <param name='logLevel'>
		/// Log level.
		/// </param>
		public void SetLogLevel(int logLevel)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetLogLevel(logLevel);
			}
		}
		
		/// <summary>
		/// Sets the name of the version.
		/// </summary>
		/// <param name='versionName'>
		/// Version name.
		/// </param>
		public void SetVersionName(string versionName)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetVersionName(versionName);
			}
		}
		
		/// <summary>
		/// Sets whether to report location information with events.
		/// </summary>
		/// <param name='reportLocation'>
		/// Report location.
		/// </param>
		public void SetReportLocation(bool reportLocation)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetReportLocation(reportLocation);
			}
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
		public void SetLocation(float lat, float lon, int horizontalAccuracy, int verticalAuccuracy)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetLocation(lat, lon, horizontalAccuracy, verticalAuccuracy);
			}
		}
		
		/// <summary>
		/// Clears the location.
		/// </summary>
		public void ClearLocation()
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.ClearLocation();
			}
		}
		
		/// <summary>
		/// Sets the continue session in unit millis.
		/// </summary>
		/// <param name='milliseconds'>
		/// Milliseconds.
		/// </param>
		public void SetContinueSessionMillis(long milliseconds)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetContinueSessionMillis(milliseconds);
			}
		}
		
		/// <summary>
		/// Sets to use logging.
		/// </summary>
		/// <param name='enable'>
		/// Enable.
		/// </param>
		public void SetLogEvents(bool enable)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetLogEvents(enable);
			}
		}
		
		/// <summary>
		/// Sets uncaught exceptions.
		/// </summary>
		/// <param name='enable'>
		/// Enable.
		/// </param>
		public void SetCaptureUncaughtExceptions(bool enable)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetCaptureUncaughtExceptions(enable);
			}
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
		public void AddOrigin(string name, string version)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.AddOrigin(name, version);
			}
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
		public void AddOrigin(string name, string version, Hashtable param)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.AddOrigin(name, version, param);
			}
		}
		
		/// <summary>
		/// Sets the pulse enabled.
		/// </summary>
		/// <param name='enable'>
		/// Enable.
		/// </param>
		public void SetPulseEnabled(bool enable)
		{
			if (s_flurryAgent != null)
			{
				s_flurryAgent.SetPulseEnabled(enable);
			}
		}
		
		/// <summary>
		/// Sets the crash reporting.
		/// </summary>
		/// <param name='enabled'>
		/// Enabled.
		/// </param>
		public void SetCrashReporting(bool enabled)
		{
			if (s_flurryAgent != null)
			{
				m_enableErrorReceiver = enabled;
				SetUpUncaughtErrorReceiver(enabled);
				s_flurryAgent.SetCaptureUncaughtExceptions(enabled);
			}
		}
		
		public FlurryEventRecourdStatus ConvertString (string str){                             
			if (str != null) {
				switch (str) {
				case "FlurryEventFailed":
						return FlurryEventRecourdStatus.FlurryEventFailed;

					case "FlurryEventLogCountExceeded":
						return FlurryEventRecourdStatus.FlurryEventLogCountExceeded;

					case "FlurryEventLoggingDelayed":
						return FlurryEventRecourdStatus.FlurryEventLoggingDelayed;

				case "FlurryEventParamsCountExceeded":
						return FlurryEventRecourdStatus.FlurryEventParamsCountExceeded;

					case "FlurryEventRecorded":
						return FlurryEventRecourdStatus.FlurryEventRecorded;

					case "FlurryEventUniqueCountExceeded":
						return FlurryEventRecourdStatus.FlurryEventUniqueCountExceeded;
				}
			}

			return FlurryEventRecourdStatus.None;                       
		}   

		#endregion
		
		#region private method
		/// <summary>
		/// Sets up uncaught error receiver.
		/// </summary>
		/// <param name='enable'>
		/// Enable.
		/// </param>
		private void SetUpUncaughtErrorReceiver(bool enable)
		{
			if (enable)
			{
				Application.logMessageReceived += HandleLog;
			}
			else
			{
				Application.logMessageReceived -= HandleLog;
				Application.logMessageReceivedThreaded -= HandleLog;
			}
		}
		
		public void HandleLog (string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Exception)
			{
				instance.OnError(condition, "C# Exception", stackTrace);
			}
		}
		
		/// <summary>
		/// Raises the application pause event.
		/// </summary>
		/// <param name='pause'>
		/// Pause.
		/// </param>
		public void OnApplicationPause(bool pause)
		{
			if ( s_flurryAgent == null )
			{
				return;
			}

			if (pause)
			{
				s_flurryAgent.OnEndSession();
			}
			else
			{
				s_flurryAgent.OnStartSession(m_apiKey);
			}
		}
		
        public void OnApplicationQuit()
        {
			if ( s_flurryAgent == null )
			{
				return;
			}
            
			if (s_flurryAgent != null)
			{
				s_flurryAgent.OnEndSession();
			}
        }
        #endregion
	}
}
