/// <summary>ユーザー　SPデータクラス</summary>
[JsonSerializable]
public class UserSpData 
{
	/// <summary>
	/// Zero when the payload has no value.
	/// </summary>
	public int sns_type = 0;
}
