/// <summary>
/// 近距離フリーキックのカットシーン (ShortRange_FreeKick シーン)。
/// 流れは直接フリーキック (L_FreeKick) と同じで、二人目のキッカー(secondFreeKicker)は CutScene が持つ
/// </summary>
public class ShortRange_FreeKick : L_FreeKick
{
}
