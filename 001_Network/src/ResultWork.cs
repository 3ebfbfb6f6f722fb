/// <summary>
/// チームの戦績(勝ち・引き分け・負け数、勝ち点、アドバンテージポイント). Team.mResult が持つ.
/// </summary>
public class ResultWork
{
    public int win;
    public int draw;
    public int lose;
    public int point;
    public int advantage_point;
}
