/*
 * Maps guild cup award kinds to AwardItem.TargetType values, as int constants for comparing with
 * target_type.
 */
namespace GuildCup
{
	/// <summary>
	/// 連盟カップの共通定義
	/// </summary>
	public static class GuildCupCommonDefine
	{
		// 報酬の種類（報酬アイテムの target_type の値）
		public static class AwardType
		{
			public const int Footballer		= (int)AwardItem.TargetType.PC;
			public const int Item			= (int)AwardItem.TargetType.ITEM;
			public const int Max_Footballer	= (int)AwardItem.TargetType.OTP;
		}
	}
}
