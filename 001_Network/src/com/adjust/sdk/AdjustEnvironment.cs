/*
 * Two environment choices, Sandbox and Production, with implicit values 0 and 1.
 */
namespace com.adjust.sdk {
    public enum AdjustEnvironment { Sandbox, Production };
}
