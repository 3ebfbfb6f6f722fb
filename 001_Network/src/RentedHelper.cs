/*
 * A helper footballer lent by another user, with its type, id and score.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class RentedHelper
{
	public int from_user_id;
	public int footballer_type;
	public int footballer_id;
	public int score;
	public RentedHelper ()
	{
	}
}
