/*
 * Declares the abstract contract for an analytics agent: starting and ending sessions, logging
 * events, ending timed events, reporting errors and page views, and setting user, location,
 * logging and crash-reporting options. It holds no logic itself; a concrete subclass supplies each
 * behavior, and m_enableDebugLog, which starts false, is the only shared state.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
namespace Miladex{
	public abstract class FlurryAgent
	{
		protected bool m_enableDebugLog=false;
		public abstract void OnStartSession(string apiKey);
		public abstract void OnEndSession();
		
		/// <summary>
		/// The overloads differ only in whether a parameter Hashtable and a timed flag are passed;
		/// each subclass defines what the returned int means.
		/// </summary>
		public abstract int LogEvent(string eventId);
		public abstract int LogEvent(string eventId, Hashtable parameters);
		public abstract int LogEvent(string eventId, bool timed);
		public abstract int LogEvent(string eventId, Hashtable parameters, bool timed);
		
		public abstract void OnError(string errorId, string message, Exception exception);
		
		public abstract void EndTimedEvent(string eventId);
		public abstract void EndTimedEvent(string eventId, Hashtable parameters);
		
		public abstract void OnPageView();
		
		public abstract void SetAge(int age);
		public abstract void SetGender(UserGender gender);
		public abstract void SetUserId(string userId);
		
		public abstract void SetLogEnabled(bool enable);
		public abstract void SetLogLevel(int logLevel);
		public abstract void SetVersionName(string versionName);
		public abstract void SetReportLocation(bool enable);
		
		public abstract void SetLocation(float lat, float lon, int horizontalAccuracy, int verticalAuccuracy);
		public abstract void ClearLocation();
		
		public abstract void SetContinueSessionMillis(long milliSecounds);
		public abstract void SetLogEvents(bool enable);
		public abstract void SetCaptureUncaughtExceptions(bool enable);
		
		public abstract void AddOrigin(string name, string version);
		public abstract void AddOrigin(string name, string version, Hashtable param);
		
		public abstract void SetPulseEnabled(bool enable);
		public abstract void SetCrashReporting(bool enabled);
	}
}
