/// <summary>
/// 試合の設定（前半だけで終える試合か）
/// </summary>
public class MatchSettings
{
	/// <summary>
	/// One shared instance; mFirstHalfOnly is public, so callers set it directly and
	/// IsFirstHalfOnly reads it back.
	/// </summary>
	private static MatchSettings s_instance = new MatchSettings();

	// 前半だけで終える
	public bool mFirstHalfOnly;

	public static MatchSettings GetInstance()
	{
		return s_instance;
	}

	public bool IsFirstHalfOnly()
	{
		return mFirstHalfOnly;
	}
}
