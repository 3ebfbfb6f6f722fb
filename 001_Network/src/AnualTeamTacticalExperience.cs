/// <summary>
/// 年間のチーム戦術経験. TheGame が試合の保存・終了ごとに新しく作り、メッセージに載せて送る.
/// </summary>
[JsonSerializable]
public class AnualTeamTacticalExperience
{
}
