/*
 * Sends a league id under MessageType.SAVE_ENTRY_LEAGUE and reads back a career league result,
 * league rankings and a next-match user. It then stores the reply's badge data in
 * GameStateManager. SendContent adds only league_id to the basic content, while
 * CallbackNetworkContent parses the reply in order and stops at the first failure.
 */
using A;
using Network;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageSaveEntryLeague : ap
    {
        int m_leagueId;
        public UserCareerLeagueResult mUserCareerLeagueResult;
        public List<LeagueRanking> mLeagueRankings;
        public OtherUser mNextMatchUser;

        /// <summary>
        /// version_list is passed on to the base constructor by name and defaults to null.
        /// </summary>
        public MessageSaveEntryLeague(Callback _callback, int league_id, List<string> version_list = null)
            : base(MessageType.SAVE_ENTRY_LEAGUE, _callback, version_list: version_list)
        {
            m_leagueId = league_id;
        }

        protected override bool SendContent(ref string _url, ref IDictionary _data)
        {
            _url = BuildUrl(ApiPath);
            _data = GetBasicContentData();

            if (_data != null)
            {
                _data.Add ("league_id",m_leagueId);
            }

            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false ;

            if (!JsonHelper.FromJson<UserCareerLeagueResult>(data, out mUserCareerLeagueResult, "user_career_league_result"))
                return false;

            List<object> object_league_rankings = null;
            // A failed lookup aborts the callback, while a null list leaves mLeagueRankings
            // unassigned rather than empty.
            if (!GetTypeDataFromDictionary(data, "league_rankings", out object_league_rankings))
                return false;
            if (object_league_rankings != null)
            {
                mLeagueRankings = new List<LeagueRanking>();
                for (int _list = 0; _list < object_league_rankings.Count; ++_list)
                {
                    IDictionary _item = object_league_rankings[_list] as IDictionary;
                    LeagueRanking league_ranking;
                    // A false here aborts the callback, with the partly filled list already in
                    // mLeagueRankings.
                    if (!JsonHelper.FromJson<LeagueRanking>(_item, out league_ranking))
                        return false;
                    mLeagueRankings.Add(league_ranking);
                }
            }

            if (!JsonHelper.FromJson<OtherUser>(data, out mNextMatchUser, "next_match_user"))
                return false;

            UserBadges __user_badge = null;
            if (!MessageGetBadge.GetDataBadge(data, out __user_badge))
                return false;

            // The static badge is written only after every earlier step has succeeded, so a failed
            // callback leaves the previous GameStateManager.mUserBadge in place.
            GameStateManager.mUserBadge = __user_badge;

            return true;
        }
    }
}
