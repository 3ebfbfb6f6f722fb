using UnityEngine;

namespace A
{
	/// <summary>
	/// 選手プロフィールの表示色（ボーナスポイントのバッジと文字）
	/// </summary>
	public static class PointColors
	{
		// 割り振り可能ポイントのバッジ
		public static readonly Color ALLOCATABLE_POINT_COLOR = new Color(125f / 255f, 125f / 255f, 125f / 255f, 1f);

		// ボーナスポイントの文字
		public static readonly Color BONUS_POINT_COLOR = ConstValue.BUFF_PARAM_COLOR;
	}
}
