/// <summary>
/// カップのグレード (target_rank_group)。0 はグレードなし
/// </summary>
public enum CupGrade
{
    NONE = 0,
    NINO = 1,       // ニーニョ (初期値)
    PROMOTION,      // 昇格
    WIN,            // 優勝
}
