/*
 * Pairs a user footballer id with its experience amount.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class Experience
{

	public int user_footballer_id;
	public int experience;
}
