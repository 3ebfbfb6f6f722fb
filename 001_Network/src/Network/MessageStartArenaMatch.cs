/*
 * Opens an arena match on the server. The constructor stores the league and schedule target, arena
 * class, deck number, both sides' match statistics and ratings, the tactical match status, master
 * data versions, the lineup with its bench, and the set-piece role holders. SendContent writes all
 * of this into the header data. The reply yields a transaction key and a field effect id, plus
 * regulation check entries when present. A CUP_REGULATION_VIOLATION failure is parsed like a
 * success, so its regulation_check list is still read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageStartArenaMatch : MessageBase
    {
        private int m_leagueType;
        private int m_targetScheduleValue;

        private int m_arena_class_id;
        private int m_deck_num;
        private int m_userScore;
        private int m_opponentScore;
        private List<ScorerFootballer> m_userScorerFootballers;
        private List<ScorerFootballer> m_opponentScorerFootballers;
        private int m_userFormation;
        private int m_opponentFormation;
        private int m_userPossession;
        private int m_opponentPossession;
        private int m_userSkill;
        private int m_opponentSkill;
        private int m_userShoot;
        private int m_opponentShoot;
        private int m_userSetPlay;
        private int m_opponentSetPlay;
        private List<Rating> m_userRatingFootballers;
        private List<Rating> m_opponentRatingFootballers;
        /// <summary>
        /// Serialized to a JSON string in SendContent rather than sent as a nested object.
        /// </summary>
        private AnualTeamTacticalExperience m_matchStatus;
        /// <summary>
        /// Sent as it is, as a nested map from names to version numbers.
        /// </summary>
        private Dictionary<string, int> m_checkMasterVersions;
        private AnualFormationData m_matchRequest;
        /// <summary>
        /// The role holders are long values, unlike the int statistics, and go out unchanged.
        /// </summary>
        private long m_roleCaptainNum;
        private long m_roleKickerFkShortNum;
        private long m_roleKickerFkLongNum;
        private long m_roleKickerCkLeftNum;
        private long m_roleKickerCkRightNum;
        private long m_roleKickerPkNum;
        /// <summary>
        /// Read-only view of the league type given to the constructor.
        /// </summary>
        public int m_LeagueType
        {
            get { return m_leagueType; }
        }
        /// <summary>
        /// Filled from regulation_check. It stays null when the reply has no such list.
        /// </summary>
        public List<RegulationCheck> mRegulationCheck;
        public string m_TransactionKey;
        public int m_FieldEffectId;

        /// <summary>
        /// Unlike the other requests here, this one also takes a failure callback, err, and passes
        /// it to the base constructor along with the success callback.
        /// </summary>
        public MessageStartArenaMatch(
            Callback callback
            , ResponseMessage.FailureCallback err
            , int league_type
            , int target_schedule_value
            , int arena_class_id
            , int deck_num
            , int user_score
            , int opponent_score
            , List<ScorerFootballer> user_scorer_footballers
            , List<ScorerFootballer> opponent_scorer_footballers
            , int user_formation
            , int opponent_formation
            , int user_possession
            , int opponent_possession
            , int user_skill
            , int opponent_skill
            , int user_shoot
            , int opponent_shoot
            , int user_set_play
            , int opponent_set_play
            , List<Rating> user_rating_footballers
            , List<Rating> opponent_rating_footballers
            , AnualTeamTacticalExperience match_status
            , Dictionary<string, int> check_master_versions
            , AnualFormationData match_request
            , long role_captain_num
            , long role_kicker_fk_short_num
            , long role_kicker_fk_long_num
            , long role_kicker_ck_left_num
            , long role_kicker_ck_right_num
            , long role_kicker_pk_num

            )
            : base(MessageType.START_ARENA_MATCH, callback, err)
        {
            mMessageKind = MessageKind.StartArenaMatch;
            m_leagueType = league_type;
            m_targetScheduleValue = target_schedule_value;
            m_arena_class_id = arena_class_id;
            m_deck_num = deck_num;
            m_userScore = user_score;
            m_opponentScore = opponent_score;
            m_userScorerFootballers = user_scorer_footballers;
            m_opponentScorerFootballers = opponent_scorer_footballers;
            m_userFormation = user_formation;
            m_opponentFormation = opponent_formation;
            m_userPossession = user_possession;
            m_opponentPossession = opponent_possession;
            m_userSkill = user_skill;
            m_opponentSkill = opponent_skill;
            m_userShoot = user_shoot;
            m_opponentShoot = opponent_shoot;
            m_userSetPlay = user_set_play;
            m_opponentSetPlay = opponent_set_play;
            m_userRatingFootballers = user_rating_footballers;
            m_opponentRatingFootballers = opponent_rating_footballers;
            m_matchStatus = match_status;
            m_checkMasterVersions = check_master_versions;
            m_matchRequest = match_request;
            m_roleCaptainNum = role_captain_num;
            m_roleKickerFkShortNum = role_kicker_fk_short_num;
            m_roleKickerFkLongNum = role_kicker_fk_long_num;
            m_roleKickerCkLeftNum = role_kicker_ck_left_num;
            m_roleKickerCkRightNum = role_kicker_ck_right_num;
            m_roleKickerPkNum = role_kicker_pk_num;

        }

        /// <summary>
        /// Keys must not already be in the header data, because IDictionary.Add throws on a
        /// duplicate key for Hashtable and Dictionary.
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("league_type", m_leagueType);
                data.Add("target_schedule_value", m_targetScheduleValue);
                data.Add("arena_class_id", m_arena_class_id);
                data.Add("deck_num", m_deck_num);
                data.Add("user_score", m_userScore);
                data.Add("opponent_score", m_opponentScore);
                // Scorer lists are optional: a null list sends no key, while an empty list is
                // still converted by GetFootballerJsonDatas and sent.
                if (m_userScorerFootballers != null)
                {
                    data.Add("user_scorer_footballers", GetFootballerJsonDatas(m_userScorerFootballers));
                }

                if (m_opponentScorerFootballers != null)
                {
                    data.Add("opponent_scorer_footballers", GetFootballerJsonDatas(m_opponentScorerFootballers));
                }

                data.Add("user_formation", m_userFormation);
                data.Add("opponent_formation", m_opponentFormation);
                data.Add("user_possession", m_userPossession);
                data.Add("opponent_possession", m_opponentPossession);
                data.Add("user_skill", m_userSkill);
                data.Add("opponent_skill", m_opponentSkill);
                data.Add("user_shoot", m_userShoot);
                data.Add("opponent_shoot", m_opponentShoot);
                data.Add("user_set_play", m_userSetPlay);
                data.Add("opponent_set_play", m_opponentSetPlay);
                // The rating lists are converted and sent with no null check, unlike the scorer
                // lists above.
                data.Add("user_rating_footballers", GetFootballerJsonDatas(m_userRatingFootballers));
                data.Add("opponent_rating_footballers", GetFootballerJsonDatas(m_opponentRatingFootballers));
                // JsonHelper.ToJson turns the match status into a JSON-ready object, and MiniJSON
                // then turns that into text, so the server receives it as one string value.
                data.Add("match_status", MiniJSON.Json.Serialize(JsonHelper.ToJson(m_matchStatus)));
                data.Add("check_master_versions", m_checkMasterVersions);
                // Each lineup slot is nullable, and only the slots holding a value are sent, each
                // under its own key. For example, if only m1, m0 and sub1 are set, the request
                // gets user_footballer_id1, user_footballer_id_keeper and
                // user_footballer_id_bench1, and nothing for the other slots.
                if (m_matchRequest.m1 != null)
                {
                    data.Add("user_footballer_id1", m_matchRequest.m1.Value);
                }
                if (m_matchRequest.m2 != null)
                {
                    data.Add("user_footballer_id2", m_matchRequest.m2.Value);
                }
                if (m_matchRequest.m3 != null)
                {
                    data.Add("user_footballer_id3", m_matchRequest.m3.Value);
                }
                if (m_matchRequest.m4 != null)
                {
                    data.Add("user_footballer_id4", m_matchRequest.m4.Value);
                }
                if (m_matchRequest.m5 != null)
                {
                    data.Add("user_footballer_id5", m_matchRequest.m5.Value);
                }
                if (m_matchRequest.m6 != null)
                {
                    data.Add("user_footballer_id6", m_matchRequest.m6.Value);
                }
                if (m_matchRequest.m7 != null)
                {
                    data.Add("user_footballer_id7", m_matchRequest.m7.Value);
                }
                if (m_matchRequest.m8 != null)
                {
                    data.Add("user_footballer_id8", m_matchRequest.m8.Value);
                }
                if (m_matchRequest.m9 != null)
                {
                    data.Add("user_footballer_id9", m_matchRequest.m9.Value);
                }
                if (m_matchRequest.m10 != null)
                {
                    data.Add("user_footballer_id10", m_matchRequest.m10.Value);
                }
                // m0 is sent under the keeper key and is added after the ten numbered slots.
                if (m_matchRequest.m0 != null)
                {
                    data.Add("user_footballer_id_keeper", m_matchRequest.m0.Value);
                }
                // Bench slots sub1 to sub7 follow the same rule, each under its own numbered bench
                // key.
                if (m_matchRequest.sub1 != null)
                {
                    data.Add("user_footballer_id_bench1", m_matchRequest.sub1.Value);
                }
                if (m_matchRequest.sub2 != null)
                {
                    data.Add("user_footballer_id_bench2", m_matchRequest.sub2.Value);
                }
                if (m_matchRequest.sub3 != null)
                {
                    data.Add("user_footballer_id_bench3", m_matchRequest.sub3.Value);
                }
                if (m_matchRequest.sub4 != null)
                {
                    data.Add("user_footballer_id_bench4", m_matchRequest.sub4.Value);
                }
                if (m_matchRequest.sub5 != null)
                {
                    data.Add("user_footballer_id_bench5", m_matchRequest.sub5.Value);
                }
                if (m_matchRequest.sub6 != null)
                {
                    data.Add("user_footballer_id_bench6", m_matchRequest.sub6.Value);
                }
                if (m_matchRequest.sub7 != null)
                {
                    data.Add("user_footballer_id_bench7", m_matchRequest.sub7.Value);
                }
                // All six role numbers are sent unconditionally, so callers must pass a value for
                // every role.
                data.Add("role_captain_num", m_roleCaptainNum);
                data.Add("role_kicker_fk_short_num", m_roleKickerFkShortNum);
                data.Add("role_kicker_fk_long_num", m_roleKickerFkLongNum);
                data.Add("role_kicker_ck_left_num", m_roleKickerCkLeftNum);
                data.Add("role_kicker_ck_right_num", m_roleKickerCkRightNum);
                data.Add("role_kicker_pk_num", m_roleKickerPkNum);
            }
            return true;
        }


        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Any other failure stops here. A regulation violation falls through, but it must
            // still carry transaction_key and field_effect_id or the call returns false.
            if (!success && (StatusCode)statusCode != StatusCode.CUP_REGULATION_VIOLATION)
            {
                return false;
            }

            if (!GetJsonValue(data, "transaction_key", out m_TransactionKey))
            {
                return false;
            }

            if (!GetJsonValue(data, "field_effect_id", out m_FieldEffectId))
            {
                return false;
            }
            //規定違反チェック
            List<object> jsonList = null;
            // Unlike the two values above, a null regulation_check list is allowed and leaves
            // mRegulationCheck as it was.
            if (!GetJsonList(data, "regulation_check", out jsonList))
            {
                return false;
            }

            if (jsonList != null)
            {
                mRegulationCheck = new List<RegulationCheck>();
                for (int i = 0; i < jsonList.Count; i++)
                {
                    IDictionary json = jsonList[i] as IDictionary;
                    RegulationCheck regulationCheck;
                    // An entry that fails to parse fails the call; entries read before it remain
                    // in mRegulationCheck.
                    if (!JsonHelper.FromJson<RegulationCheck>(json, out regulationCheck))
                    {
                        return false;
                    }
                    mRegulationCheck.Add(regulationCheck);
                }
            }
            return true;
        }
    }

}
