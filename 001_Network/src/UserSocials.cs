/// <summary>ユーザー　ソーシャル連携クラス</summary>
[JsonSerializable]
public class UserSocials 
{
	/// <summary>
	/// Both fields start at 0 until they are assigned.
	/// </summary>
	public int sns_type = 0;
	public int alive = 0;
}
