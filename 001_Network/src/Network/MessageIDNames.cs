namespace Network
{
	/// <summary>
	/// The requests under the names the invite and medal trade screens check a reply's id against.
	/// (This file is not MessageID.cs, which would clash with MessageId.cs on a case-blind disk.)
	/// </summary>
	public static class MessageID
	{
		public const Command CHEERING = (Command)Api.cheering;
		public const Command PROPOSE_DISCIPLES = (Command)Api.propose_disciples;
		public const Command CANCEL_DISCIPLES = (Command)Api.cancel_disciples;
		// 自分の再弟子入り日時の確認は師弟情報の取得で行う
		public const Command OTHER_USER_INFO = (Command)Api.get_teacher_disciples;
		public const Command GET_USER_EXCHANGE_MEDALS = (Command)Api.get_user_exchanges;
		public const Command EXCHANGE_MEDAL_ITEM = (Command)Api.exchange_medal_item;
		public const Command MESSAGE_ID_GET_USER_EXCHANGE_TICKETS = (Command)Api.get_user_exchange_tickets;
		public const Command MESSAGE_ID_EXCHANGE_TICKET = (Command)Api.exchange_ticket_item;
	}
}
