namespace com.adjust.sdk
{
    /// <summary>
    /// Start settings of the tracking SDK (stands in for the Adjust SDK's AdjustConfig).
    /// </summary>
    public class AdjustConfig
    {
        public string appToken;
        public AdjustEnvironment environment;
        public AdjustLogLevel? logLevel;
        public bool? eventBufferingEnabled;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            this.logLevel = logLevel;
        }

        public void setEventBufferingEnabled(bool eventBufferingEnabled)
        {
            this.eventBufferingEnabled = eventBufferingEnabled;
        }
    }
}
