/*
 * Plain data holder for arena rankings: a schedule id, top and rival entry lists, and a rank.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

[System.Serializable]
[JsonSerializable]
public class ArenaRanking
{
    /// <summary>
    /// Newtonsoft binds these public fields to JSON keys by name.
    /// </summary>
    public int schedule_id;
    public List<ArenaRankingValues> top;
    public List<ArenaRankingValues> rival;
    public int rank;
}
