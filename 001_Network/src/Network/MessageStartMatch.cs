/*
 * Starts a regular match. The constructor stores a target key and value, an optional sub-target,
 * both sides' match statistics, the scorer and rating lists, the match status, master data
 * versions and an optional MatchRequest lineup. SendContent writes these into the header data,
 * taking every field name from EncodedStrings.Get with a numeric index rather than from a literal.
 * The reply is only checked for success, and nothing from it is stored.
 */
using System.Collections;
using System.Collections.Generic;
using ModelGame;

namespace Network
{
    public class MessageStartMatch : MessageBase
    {
        private string m_targetKey;
        private int m_targetValue;
        /// <summary>
        /// Nullable: the sub-target key is sent only when a value is given.
        /// </summary>
        private int? m_subTargetValue;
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
        /// Sent through its own GetJsonString rather than through JsonHelper.
        /// </summary>
        private MatchStatus m_matchStatus;
        private Dictionary<string, int> m_checkMasterVersions;
        /// <summary>
        /// Optional: a null request sends no lineup keys at all.
        /// </summary>
        private MatchRequest m_matchRequest;

        /// <summary>
        /// Takes no failure callback and uses the base constructor with only the message type and
        /// callback.
        /// </summary>
        public MessageStartMatch(
            Callback callback
            , string target_key
            , int target_value
            , int? sub_target_value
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
            , MatchStatus match_status
            , Dictionary<string, int> check_master_versions
            , MatchRequest match_request
            )
            : base(MessageType.START_MATCH, callback)
        {
            m_targetKey = target_key;
            m_targetValue = target_value;
            m_subTargetValue = sub_target_value;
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
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                // Each index must stay paired with its value. Swapping two indexes would send each
                // value under the other's name, and nothing here would notice.
                data.Add(EncodedStrings.Get(8567), m_targetKey);
                data.Add(EncodedStrings.Get(8265), m_targetValue);
                // When m_subTargetValue is null its key is left out. A value such as 2 is sent as
                // the plain int 2 through .Value.
                if (m_subTargetValue != null)
                {
                    data.Add(EncodedStrings.Get(12498), m_subTargetValue.Value);
                }
                data.Add(EncodedStrings.Get(9275), m_userScore);
                data.Add(EncodedStrings.Get(9296), m_opponentScore);
                // A null scorer list leaves out its key, while an empty one is still converted and
                // sent.
                if (m_userScorerFootballers != null)
                {
                    data.Add(EncodedStrings.Get(9325), GetFootballerJsonDatas(m_userScorerFootballers));
                }

                if (m_opponentScorerFootballers != null)
                {
                    data.Add(EncodedStrings.Get(9372), GetFootballerJsonDatas(m_opponentScorerFootballers));
                }

                data.Add(EncodedStrings.Get(9427), m_userFormation);
                data.Add(EncodedStrings.Get(9456), m_opponentFormation);
                data.Add(EncodedStrings.Get(9493), m_userPossession);
                data.Add(EncodedStrings.Get(9524), m_opponentPossession);
                data.Add(EncodedStrings.Get(9563), m_userSkill);
                data.Add(EncodedStrings.Get(9584), m_opponentSkill);
                data.Add(EncodedStrings.Get(9613), m_userShoot);
                data.Add(EncodedStrings.Get(9634), m_opponentShoot);
                data.Add(EncodedStrings.Get(9663), m_userSetPlay);
                data.Add(EncodedStrings.Get(9690), m_opponentSetPlay);
                // Both rating lists are converted with no null check, so callers pass a list for
                // each side.
                data.Add(EncodedStrings.Get(9725), GetFootballerJsonDatas(m_userRatingFootballers));
                data.Add(EncodedStrings.Get(9772), GetFootballerJsonDatas(m_opponentRatingFootballers));
                // The match status goes out as the string from GetJsonString, so m_matchStatus
                // must be non-null here.
                data.Add(EncodedStrings.Get(9865), m_matchStatus.GetJsonString());
                data.Add(EncodedStrings.Get(9890), m_checkMasterVersions);
                // The whole lineup block is skipped when no MatchRequest was given. Inside it,
                // each nullable slot is sent only when set, so a request with only
                // userFootballerId1 and userFootballerIdKeeper set adds exactly two keys.
                if (m_matchRequest != null)
                {
                    if (m_matchRequest.userFootballerId1 != null)
                    {
                        data.Add(EncodedStrings.Get(9933), m_matchRequest.userFootballerId1.Value);
                    }
                    if (m_matchRequest.userFootballerId2 != null)
                    {
                        data.Add(EncodedStrings.Get(9972), m_matchRequest.userFootballerId2.Value);
                    }
                    if (m_matchRequest.userFootballerId3 != null)
                    {
                        data.Add(EncodedStrings.Get(10011), m_matchRequest.userFootballerId3.Value);
                    }
                    if (m_matchRequest.userFootballerId4 != null)
                    {
                        data.Add(EncodedStrings.Get(10050), m_matchRequest.userFootballerId4.Value);
                    }
                    if (m_matchRequest.userFootballerId5 != null)
                    {
                        data.Add(EncodedStrings.Get(10089), m_matchRequest.userFootballerId5.Value);
                    }
                    if (m_matchRequest.userFootballerId6 != null)
                    {
                        data.Add(EncodedStrings.Get(10128), m_matchRequest.userFootballerId6.Value);
                    }
                    if (m_matchRequest.userFootballerId7 != null)
                    {
                        data.Add(EncodedStrings.Get(10167), m_matchRequest.userFootballerId7.Value);
                    }
                    if (m_matchRequest.userFootballerId8 != null)
                    {
                        data.Add(EncodedStrings.Get(10206), m_matchRequest.userFootballerId8.Value);
                    }
                    if (m_matchRequest.userFootballerId9 != null)
                    {
                        data.Add(EncodedStrings.Get(10245), m_matchRequest.userFootballerId9.Value);
                    }
                    if (m_matchRequest.userFootballerId10 != null)
                    {
                        data.Add(EncodedStrings.Get(10284), m_matchRequest.userFootballerId10.Value);
                    }
                    if (m_matchRequest.userFootballerIdKeeper != null)
                    {
                        data.Add(EncodedStrings.Get(10325), m_matchRequest.userFootballerIdKeeper.Value);
                    }
                    // Bench slots follow the same rule: unset ones send nothing, so only the
                    // filled bench positions reach the server.
                    if (m_matchRequest.userFootballerIdBench1 != null)
                    {
                        data.Add(EncodedStrings.Get(10376), m_matchRequest.userFootballerIdBench1.Value);
                    }
                    if (m_matchRequest.userFootballerIdBench2 != null)
                    {
                        data.Add(EncodedStrings.Get(10427), m_matchRequest.userFootballerIdBench2.Value);
                    }
                    if (m_matchRequest.userFootballerIdBench3 != null)
                    {
                        data.Add(EncodedStrings.Get(10478), m_matchRequest.userFootballerIdBench3.Value);
                    }
                    if (m_matchRequest.userFootballerIdBench4 != null)
                    {
                        data.Add(EncodedStrings.Get(10529), m_matchRequest.userFootballerIdBench4.Value);
                    }
                    if (m_matchRequest.userFootballerIdBench5 != null)
                    {
                        data.Add(EncodedStrings.Get(10580), m_matchRequest.userFootballerIdBench5.Value);
                    }
                    if (m_matchRequest.userFootballerIdBench6 != null)
                    {
                        data.Add(EncodedStrings.Get(10631), m_matchRequest.userFootballerIdBench6.Value);
                    }
                    if (m_matchRequest.userFootballerIdBench7 != null)
                    {
                        data.Add(EncodedStrings.Get(10682), m_matchRequest.userFootballerIdBench7.Value);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Only the success flag matters. The reply's data is not read, so a true result leaves no
        /// state on this object.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            return true;
        }
    }

}
