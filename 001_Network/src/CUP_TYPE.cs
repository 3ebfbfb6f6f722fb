/// <summary>
/// 助っ人(ヘルパー)を取るときの cup_type. カップの種類(CupType、サーバーの cup_type)の番号の後に、
/// キャリア用(他のユーザー)とバトルフォト用が続く
/// </summary>
public enum CUP_TYPE
{
    CUP_TYPE_OTHER_USER = CupType.CHALLENGE + 1,
    CUP_TYPE_BATTLE_PHOTO,
    CUP_TYPE_RANDOM_DUEL,   // ランダム対戦のカップ(TeamManager が控えも待機メンバーに入れる). このバージョンのサーバーは返さない
}
