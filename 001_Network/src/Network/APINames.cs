namespace Network
{
	/// <summary>
	/// The endpoints under the upper-case names some messages use. Each is the Api member with
	/// that endpoint.
	/// </summary>
	public class API
	{
		private static readonly API s_instance = new API();

		public static API GetInstance()
		{
			return s_instance;
		}

		/// <summary>True when the server has opened a transaction for the match (it gave a key).</summary>
		public bool CheckTransaction(string transaction_key)
		{
			return !string.IsNullOrEmpty(transaction_key);
		}

		public const Api RECEIVE_USER_FOOTBALLER_STOCKS = Api.aJSON_RUS;
		public const Api RESET_BOX_GACHA = Api.reset_box_gacha;
		public const Api RETIRE_ARENA_MATCH = Api.retire_arena_match;
		public const Api RETIRE_LEAGUE = Api.aJSON_RLR;
		public const Api RETIRE_RAID = Api.aJSON_TRE;
		public const Api SAVE_ARENA_INFO_ALREADY_READ = Api.save_arena_info_already_read;
		public const Api SAVE_ARENA_MATCH = Api.save_arena_match;
	}
}
