namespace com.adjust.sdk
{
    /// <summary>
    /// Interface for the Adjust proxy.
    /// </summary>
    public interface IAdjust
    {
        /// <summary>
        /// Checks if the Adjust SDK is running in an enabled state.
        /// </summary>
        /// <returns>Is Adjust SDK running in an enabled state?</returns>
        bool isEnabled();

        /// <summary>
        /// Informs the Adjust SDK about an app event.
        /// </summary>
        void onPause();

        /// <summary>
        /// Informs the Adjust SDK about an app event.
        /// </summary>
        void onResume();

        /// <summary>
        /// Sets the enabling state of the Adjust SDK.
        /// </summary>
        /// <param name="enabled">The Adjust SDK enabled state.</param>
        void setEnabled(bool enabled);

        /// <summary>
        /// Sets the offline mode state of the Adjust SDK.
        /// </summary>
        /// <param name="enabled">The Adjust SDK offline mode state.</param>
        void setOfflineMode(bool enabled);

        /// <summary>
        /// Starts the Adjust SDK.
        /// </summary>
        /// <param name="adjustConfig">Configuration for starting the Adjust SDK.</param>
        void start(AdjustConfig adjustConfig);

        /// <summary>
        /// Tracks the Adjust event.
        /// </summary>
        /// <param name="adjustEvent">Adjust event instance.</param>
        void trackEvent(AdjustEvent adjustEvent);

        /// <summary>
        /// Sets the device token.
        /// </summary>
        /// <param name="deviceToken">The device token.</param>
        void setDeviceToken(string deviceToken);

        /// <summary>
        /// Sets the Android install referrer.
        /// </summary>
        /// <param name="referrer">The Android Install referrer.</param>
        void setReferrer(string referrer);
    }
}
