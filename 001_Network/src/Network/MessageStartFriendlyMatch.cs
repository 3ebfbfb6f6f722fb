/*
 * Asks the server to start a friend match against one user. SendContent posts the opponent ID and,
 * when one is given, the formation. CallbackNetworkContent then needs both a transaction key and a
 * game result in the reply before the message counts as successful.
 */
using System.Collections;

namespace Network
{
	/// <summary>
	/// フレンドマッチ開始. 対戦相手のユーザーIDを送り、試合結果を送るときの取引キーを受け取る.
	/// POST "start_friend_match"
	/// </summary>
	public class MessageStartFriendlyMatch : ResponseMessage
	{
		private int m_battleUserId;
		private AnualFormationData m_formationData;

		// レスポンス
		public string mTransactionKey;
		public GameResultData mGameResultData;

		public MessageStartFriendlyMatch(Handler callback, int battle_user_id, AnualFormationData formation_data)
			: this(Api.aJSON_SFA, MessageKind.StartFriendlyMatch, callback, battle_user_id, formation_data)
		{
		}

		/// <summary>
		/// Shared with the server variant, which passes its own endpoint and kind.
		/// </summary>
		protected MessageStartFriendlyMatch(Api api, MessageKind kind, Handler callback, int battle_user_id, AnualFormationData formation_data)
			: base(api, callback)
		{
			mMessageKind = kind;
			m_battleUserId = battle_user_id;
			m_formationData = formation_data;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			// Without header data nothing is sent and the call reports failure.
			if (data == null)
			{
				return false;
			}
			data.Add("opponent_user_id", m_battleUserId);
			// フォーメーションはサーバーで試合を計算するときだけ送る
			if (m_formationData != null)
			{
				data.Add("formation_data", m_formationData.ToJson());
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!GetData(data, "transaction_key", out mTransactionKey))
			{
				return false;
			}
			// Reached only after the transaction key was read; if that read fails, the game result
			// is not read at all.
			return MatchResultMessage.ReadObject(data, "game_result_data", out mGameResultData);
		}
	}
}
