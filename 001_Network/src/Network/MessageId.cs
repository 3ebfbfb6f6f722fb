namespace Network
{
	/// <summary>
	/// The requests under the names the club information and SNS screens check a reply's id against;
	/// each is the Api member with that endpoint.
	/// </summary>
	public enum MessageId
	{
		PROPOSE_DISCIPLES = Api.propose_disciples,
		GET_TEACHER_DISCIPLES = Api.get_teacher_disciples,
		PROPOSE_SOSIAL_FRIENDSHIPS = Api.propose_social_friendships,
	}
}
