/// <summary>
/// カップスケジュールの world_cup_type (1: エントリーカップ(国内)、2: リーグカップ(大陸)、3: 世界)。
/// 画面ごとに別の名前で同じ値を読むため、同じ値の別名を持つ
/// </summary>
public enum WorldCupType
{
    NORMAL = 0,                 // ワールドカップではない通常カップ

    ENTRY = 1,
    IN_COUNTRY = 1,
    JAPAN = 1,

    LEAGUE = 2,
    IN_CONTINENT = 2,
    ASIA = 2,

    WORLD = 3,
    CONTINENT_TO_WORLD = 3,
    WORLD_CUP = 3,

    REGULATION = 4,             // レギュレーション
    BEGINNER = 5,               // ビギナー
}
