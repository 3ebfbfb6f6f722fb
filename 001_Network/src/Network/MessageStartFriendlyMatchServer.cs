/*
 * Same request as MessageStartFriendlyMatch, sent to Api.aJSON_SFM with
 * MessageKind.StartFriendlyMatchServer. Field handling and reply parsing are inherited unchanged.
 */
namespace Network
{
	/// <summary>
	/// フレンドマッチ開始(試合をサーバーで計算する). 前半の結果(mGameResultData)も受け取る.
	/// POST "start_friend_match_server"
	/// </summary>
	public class MessageStartFriendlyMatchServer : MessageStartFriendlyMatch
	{
		public MessageStartFriendlyMatchServer(Handler callback, int battle_user_id, AnualFormationData formation_data)
			: base(Api.aJSON_SFM, MessageKind.StartFriendlyMatchServer, callback, battle_user_id, formation_data)
		{
		}
	}
}
