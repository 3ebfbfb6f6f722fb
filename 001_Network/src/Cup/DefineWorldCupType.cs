namespace Cup
{
    /// <summary>
    /// ワールドカップのタイプ（cup_schedules の world_cup_type）
    /// </summary>
    public enum DefineWorldCupType
    {
        ENTRY = 1,      // エントリーカップ
        LEAGUE = 2,     // リーグカップ
        WORLD = 3,      // ワールドカップ
    }
}
