/*
 * Holds a column and a row for each player on the opponent check screen, in field_layout order.
 */
using System.Collections.Generic;

/// <summary>
/// アリーナの対戦相手確認画面での選手の並び（フィールドの列と行）
/// </summary>
public class ArenaFormationLayout
{
	public class LayoutInfo
	{
		public int col;
		public int row;
	}

	public List<LayoutInfo> field_layout;
}
