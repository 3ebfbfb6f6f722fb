/*
 * Reports a finished arena match to the server and unpacks the result it returns. The constructor
 * only stores the match figures. SendContent copies them into the post data, turns the scorer
 * lists, rating lists and match status into JSON, adds each filled lineup slot from the formation
 * request, and clears the shared ArenaDataManager flag mIsFinishedCurrentRankingMatch.
 * CallbackNetworkContent then reads points, streak, awards, footballers, teams, user data and
 * regulation checks into the public response fields. It sets that flag again when the server
 * reports the ranking match as expired.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// アリーナマッチング結果送信API
	public class MessageSaveArenaMatch : MessageBase
	{
		private string							m_transactionKey = null;
		private int 							m_leagueType = 0;
		private int 							m_targetScheduleValue = 0;
		private int 							m_arenaClassId = 0;
		private int 							m_userScore = 0;
		private int 							m_opponentScore = 0;
		private List<ScorerFootballer>			m_userScorerFootballers = null;
		private List<ScorerFootballer>			m_opponentScorerFootballers = null;
		private int 							m_userFormation = 0;
		private int 							m_opponentFormation = 0;
		private int 							m_userPossession = 0;
		private int 							m_opponentPossession = 0;
		private int 							m_userSkill = 0;
		private int 							m_opponentSkill = 0;
		private int 							m_userShoot = 0;
		private int 							m_opponentShoot = 0;
		private int 							m_userSetPlay = 0;
		private int 							m_opponentSetPlay = 0;
		private List<Rating>					m_userRatingFootballers = null;
		private List<Rating>					m_opponentRatingFootballers = null;
		/// <summary>
		/// Sent as one JSON string rather than a nested dictionary, because SendContent serializes
		/// it with MiniJSON after JsonHelper.ToJson.
		/// </summary>
		private AnualTeamTacticalExperience					m_matchStatus;
		/// <summary>
		/// Put into the post data as the dictionary object itself; nothing here converts it.
		/// </summary>
		private Dictionary<string, int>			m_checkMasterVersions = null;
		/// <summary>
		/// Lineup whose nullable slots m1 to m10, m0 and sub1 to sub7 become the user_footballer_id
		/// keys; SendContent reads it without a null check, so it must be set whenever the post
		/// data exists.
		/// </summary>
		private AnualFormationData					m_matchRequest = null;

		// レスポンス
		public int								mLeagueType = 0;
		public int 								mGetPoint = 0;
		public int 								mLeaguePoint = 0;
		public int 								mStreakCount = 0;
		public List<AwardItem>					mResultAwards = null;
		public List<OwnedFootballerData>		mUserFootballers = null;
		public List<RegulationCheck>			mRegulationCheck = null;
		public List<TeamData>					mUserTeams = null;
		public UserData							mUserData = null;		// 試合後のユーザ情報（"user_data"、無ければ null）
		
		public MessageSaveArenaMatch			(
													Callback callback,
													int league_type,
													int target_schedule_value,										
													int arena_class_id,
													string transaction_key,
													int user_score,
													int opponent_score,
													List<ScorerFootballer> user_scorer_footballers,
													List<ScorerFootballer> opponent_scorer_footballers,
													int user_formation,
													int opponent_formation,
													int user_possession,
													int opponent_possession,
													int user_skill,
													int opponent_skill,
													int user_shoot,
													int opponent_shoot,
													int user_set_play,
													int opponent_set_play,
													List<Rating> user_rating_footballers,
													List<Rating> opponent_rating_footballers,
													AnualTeamTacticalExperience match_status,
													Dictionary<string, int> check_master_versions,
													AnualFormationData matchRequest

									) : base(API.SAVE_ARENA_MATCH, callback)
		{
			// Sets the shared base field mMessageKind, which no other message in this document
			// sets; lists and the dictionary are stored by reference.
			mMessageKind = MessageKind.SaveArenaMatch;
			m_transactionKey				= transaction_key;
			m_leagueType					= league_type;
			m_targetScheduleValue			= target_schedule_value;
			m_arenaClassId					= arena_class_id;
			m_userScore						= user_score;
			m_opponentScore					= opponent_score;
			m_userScorerFootballers			= user_scorer_footballers;
			m_opponentScorerFootballers		= opponent_scorer_footballers;
			m_userFormation					= user_formation;
			m_opponentFormation				= opponent_formation;
			m_userPossession				= user_possession;
			m_opponentPossession			= opponent_possession;
			m_userSkill						= user_skill;
			m_opponentSkill					= opponent_skill;
			m_userShoot						= user_shoot;
			m_opponentShoot					= opponent_shoot;
			m_userSetPlay					= user_set_play;
			m_opponentSetPlay				= opponent_set_play;
			m_userRatingFootballers			= user_rating_footballers;
			m_opponentRatingFootballers		= opponent_rating_footballers;
			m_matchStatus					= match_status;
			m_checkMasterVersions			= check_master_versions;
			m_matchRequest					= matchRequest;
		}
			
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrl(m_domain);
			data = GetPostData();
			if(data != null)
			{
				data.Add("transaction_key"					, m_transactionKey);
				data.Add("league_type"						, m_leagueType);
				data.Add("target_schedule_value"			, m_targetScheduleValue);
				data.Add("arena_class_id"					, m_arenaClassId);
				data.Add("user_score"						, m_userScore);
				data.Add("opponent_score"					, m_opponentScore);
				// Scorer lists are optional: a null list leaves the key out, while an empty list
				// is still converted and sent.
				if(m_userScorerFootballers != null)
				{
					data.Add("user_scorer_footballers"		, this.CreateSendJsonData(m_userScorerFootballers));
				}
				if(m_opponentScorerFootballers != null)
				{
					data.Add("opponent_scorer_footballers"	, this.CreateSendJsonData(m_opponentScorerFootballers));
				}

				data.Add("user_formation"					, m_userFormation);
				data.Add("opponent_formation"				, m_opponentFormation);
				data.Add("user_possession"					, m_userPossession);
				data.Add("opponent_possession"				, m_opponentPossession);
				data.Add("user_skill"						, m_userSkill);
				data.Add("opponent_skill"					, m_opponentSkill);
				data.Add("user_shoot"						, m_userShoot);
				data.Add("opponent_shoot"					, m_opponentShoot);
				data.Add("user_set_play"					, m_userSetPlay);
				data.Add("opponent_set_play"				, m_opponentSetPlay);

				// Unlike the scorer lists, the rating lists are always added, even when null, and
				// CreateSendJsonData receives them exactly as passed.
				data.Add("user_rating_footballers"			, CreateSendJsonData(m_userRatingFootballers));
				data.Add("opponent_rating_footballers"		, CreateSendJsonData(m_opponentRatingFootballers));

				// ToJson builds a JSON-ready structure and Serialize flattens it into text, so
				// match_status reaches the server as a single string field.
				data.Add("match_status"						, MiniJSON.Json.Serialize(JsonHelper.ToJson(m_matchStatus)));
				data.Add("check_master_versions"			, m_checkMasterVersions);

				// Each filled slot adds one key and a null slot is omitted: a lineup with only m1
				// to m10 and m0 set sends eleven footballer ids and no bench keys. m0 maps to the
				// keeper key and sub1 to sub7 map to the bench keys.
				if (m_matchRequest.m1     != null) { data.Add("user_footballer_id1"         , m_matchRequest.m1.Value); }
				if (m_matchRequest.m2     != null) { data.Add("user_footballer_id2"         , m_matchRequest.m2.Value); }
				if (m_matchRequest.m3     != null) { data.Add("user_footballer_id3"         , m_matchRequest.m3.Value); }
				if (m_matchRequest.m4     != null) { data.Add("user_footballer_id4"         , m_matchRequest.m4.Value); }
				if (m_matchRequest.m5     != null) { data.Add("user_footballer_id5"         , m_matchRequest.m5.Value); }
				if (m_matchRequest.m6     != null) { data.Add("user_footballer_id6"         , m_matchRequest.m6.Value); }
				if (m_matchRequest.m7     != null) { data.Add("user_footballer_id7"         , m_matchRequest.m7.Value); }
				if (m_matchRequest.m8     != null) { data.Add("user_footballer_id8"         , m_matchRequest.m8.Value); }
				if (m_matchRequest.m9     != null) { data.Add("user_footballer_id9"         , m_matchRequest.m9.Value); }
				if (m_matchRequest.m10    != null) { data.Add("user_footballer_id10"        , m_matchRequest.m10.Value); }
				if (m_matchRequest.m0!= null) { data.Add("user_footballer_id_keeper"   , m_matchRequest.m0.Value); }
				if (m_matchRequest.sub1!= null) { data.Add("user_footballer_id_bench1"   , m_matchRequest.sub1.Value); }
				if (m_matchRequest.sub2!= null) { data.Add("user_footballer_id_bench2"   , m_matchRequest.sub2.Value); }
				if (m_matchRequest.sub3!= null) { data.Add("user_footballer_id_bench3"   , m_matchRequest.sub3.Value); }
				if (m_matchRequest.sub4!= null) { data.Add("user_footballer_id_bench4"   , m_matchRequest.sub4.Value); }
				if (m_matchRequest.sub5!= null) { data.Add("user_footballer_id_bench5"   , m_matchRequest.sub5.Value); }
				if (m_matchRequest.sub6!= null) { data.Add("user_footballer_id_bench6"   , m_matchRequest.sub6.Value); }
				if (m_matchRequest.sub7!= null) { data.Add("user_footballer_id_bench7"   , m_matchRequest.sub7.Value); }
			}

			// Cleared on every send, even when the post data is null, so the flag reflects only
			// the latest save; the callback sets it to true on ARENA_RANKING_MATCH_EXPIRED.
			Arena.ArenaDataManager.Instance.mIsFinishedCurrentRankingMatch = false;

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Besides success, a cup regulation violation and an expired ranking match are parsed
			// like a normal reply; any other failure returns false before any field is read.
			if(!(success || statusCode == StatusCode.CUP_REGULATION_VIOLATION || statusCode == StatusCode.ARENA_RANKING_MATCH_EXPIRED)) return false;

			// Only the expired status raises the flag; a regulation violation leaves it false, as
			// SendContent set it.
			if(statusCode == StatusCode.ARENA_RANKING_MATCH_EXPIRED)
			{
				Arena.ArenaDataManager.Instance.mIsFinishedCurrentRankingMatch = true;
			}

			// Read through the GetContent overload that takes no key, so that overload decides
			// which key it reads.
			if(!GetContent(data, out mUserFootballers))
			{
				return false;
			}
			if(!MatchResultMessage.ReadObject(data, "user_data", out mUserData))
			{
				return false;
			}

			List<object> json_result_awards = null;
			// These counts and the awards array are required: each failed read stops the parse,
			// leaving the fields already read set and the rest at their earlier values.
			if(!GetContent(data, "league_type"		, out mLeagueType)) 		return false;
			if(!GetContent(data, "get_point"		, out mGetPoint)) 			return false;
			if(!GetContent(data, "league_point"		, out mLeaguePoint)) 		return false;
			if(!GetContent(data, "streak_count"		, out mStreakCount)) 		return false;
			if(!GetContent(data, "result_awards"	, out json_result_awards))	return false;
			// An element that FromJson rejects stops parsing with mResultAwards partly filled.
			if(json_result_awards != null)
			{
				mResultAwards = new List<AwardItem>();
				for(int i = 0;i < json_result_awards.Count;i ++)
				{
					AwardItem mResultAward;
					IDictionary json = json_result_awards[i] as IDictionary;

					if(!JsonHelper.FromJson<AwardItem>(json, out mResultAward))
					{
						return false;
					}
					mResultAwards.Add(mResultAward);
				}
			}

			if(!GetContent(data, out mUserFootballers))
			{
				return false;
			}
			List<object> json_user_teams = null;
			if(!GetContent(data, "user_teams", out json_user_teams))
			{
				return false;
			}
			if(json_user_teams != null)
			{
				mUserTeams = new List<TeamData>();
				for(int i = 0;i < json_user_teams.Count;i ++)
				{
					TeamData mUserTeam;
					IDictionary json = json_user_teams[i] as IDictionary;

					if(!JsonHelper.FromJson<TeamData>(json, out mUserTeam))
					{
						return false;
					}
					mUserTeams.Add(mUserTeam);
				}
			}

			// Regulation checks are read last and stored as they are; nothing here acts on them or
			// on the violation status, so that handling belongs to the code that reads
			// mRegulationCheck.
			List<object> json_regulation_check = null;
			if(!GetContent(data, "regulation_check", out json_regulation_check))
			{
				return false;
			}
			if(json_regulation_check != null)
			{
				mRegulationCheck = new List<RegulationCheck>();
				for(int i = 0;i < json_regulation_check.Count;i ++)
				{
					RegulationCheck mCheck;
					IDictionary json = json_regulation_check[i] as IDictionary;

					if(!JsonHelper.FromJson<RegulationCheck>(json, out mCheck))
					{
						return false;
					}
					mRegulationCheck.Add(mCheck);
				}
			}

			return true;
		}
	}
}
