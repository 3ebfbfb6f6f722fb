/// <summary>
/// ヘルプの項目（HelpOpenButton.OnClick に渡す番号、HelpDefine.HelpID の値）
/// </summary>
public static class HelpManager
{
	public enum HELP_INDEX
	{
		// ギルドの検索・応募待ちの項目は HelpDefine.HelpID に無いので、ヘルプのトップを開く
		GUILD_FREE_SEARCH = (int)HelpDefine.HelpID.top,
		GUILD_WAIT_APPLY = (int)HelpDefine.HelpID.top,
	}
}
