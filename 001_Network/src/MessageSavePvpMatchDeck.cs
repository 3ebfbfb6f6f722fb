/*
 * Sends a PvP deck match result under MessageType.SAVE_PVP_MATCH_DECK and reads back footballers,
 * a received item and a game result. Its request matches MessageSavePvpMatch field for field,
 * except that a present friendly-match setting also sends Value1 to Value6. The constructor only
 * stores the arguments, and SendContent builds the request from them. CallbackNetworkContent
 * parses the reply in a fixed order and returns false at the first piece that fails.
 */
using A;
using Network;
using System.Collections;
using System.Collections.Generic;

public class MessageSavePvpMatchDeck : ap
{
    /// <summary>
    /// Sent unchanged under "play_log".
    /// </summary>
    string mPlayLog;
    /// <summary>
    /// Sent as "pvp_match_deck_id".
    /// </summary>
    int mPvpMatchDeckId;
    int mRuleId;
    int mUserFormationId;
    List<ScorerFootballer> mStartingFootballers;
    List<ScorerFootballer> mBenchFootballers;
    /// <summary>
    /// The timing and score fields are sent as plain integers with no range checks; zero is sent,
    /// not omitted.
    /// </summary>
    int  mTimeBeforeStatus;
    int  mTimeAfterStatus;
    int  mFirstTimeOfRemain;
    int  mSecondTimeOfRemain;
    int  mExtraTimeBeforeStatus;
    int  mExtraTimeAfterRemain;
    int  mThirdTimeOfRemain;
    int  mFourthTimeOfRemain;
    int  mScore;
    int  mTimeScore;
    /// <summary>
    /// Both rating lists go through AddList on every send, with no null check.
    /// </summary>
    List<Rating> mRating;
    List<Rating> mRivalRating;
    /// <summary>
    /// Sent under the "experience" key, and only when non-null.
    /// </summary>
    List<Experience> mExperiece;
    /// <summary>
    /// Null means no friendly-match, option or value keys are sent.
    /// </summary>
    FriendlyMatchSetting mFriendlyMatchSetting;

    /// <summary>
    /// footballers, getItem and GameResult are written only by CallbackNetworkContent, in that
    /// order.
    /// </summary>
    public List<OwnedFootballerData> footballers;

    public GetItem getItem;

    public GameResultData  GameResult;

    /// <summary>
    /// Keeps references to the caller's lists and setting object without copying or validating
    /// them; their contents are read when SendContent runs.
    /// </summary>
    public MessageSavePvpMatchDeck(Callback _callback
        , string _PlayLog
        , int _PvpMatchDeckId
        , int _RuleId
        , int _UserFormationId
        , List<ScorerFootballer> _StartingFootballers
        , List<ScorerFootballer> _BenchFootballers
        , int  _TimeBeforeStatus
        , int  _TimeAfterStatus
        , int  _FirstTimeOfRemain
        , int  _SecondTimeOfRemain
        , int  _ExtraTimeBeforeStatus
        , int  _ExtraTimeAfterRemain
        , int  _ThirdTimeOfRemain
        , int  _FourthTimeOfRemain
        , int  _Score
        , int  _TimeScore
        , List<Rating> _Rating
        , List<Rating> _RivalRating
        , List<Experience> _Experience
        , FriendlyMatchSetting _FriendlyMatchSetting
        ):base (MessageType.SAVE_PVP_MATCH_DECK, _callback)
    {
        mPlayLog = _PlayLog;
        mPvpMatchDeckId = _PvpMatchDeckId;
        mRuleId = _RuleId;
        mUserFormationId = _UserFormationId;
        mStartingFootballers = _StartingFootballers;
        mBenchFootballers = _BenchFootballers;
        mTimeBeforeStatus = _TimeBeforeStatus;
        mTimeAfterStatus = _TimeAfterStatus;
        mFirstTimeOfRemain = _FirstTimeOfRemain;
        mSecondTimeOfRemain = _SecondTimeOfRemain;
        mExtraTimeBeforeStatus = _ExtraTimeBeforeStatus;
        mExtraTimeAfterRemain = _ExtraTimeAfterRemain;
        mThirdTimeOfRemain = _ThirdTimeOfRemain;
        mFourthTimeOfRemain = _FourthTimeOfRemain ;
        mScore  = _Score;
        mTimeScore = _TimeScore;
        mRating = _Rating;
        mRivalRating = _RivalRating ;
        mExperiece = _Experience;
        mFriendlyMatchSetting = _FriendlyMatchSetting;
    }

    /// <summary>
    /// Builds the URL from ApiPath and the body from GetBasicContentData. IDictionary.Add throws on
    /// a duplicate key, so none of these keys may already be present in the basic content.
    /// </summary>
    protected override bool SendContent(ref string _url, ref IDictionary _data)
    {
        _url = BuildUrl(ApiPath);
        _data = GetBasicContentData();
        if (_data != null)
        {
            _data.Add("play_log", mPlayLog);
            _data.Add("pvp_match_deck_id", mPvpMatchDeckId);
            _data.Add("rule_id", mRuleId);
            _data.Add("user_formation_id", mUserFormationId);
            // A null footballer list omits its key; an empty list is still sent through AddList.
            if (mStartingFootballers != null)
            {
                _data.Add("starting_footballers", AddList(mStartingFootballers));
            }
            if (mBenchFootballers != null)
            {
                _data.Add("bench_footballers", AddList(mBenchFootballers));
            }

            _data.Add("time_before_status", mTimeBeforeStatus);
            _data.Add("time_after_status", mTimeAfterStatus);
            _data.Add("first_time_of_remain", mFirstTimeOfRemain);
            _data.Add("second_time_of_remain", mSecondTimeOfRemain);
            _data.Add("extra_time_before_status", mExtraTimeBeforeStatus);
            _data.Add("extra_time_after_remain", mExtraTimeAfterRemain );
            _data.Add("third_time_of_remain", mThirdTimeOfRemain);
            _data.Add("fourth_time_of_remain", mFourthTimeOfRemain);
            _data.Add("score", mScore);
            _data.Add("time_score", mTimeScore);
            _data.Add("rating", AddList(mRating));
            _data.Add("rival_rating", AddList(mRivalRating));
            if (mExperiece != null)
            {
                _data.Add("experience", AddList(mExperiece));
            }
            // RuleType is sent whenever a setting exists. Each nullable field after it adds its
            // key only when HasValue is true, so an unset field is absent rather than sent as
            // zero.
            if (mFriendlyMatchSetting != null)
            {
                _data.Add("selected_friendly_match_rule_type", mFriendlyMatchSetting.RuleType);
                if (mFriendlyMatchSetting.TimeBeforeStatus.HasValue)
                {
                    _data.Add("selected_friendly_match_time_before_status", mFriendlyMatchSetting.TimeBeforeStatus.Value);
                }
                if (mFriendlyMatchSetting.TimeAfterStatus.HasValue)
                {
                    _data.Add("selected_friendly_match_time_after_status", mFriendlyMatchSetting.TimeAfterStatus.Value);
                }
                if (mFriendlyMatchSetting.FirstTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_first_time_of_remain", mFriendlyMatchSetting.FirstTimeOfRemain.Value);
                }
                if (mFriendlyMatchSetting.SecondTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_second_time_of_remain", mFriendlyMatchSetting.SecondTimeOfRemain.Value);
                }
                if (mFriendlyMatchSetting.ExtraTimeBeforeStatus.HasValue)
                {
                    _data.Add("selected_friendly_match_extra_time_before_status", mFriendlyMatchSetting.ExtraTimeBeforeStatus.Value);
                }
                if (mFriendlyMatchSetting.ExtraTimeAfterRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_extra_time_after_remain", mFriendlyMatchSetting.ExtraTimeAfterRemain.Value);
                }
                if (mFriendlyMatchSetting.ThirdTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_third_time_of_remain", mFriendlyMatchSetting.ThirdTimeOfRemain.Value);
                }
                if (mFriendlyMatchSetting.FourthTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_fourth_time_of_remain", mFriendlyMatchSetting.FourthTimeOfRemain.Value);
                }
                if (mFriendlyMatchSetting.Score.HasValue)
                {
                    _data.Add("selected_friendly_match_score", mFriendlyMatchSetting.Score.Value);
                }
                if (mFriendlyMatchSetting.TimeScore.HasValue)
                {
                    _data.Add("selected_friendly_match_time_score", mFriendlyMatchSetting.TimeScore.Value);
                }
                // Option keys come from StringTable using the same ids as the other two match-save
                // messages.
                if (mFriendlyMatchSetting.Option1.HasValue)
                {
                    _data.Add(StringTable.Get(10325), mFriendlyMatchSetting.Option1.Value);
                }
                if (mFriendlyMatchSetting.Option2.HasValue)
                {
                    _data.Add(StringTable.Get(10376), mFriendlyMatchSetting.Option2.Value);
                }
                if (mFriendlyMatchSetting.Option3.HasValue)
                {
                    _data.Add(StringTable.Get(10427), mFriendlyMatchSetting.Option3.Value);
                }
                if (mFriendlyMatchSetting.Option4.HasValue)
                {
                    _data.Add(StringTable.Get(10478), mFriendlyMatchSetting.Option4.Value);
                }
                if (mFriendlyMatchSetting.Option5.HasValue)
                {
                    _data.Add(StringTable.Get(10529), mFriendlyMatchSetting.Option5.Value);
                }
                if (mFriendlyMatchSetting.Option6.HasValue)
                {
                    _data.Add(StringTable.Get(10580), mFriendlyMatchSetting.Option6.Value);
                }
                if (mFriendlyMatchSetting.Option7.HasValue)
                {
                    _data.Add(StringTable.Get(10631), mFriendlyMatchSetting.Option7.Value);
                }
                if (mFriendlyMatchSetting.Option8.HasValue)
                {
                    _data.Add(StringTable.Get(10682), mFriendlyMatchSetting.Option8.Value);
                }
                // Value1 to Value6 are added with no HasValue check, so all six keys appear in
                // every request that carries a friendly-match setting.
                _data.Add(StringTable.Get(11676), mFriendlyMatchSetting.Value1);
                _data.Add(StringTable.Get(11691), mFriendlyMatchSetting.Value2);
                _data.Add(StringTable.Get(11708), mFriendlyMatchSetting.Value3);
                _data.Add(StringTable.Get(11723), mFriendlyMatchSetting.Value4);
                _data.Add(StringTable.Get(11738), mFriendlyMatchSetting.Value5);
                _data.Add(StringTable.Get(11755), mFriendlyMatchSetting.Value6);
            }
        }
        // Returns true even when GetBasicContentData gave a null body.
        return true;
    }

    /// <summary>
    /// Stops at the first failed step. For example, if "get_item" fails to parse, footballers is
    /// already set but GameResult is not.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        if (!success)
        {
            return false;
        }

        if (!GetOwnedFootballers(data, out footballers))
        {
            return false;
        }

        if(!JsonHelper.FromJson<GetItem>(data, out getItem , "get_item"))
        {
            return false;
        }

        // GameResult is parsed from the nested "game_result" entry of the reply.
        if (!JsonHelper.FromJson<GameResultData>(data, out GameResult, "game_result"))
        {
            return false;
        }


        return true;
    }
}
