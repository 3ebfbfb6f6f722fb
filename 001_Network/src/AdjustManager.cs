/*
 * Keeps one Unity component per derived type T that owns an Adjust SDK instance and survives scene
 * loads. Init builds an AdjustConfig from the token, environment and log level the subclass
 * supplies, turns event buffering off and lets the subclass change debug logging before starting
 * the Android Adjust instance. The pause hook and each public wrapper do nothing until Init has
 * created that instance, and IsEnabled returns false until then. Calls made before Init are
 * therefore dropped without notice.
 */
using UnityEngine;
using com.adjust.sdk;
using System.Collections.Generic;

public abstract class AdjustManager<T> : MonoBehaviour, TrackingServices.ITrackingEventDelegate where T : AdjustManager<T>
{
    /// <summary>
    /// Set lazily by s_Instance; Awake compares against it to decide which copy of the component
    /// survives.
    /// </summary>
    private static T s_instance;
    
    private IAdjust m_adjustInstance;

	public static T s_Instance
	{
		get
		{
			if( s_instance == null )
			{
				// AddComponent runs Awake before this assignment completes, so Awake sees
				// s_instance still null and marks the new object DontDestroyOnLoad.
				s_instance = new GameObject( "AdjustManager" ).AddComponent<T>();
			}
			
			return s_instance;
		}
	}

	public void Awake()
	{
		if( s_instance == null || s_instance == this )
		{
			DontDestroyOnLoad( gameObject );
		}
		else
		{
			// A second copy that exists alongside the registered instance destroys its own
			// GameObject.
			Destroy( gameObject );
		}
	}

    public void Init()
    {
		AdjustConfig config = new AdjustConfig( getAppToken(), getEnvironment() );
		config.setLogLevel( getLogLevel() );
		config.setEventBufferingEnabled( false );
		// Passed by ref so the subclass may replace the config object as well as change it.
		setDebugLog( ref config );
		
		adjustStart( config );
	}
    protected abstract string getAppToken();
    protected abstract AdjustEnvironment getEnvironment();
    protected abstract AdjustLogLevel getLogLevel();
	protected abstract void setDebugLog(ref AdjustConfig config);

	public void OnApplicationPause(bool pauseStatus)
	{
		// Pause and resume events that arrive before Init are ignored.
		if( m_adjustInstance == null )
		{
			return;
		}
		
		if(pauseStatus)
		{
			m_adjustInstance.onPause();
		}
		else
		{
			m_adjustInstance.onResume();
		}
	}
	
	private void adjustStart(AdjustConfig adjustConfig)
	{
		// A repeated Init is ignored once an instance exists, so the SDK is started at most once.
		if (m_adjustInstance != null)
		{
			return;
		}
		
		if (adjustConfig == null)
		{
			return;
		}
		
		// Instantiate, save reference and start main Adjust instance.
		m_adjustInstance = new AdjustAndroid();
		if (m_adjustInstance == null)
		{
			// Platform is not suported.
			return;
		}
		m_adjustInstance.start(adjustConfig);
	}

	public void TrackEvent(AdjustEvent adjustEvent)
	{
		if (m_adjustInstance == null)
		{
			return;
		}
		m_adjustInstance.trackEvent(adjustEvent);
	}

	/// <summary>
	/// Subclasses map the tracking enum and optional parameters to Adjust events; param defaults to
	/// null.
	/// </summary>
	public abstract void TrackEvent(TrackingServices.TrackingEvents events, Dictionary<string, object> param = null);

	public void SetEnabled(bool enabled)
	{
		if (m_adjustInstance == null)
		{
			return;
		}
		m_adjustInstance.setEnabled(enabled);
	}

	public bool IsEnabled()
	{
		if (m_adjustInstance == null)
		{
			return false;
		}
		return m_adjustInstance.isEnabled();
	}

	public void SetOfflineMode(bool enabled)
	{
		if (m_adjustInstance == null)
		{
			return;
		}
		m_adjustInstance.setOfflineMode(enabled);
	}

	public void SetDeviceToken(string deviceToken)
	{
		if (m_adjustInstance == null)
		{
			return;
		}
		m_adjustInstance.setDeviceToken(deviceToken);
	}

	public void SetReferrer(string referrer)
	{
		if (m_adjustInstance == null)
		{
			return;
		}
		m_adjustInstance.setReferrer(referrer);
	}
}
