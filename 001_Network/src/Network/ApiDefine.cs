namespace Network
{
	/// <summary>
	/// The StringValue is the launch URL scheme for each publisher's build of the app. MAX is one
	/// past the last real entry (2) and serves as the count. INVALID is set to -1 so that it never
	/// clashes with a real index.
	/// </summary>
	public enum APP_URL_SCHEME
	{
		[StringValue("bfbchampglobalkickoff")]
		MILADEX,
		[StringValue("com.sylavo.bfbchamphk")]
		SYLAVO,
		MAX,
		INVALID = -1,
	}
	/// <summary>
	/// MILADEX starts at 1, so SYLAVO is 2 and MAX is 3. The values here are one higher than the
	/// matching APP_URL_SCHEME members, which start at 0. Converting between the two enums
	/// therefore needs an offset of one.
	/// </summary>
	public enum PUBLISHER
	{
		[StringValue("MILADEX")]
		MILADEX = 1,
		[StringValue("sylaVo")]
		SYLAVO,
		MAX,
		INVALID = -1,
	}
}
