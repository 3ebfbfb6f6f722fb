using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    /// <summary>
    /// Stand-in for the Adjust SDK's Android bridge: there is no tracking service on this machine.
    /// It keeps the enabled and offline state, and logs and keeps each event that it would send.
    /// </summary>
    public class AdjustAndroid : IAdjust
    {
        /// <summary>
        /// Events tracked since the start, oldest first.
        /// </summary>
        public static readonly List<AdjustEvent> s_trackedEvents = new List<AdjustEvent>();

        private bool m_started;
        private bool m_enabled = true;
        private bool m_offline;

        public bool isEnabled() { return m_started && m_enabled; }
        public void onPause() {}
        public void onResume() {}
        public void setEnabled(bool enabled) { m_enabled = enabled; }
        public void setOfflineMode(bool enabled) { m_offline = enabled; }

        public void start(AdjustConfig adjustConfig)
        {
            m_started = true;
            UnityEngine.Debug.Log("Adjust: start " + adjustConfig.environment);
        }

        public void trackEvent(AdjustEvent adjustEvent)
        {
            if (!isEnabled())
            {
                return;
            }
            UnityEngine.Debug.Log("Adjust: trackEvent " + adjustEvent.eventToken + (m_offline ? " (offline)" : string.Empty));
            s_trackedEvents.Add(adjustEvent);
        }

        public void setDeviceToken(string deviceToken) {}
        public void setReferrer(string referrer) {}
    }
}
