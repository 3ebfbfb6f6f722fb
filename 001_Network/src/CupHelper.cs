/// <summary>
/// カップで借りられる助っ人（get_cup_helpers のレスポンスの helpers の要素）
/// </summary>
[JsonSerializable]
public class CupHelper
{
	/// <summary>助っ人を出しているユーザー</summary>
	public OtherUser other_user;
	/// <summary>そのユーザーのカップ成績（無ければnull）</summary>
	public CupResult cup_result;
	/// <summary>助っ人の選手</summary>
	public OwnedFootballerData user_footballer;
	public OwnedFootballerType footballer_type;
	public int footballer_id;
}
