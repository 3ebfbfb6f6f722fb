/*
 * Base for messages that report a match result. A subclass passes the fixed scores and player
 * lists to the constructor, can add extras through SetMatchInfo, and adds its own fields and
 * response reads through AddContent and ReadContent. SendContent builds the request from the
 * header data, the twelve paired stats, the rating lists and whichever optional parts are
 * non-null. CallbackNetworkContent reads the updated footballers, user data, item stacks and game
 * result, then calls the subclass hook. The static Read helpers treat a missing or null key as a
 * successful empty read, and other messages reuse them.
 */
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

		/// <summary>
		/// Index i here names m_scores[i], so this order must match the array built in the
		/// constructor: user_score at 0, opponent_score at 1, and so on in user/opponent pairs up
		/// to opponent_set_play at 11.
		/// </summary>
		private static readonly string[] SCORE_KEYS =
		{
			"user_score", "opponent_score",
			"user_formation", "opponent_formation",
			"user_possession", "opponent_possession",
			"user_skill", "opponent_skill",
			"user_shoot", "opponent_shoot",
			"user_set_play", "opponent_set_play",
		};

		// 年間情報、確認するマスターのバージョン、フォーメーション、経験値、助っ人
		private AnualTeamTacticalExperience	m_anualInfo;
		private Dictionary<string, int>		m_checkMasterVersions;
		private AnualFormationData			m_formationData;
		private AnualFormationData			m_formationDataInt;
		private List<Experience>			m_experiences;
		private List<RentedHelper>			m_rentedHelpers;
		private List<int>					m_helperUserIds;

		// レスポンス
		public List<OwnedFootballerData>	mUserFootballers;
		public UserData						mUserData;
		public List<UserItemStack>			mUserItemStack;
		public GameResultData				mGameResultData;

		protected MatchResultMessage(Api api, MessageKind kind, Handler callback, string transaction_key,
			int user_score, int opponent_score,
			List<ScorerFootballer> user_scorer_footballers, List<ScorerFootballer> opponent_scorer_footballers,
			int user_formation, int opponent_formation, int user_possession, int opponent_possession,
			int user_skill, int opponent_skill, int user_shoot, int opponent_shoot, int user_set_play, int opponent_set_play,
			List<Rating> user_rating_footballers, List<Rating> opponent_rating_footballers)
			: base(api, callback)
		{
			// mMessageKind is inherited; each subclass supplies its own kind through this
			// argument.
			mMessageKind = kind;
			m_transactionKey = transaction_key;
			// Packed in SCORE_KEYS order so that SendContent can send them in one loop; for
			// example, user_possession sits at index 4 and goes out under SCORE_KEYS[4].
			m_scores = new int[] { user_score, opponent_score, user_formation, opponent_formation, user_possession, opponent_possession,
				user_skill, opponent_skill, user_shoot, opponent_shoot, user_set_play, opponent_set_play };
			m_userScorerFootballers = user_scorer_footballers;
			m_opponentScorerFootballers = opponent_scorer_footballers;
			// The rating lists are added to the request later without a null check, unlike the
			// scorer lists.
			m_userRatingFootballers = user_rating_footballers;
			m_opponentRatingFootballers = opponent_rating_footballers;
		}

		/// <summary>
		/// 試合の付帯情報. null のものは送らない.
		/// </summary>
		protected void SetMatchInfo(AnualTeamTacticalExperience anual_info, Dictionary<string, int> check_master_versions,
			AnualFormationData formation_data, AnualFormationData formation_data_int = null,
			List<Experience> experiences = null, List<RentedHelper> rented_helpers = null, List<int> helper_user_ids = null)
		{
			// All seven extras are replaced at once, so a later call with fewer arguments resets
			// the omitted ones to null.
			m_anualInfo = anual_info;
			m_checkMasterVersions = check_master_versions;
			m_formationData = formation_data;
			m_formationDataInt = formation_data_int;
			m_experiences = experiences;
			m_rentedHelpers = rented_helpers;
			m_helperUserIds = helper_user_ids;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			// GetHeaderData can return null; the message then reports that it cannot be built, and
			// nothing below runs.
			if (data == null)
			{
				return false;
			}
			// Every key added here is already in the dictionary that AddContent receives, and
			// IDictionary.Add rejects a key that already exists.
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
			if (m_anualInfo != null)
			{
				// The annual and formation objects are sent in their ToJson form, while
				// check_master_versions and helper_user_ids go in as the raw collections.
				data.Add("anual_info", m_anualInfo.ToJson());
			}
			if (m_checkMasterVersions != null)
			{
				data.Add("check_master_versions", m_checkMasterVersions);
			}
			if (m_formationData != null)
			{
				data.Add("formation_data", m_formationData.ToJson());
			}
			if (m_formationDataInt != null)
			{
				data.Add("formation_data_int", m_formationDataInt.ToJson());
			}
			if (m_experiences != null)
			{
				data.Add("experiences", ToDataList(m_experiences));
			}
			if (m_rentedHelpers != null)
			{
				data.Add("rented_helpers", ToDataList(m_rentedHelpers));
			}
			if (m_helperUserIds != null)
			{
				data.Add("helper_user_ids", m_helperUserIds);
			}
			// Subclass fields are added last, after every shared key.
			AddContent(data);
			return true;
		}

		/// <summary>
		/// メッセージ毎の送信内容を追加する
		/// </summary>
		protected virtual void AddContent(IDictionary data)
		{
		}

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
			// Reads run in a fixed order and the first failure stops the rest, so later fields
			// keep their earlier values.
			if (!readArrayData(data, out mUserFootballers))
			{
				return false;
			}
			if (!ReadObject(data, "user_data", out mUserData) || !ReadList(data, "user_item_stacks", out mUserItemStack))
			{
				return false;
			}
			if (!ReadObject(data, "game_result_data", out mGameResultData))
			{
				return false;
			}
			// ReadContent also runs when success is false, so a subclass reads its fields on a
			// failed transaction too; the result is still false in that case.
			return ReadContent(data) && success;
		}

		/// <summary>
		/// メッセージ毎の応答を読む
		/// </summary>
		protected virtual bool ReadContent(IDictionary data)
		{
			return true;
		}

		/// <summary>
		/// 応答のオブジェクト. キーが無いか null なら null のまま.
		/// </summary>
		internal static bool ReadObject<T>(IDictionary data, string key, out T value)
		{
			value = default(T);
			// A missing key and a JSON null both count as success, with the value left at default;
			// for example, no game_result_data gives true and a null mGameResultData.
			if (!data.Contains(key) || data[key] == null)
			{
				return true;
			}
			// Only a present, non-null value reaches the converter, and the converter's result
			// decides success.
			return JsonHelper.FromJson(data, out value, key);
		}

		/// <summary>
		/// 応答の数値のリスト. キーが無いか null なら null のまま.
		/// </summary>
		internal static bool ReadLongList(IDictionary data, string key, out List<long> values)
		{
			// A value that is not a List<object> is treated like a missing key. Each element goes
			// through Convert.ToInt64, so a JSON null becomes 0 and a non-numeric element throws
			// instead of making the method return false.
			List<object> items = data.Contains(key) ? data[key] as List<object> : null;
			values = items == null ? null : items.ConvertAll(item => System.Convert.ToInt64(item));
			return true;
		}

		/// <summary>
		/// 応答のオブジェクトのリスト. キーが無いか null なら null のまま.
		/// </summary>
		internal static bool ReadList<T>(IDictionary data, string key, out List<T> values)
		{
			values = null;
			// Follows the same missing-or-wrong-type rule as ReadLongList, but each element must
			// be a dictionary that the converter accepts.
			List<object> items = data.Contains(key) ? data[key] as List<object> : null;
			if (items == null)
			{
				return true;
			}
			values = new List<T>();
			foreach (object item in items)
			{
				T value;
				if (!JsonHelper.FromJson(item as IDictionary, out value))
				{
					// One bad element fails the read, and values then holds the items converted
					// before it.
					return false;
				}
				values.Add(value);
			}
			return true;
		}
	}
}
