/*
 * Implements IAdjust with methods that do nothing and reports itself as disabled, so a caller can
 * hold an Adjust instance that has no effect.
 */
using com.adjust.sdk;

public class AdjustDummy : IAdjust
{
	public AdjustDummy () {}
	
	public bool isEnabled() { return false; }
	public void onPause() {}
	public void onResume() {}
	public void setEnabled(bool enabled) {}
	public void setOfflineMode(bool enabled) {}
	public void start(AdjustConfig adjustConfig) {}
	public void trackEvent(AdjustEvent adjustEvent) {}
	public void setDeviceToken(string deviceToken) {}
	public void setReferrer(string referrer) {}
}
