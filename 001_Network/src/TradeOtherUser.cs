/*
 * Another user's profile paired with a trade status.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class TradeOtherUser
{
	public OtherUser other_user;
	public TradeStatus status;
	public TradeOtherUser ()
	{
	}
}
