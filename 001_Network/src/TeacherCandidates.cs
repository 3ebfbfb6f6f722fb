/*
 * Another user's profile with a student count.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class TeacherCandidates
{
	public OtherUser other_user;
	public int student_count;
	public TeacherCandidates ()
	{
	}
}
