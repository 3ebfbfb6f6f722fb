namespace Network
{
	/// <summary>
	/// The requests under the names the SNS log-in screens check a reply's id against.
	/// </summary>
	public static class ApiId
	{
		public const Command SOCIAL_LOGIN = (Command)Api.social_login;
		public const Command SOCIAL_USER_LOGIN_CHECK = (Command)Api.social_user_login_check;
	}
}
