namespace Network
{
	/// <summary>
	/// The replies under the names some screens check a message's id against.
	/// </summary>
	public static class MSG_SERVER_TO_CLIENT_PROTOCOL
	{
		// アリーナの対戦相手レコード削除の応答
		public const Command DELETE_RESULT = (Command)Api.delete_arena_match_opponents;
	}
}
