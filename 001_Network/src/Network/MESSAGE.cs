namespace Network
{
	/// <summary>
	/// The endpoints under the message names the item screen switches on (message.messageNumber).
	/// Each is the Api member with that endpoint.
	/// </summary>
	public static class MESSAGE
	{
		public const Api GET_USER_ITEM_STACKS = Api.get_user_item_stacks;
		public const Api USE_ITEM = Api.use_item;
		public const Api USE_ITEM_TICKET = Api.aJSON_UEK;
	}
}
