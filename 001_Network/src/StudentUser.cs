/*
 * Another user's profile with a cheer release time string.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class StudentUser
{
	public OtherUser other_user;
	public string cheer_release_time;
	public StudentUser ()
	{
	}
}
