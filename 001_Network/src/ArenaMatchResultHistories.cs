using System.Collections.Generic;

/// <summary>
/// アリーナの対戦履歴（サーバの履歴をそのまま持つ）
/// </summary>
public class ArenaMatchResultHistories
{
	public List<object> histories;
}
