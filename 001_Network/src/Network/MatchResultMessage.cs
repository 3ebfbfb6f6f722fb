using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 試合の結果を送るメッセージの共通部分. TheGame が前半・試合終了ごとに、
	/// 得点、得点者、フォーメーション、支配率、スキル・シュート・セットプレー数、選手評価を送る.
	/// キーはアリーナの結果送信(MessageSaveArenaMatch)と同じ.
	/// </summary>
	public abstract class MatchResultMessage : ResponseMessage
	{
		private string					m_transactionKey;
		private int[]					m_scores;
		private List<ScorerFootballer>	m_userScorerFootballers;
		private List<ScorerFootballer>	m_opponentScorerFootballers;
		private List<Rating>			m_userRatingFootballers;
		private List<Rating>			m_opponentRatingFootballers;

		private static readonly string[] SCORE_KEYS =
		{
			"user_score", "opponent_score",
			"user_formation", "opponent_formation",
			"user_possession", "opponent_possession",
			"user_skill", "opponent_skill",
			"user_shoot", "opponent_shoot",
			"user_set_play", "opponent_set_play",
		};

		// レスポンス
		public List<OwnedFootballerData>	mUserFootballers;
		public GameResultData				mGameResultData;

		protected MatchResultMessage(Api api, MessageKind kind, Handler callback, string transaction_key,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers)
			: base(api, callback)
		{
			mMessageKind = kind;
			m_transactionKey = transaction_key;
			m_scores = new int[] { user_score, opponent_score, user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play };
			m_userScorerFootballers = user_scorer_footballers;
			m_opponentScorerFootballers = opponent_scorer_footballers;
			m_userRatingFootballers = user_rating_footballers;
			m_opponentRatingFootballers = opponent_rating_footballers;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			if (data == null)
			{
				return false;
			}
			data.Add("transaction_key", m_transactionKey);
			for (int i = 0; i < SCORE_KEYS.Length; i++)
			{
				data.Add(SCORE_KEYS[i], m_scores[i]);
			}
			// 得点者は居なければ送らない
			if (m_userScorerFootballers != null)
			{
				data.Add("user_scorer_footballers", ToDataList(m_userScorerFootballers));
			}
			if (m_opponentScorerFootballers != null)
			{
				data.Add("opponent_scorer_footballers", ToDataList(m_opponentScorerFootballers));
			}
			data.Add("user_rating_footballers", ToDataList(m_userRatingFootballers));
			data.Add("opponent_rating_footballers", ToDataList(m_opponentRatingFootballers));
			AddContent(data);
			return true;
		}

		/// <summary>
		/// メッセージ毎の送信内容を追加する
		/// </summary>
		protected abstract void AddContent(IDictionary data);

		/// <summary>
		/// 応答の更新された選手(user_footballers)と、サーバーで計算された試合結果(game_result_data)を読む.
		/// 取引の失敗でも応答は読む(TheGame が状態コードで振り分ける).
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (data == null)
			{
				return false;
			}
			if (!readArrayData(data, out mUserFootballers))
			{
				return false;
			}
			if (data.Contains("game_result_data") && data["game_result_data"] != null)
			{
				if (!JsonHelper.FromJson(data, out mGameResultData, "game_result_data"))
				{
					return false;
				}
			}
			return success;
		}
	}
}
