/*
 * Pairs another user's profile with its propose_time string.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class Friend
{
	public OtherUser other_user;
	public string propose_time;
}
