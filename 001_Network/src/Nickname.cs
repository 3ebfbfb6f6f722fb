/*
 * A nickname id with its creation time kept as an unparsed string.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class Nickname
{
	public int id;
	public string created_at;
	public Nickname ()
	{
	}
}
