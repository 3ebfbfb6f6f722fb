/*
 * Log levels rise from Verbose at 1 to Assert at 6.
 */
namespace com.adjust.sdk {
    public enum AdjustLogLevel {
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert
    }
}
