/// <summary>
/// フットボールモード(UEFA リーグ版の看板など)の選択。選んでいなければ通常モード
/// </summary>
public static class FootballModeSelect
{
    public static bool IsFootballMode = false;
}
