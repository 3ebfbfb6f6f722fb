/*
 * Sends a finished match's results to the server under MessageType.GAKUEN and reads back the
 * player's updated item stacks, owned footballers and game result. The constructor only stores its
 * arguments. SendContent later copies them into the request dictionary obtained from
 * GetBasicContentData, and CallbackNetworkContent fills the three public fields from the reply.
 * Inside this class the public fields are assigned only in CallbackNetworkContent, so they should
 * be read after a successful callback. Several reference inputs are left out of the request when
 * null, and the whole friendly-match block is sent only when a setting object is given.
 */
using System.Collections;
using System.Collections.Generic;
using A;
using Network;

public class MessageGakuen : ap
{
    /// <summary>
    /// Sent unchanged under "play_log"; nothing in this class inspects its contents.
    /// </summary>
    string play_log;
    int select_regulation_id;
    int rule_id;
    int user_formation_id;
    List<ScorerFootballer> starting_footballers;
    List<ScorerFootballer> bench_footballers;
    /// <summary>
    /// The time and remain fields go straight to keys of the same names with no range checks, and a
    /// zero is sent as zero rather than being omitted.
    /// </summary>
    int time_before_status;
    int time_after_status;
    int first_time_of_remain;
    int second_time_of_remain;
    int extra_time_before_status;
    int extra_time_after_remain;
    int third_time_of_remain;
    int fourth_time_of_remain;
    int score;
    int time_score;
    /// <summary>
    /// Both rating lists go through AddList on every send, with no null check, unlike
    /// starting_footballers, bench_footballers and experience.
    /// </summary>
    List<Rating> rating;
    List<Rating> rival_rating;
    List<Experience> experience;
    /// <summary>
    /// Sent as whatever changed.AsInt() returns, under the "changed" key.
    /// </summary>
    Changed changed;
    /// <summary>
    /// Added as the dictionary object itself under a key fetched from StringTable, not passed
    /// through AddList like the lists.
    /// </summary>
    Dictionary<string, int> additional_values;
    /// <summary>
    /// Null means no selected_friendly_match keys, option keys or value keys are sent at all.
    /// </summary>
    FriendlyMatchSetting friendly_match_setting;

    /// <summary>
    /// Set by CallbackNetworkContent; user_item_stacks stays unassigned when
    /// GetTypeDataFromDictionary yields a null list.
    /// </summary>
    public List<UserItemStack> user_item_stacks;
    public List<OwnedFootballerData> owned_footballers;
    public GameResultData game_result;

    /// <summary>
    /// Stores every argument as given, with no validation. The lists and the setting are the
    /// caller's own objects, so any changes the caller makes to them before SendContent runs appear
    /// in the request.
    /// </summary>
    public MessageGakuen(Callback _callback
        ,string _play_log
        ,int _select_regulation_id
        ,int _rule_id
        ,int _user_formation_id
        ,List<ScorerFootballer> _starting_footballers
        ,List<ScorerFootballer> _bench_footballers
        ,int _time_before_status
        ,int _time_after_status
        ,int _first_time_of_remain
        ,int _second_time_of_remain
        ,int _extra_time_before_status
        ,int _extra_time_after_remain
        ,int _third_time_of_remain
        ,int _fourth_time_of_remain
        ,int _score
        ,int _time_score
        ,List<Rating> _rating
        ,List<Rating> _rival_rating
        ,List<Experience> _experience
        ,Changed _changed
        ,Dictionary<string, int> _additional_values
        ,FriendlyMatchSetting _friendly_match_setting
    )
        :base(MessageType.GAKUEN, _callback)
    {
        play_log = _play_log;
        select_regulation_id = _select_regulation_id;
        rule_id = _rule_id;
        user_formation_id = _user_formation_id;
        starting_footballers = _starting_footballers;
        bench_footballers = _bench_footballers;
        time_before_status = _time_before_status;
        time_after_status = _time_after_status;
        first_time_of_remain = _first_time_of_remain;
        second_time_of_remain = _second_time_of_remain;
        extra_time_before_status = _extra_time_before_status;
        extra_time_after_remain = _extra_time_after_remain;
        third_time_of_remain = _third_time_of_remain;
        fourth_time_of_remain = _fourth_time_of_remain;
        score = _score;
        time_score = _time_score;
        rating = _rating;
        rival_rating = _rival_rating;
        experience = _experience;
        changed = _changed;
        additional_values = _additional_values;
        friendly_match_setting = _friendly_match_setting;
    }

    /// <summary>
    /// Builds the URL from ApiPath and the body from GetBasicContentData, then appends the match
    /// fields. IDictionary.Add throws on a duplicate key, so any key added here must not already be
    /// present in the basic content.
    /// </summary>
    protected override bool SendContent(ref string _url, ref IDictionary _data)
    {
        _url = BuildUrl(ApiPath);
        _data = GetBasicContentData();
        if (_data != null)
        {
            _data.Add("play_log", play_log);
            _data.Add("select_regulation_id", select_regulation_id);
            _data.Add("rule_id", rule_id);
            _data.Add("user_formation_id", user_formation_id);
            // A null footballer list omits the key entirely, while an empty list is still sent
            // through AddList.
            if (starting_footballers != null)
            {
                _data.Add("starting_footballers", AddList(starting_footballers));
            }
            if (bench_footballers != null)
            {
                _data.Add("bench_footballers", AddList(bench_footballers));
            }

            _data.Add("time_before_status", time_before_status);
            _data.Add("time_after_status", time_after_status);
            _data.Add("first_time_of_remain", first_time_of_remain);
            _data.Add("second_time_of_remain", second_time_of_remain);
            _data.Add("extra_time_before_status", extra_time_before_status);
            _data.Add("extra_time_after_remain", extra_time_after_remain);
            _data.Add("third_time_of_remain", third_time_of_remain);
            _data.Add("fourth_time_of_remain", fourth_time_of_remain);
            _data.Add("score", score);
            _data.Add("time_score", time_score);
            _data.Add("rating", AddList(rating));
            _data.Add("rival_rating", AddList(rival_rating));
            if (experience != null)
            {
                _data.Add("experience", AddList(experience));
            }
            _data.Add("changed", changed.AsInt());
            // The key text comes from StringTable at run time, so it cannot be found by searching
            // for a string literal.
            _data.Add(StringTable.Get(9890), additional_values);

            // RuleType is sent whenever a setting exists. Each nullable field below adds its key
            // only when it has a value, so an unset field means the key is absent rather than
            // zero.
            if (friendly_match_setting != null)
            {
                _data.Add("selected_friendly_match_rule_type", friendly_match_setting.RuleType);
                if (friendly_match_setting.TimeBeforeStatus.HasValue)
                {
                    _data.Add("selected_friendly_match_time_before_status", friendly_match_setting.TimeBeforeStatus.Value);
                }
                if (friendly_match_setting.TimeAfterStatus.HasValue)
                {
                    _data.Add("selected_friendly_match_time_after_status", friendly_match_setting.TimeAfterStatus.Value);
                }
                if (friendly_match_setting.FirstTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_first_time_of_remain", friendly_match_setting.FirstTimeOfRemain.Value);
                }
                if (friendly_match_setting.SecondTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_second_time_of_remain", friendly_match_setting.SecondTimeOfRemain.Value);
                }
                if (friendly_match_setting.ExtraTimeBeforeStatus.HasValue)
                {
                    _data.Add("selected_friendly_match_extra_time_before_status", friendly_match_setting.ExtraTimeBeforeStatus.Value);
                }
                if (friendly_match_setting.ExtraTimeAfterRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_extra_time_after_remain", friendly_match_setting.ExtraTimeAfterRemain.Value);
                }
                if (friendly_match_setting.ThirdTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_third_time_of_remain", friendly_match_setting.ThirdTimeOfRemain.Value);
                }
                if (friendly_match_setting.FourthTimeOfRemain.HasValue)
                {
                    _data.Add("selected_friendly_match_fourth_time_of_remain", friendly_match_setting.FourthTimeOfRemain.Value);
                }
                if (friendly_match_setting.Score.HasValue)
                {
                    _data.Add("selected_friendly_match_score", friendly_match_setting.Score.Value);
                }
                if (friendly_match_setting.TimeScore.HasValue)
                {
                    _data.Add("selected_friendly_match_time_score", friendly_match_setting.TimeScore.Value);
                }
                // Option keys are fetched from StringTable; the same ids are used by
                // MessageSavePvpMatch and MessageSavePvpMatchDeck.
                if (friendly_match_setting.Option1.HasValue)
                {
                    _data.Add(StringTable.Get(10325), friendly_match_setting.Option1.Value);
                }
                if (friendly_match_setting.Option2.HasValue)
                {
                    _data.Add(StringTable.Get(10376), friendly_match_setting.Option2.Value);
                }
                if (friendly_match_setting.Option3.HasValue)
                {
                    _data.Add(StringTable.Get(10427), friendly_match_setting.Option3.Value);
                }
                if (friendly_match_setting.Option4.HasValue)
                {
                    _data.Add(StringTable.Get(10478), friendly_match_setting.Option4.Value);
                }
                if (friendly_match_setting.Option5.HasValue)
                {
                    _data.Add(StringTable.Get(10529), friendly_match_setting.Option5.Value);
                }
                if (friendly_match_setting.Option6.HasValue)
                {
                    _data.Add(StringTable.Get(10580), friendly_match_setting.Option6.Value);
                }
                if (friendly_match_setting.Option7.HasValue)
                {
                    _data.Add(StringTable.Get(10631), friendly_match_setting.Option7.Value);
                }
                if (friendly_match_setting.Option8.HasValue)
                {
                    _data.Add(StringTable.Get(10682), friendly_match_setting.Option8.Value);
                }
                // Value1 to Value6 are added with no HasValue check, so all six keys appear in
                // every request that carries a friendly-match setting.
                _data.Add(StringTable.Get(11676), friendly_match_setting.Value1);
                _data.Add(StringTable.Get(11691), friendly_match_setting.Value2);
                _data.Add(StringTable.Get(11708), friendly_match_setting.Value3);
                _data.Add(StringTable.Get(11723), friendly_match_setting.Value4);
                _data.Add(StringTable.Get(11738), friendly_match_setting.Value5);
                _data.Add(StringTable.Get(11755), friendly_match_setting.Value6);
            }
        }
        // Returns true even when GetBasicContentData gave null, so the caller gets a null body
        // rather than a failure.
        return true;
    }

    /// <summary>
    /// Returns false at the first step that fails, leaving fields assigned by earlier steps in
    /// place. For example, if the item stacks parse but GetOwnedFootballers fails, user_item_stacks
    /// is set while game_result is not.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        if (!success)
            return false;

        List<object> object_user_item_stacks = null;
        // A failed lookup aborts the whole callback, but a null list is accepted and skips the
        // item-stack parsing.
        if (!GetTypeDataFromDictionary(data, "user_item_stacks", out object_user_item_stacks))
            return false;
        if (object_user_item_stacks != null)
        {
            user_item_stacks = new List<UserItemStack>();
            for (int _list = 0; _list < object_user_item_stacks.Count; ++_list)
            {
                // An element that is not an IDictionary becomes null through the as cast and is
                // handed to JsonHelper.FromJson. A false return there aborts the callback, with
                // the partly built list already stored in user_item_stacks.
                IDictionary _item = object_user_item_stacks[_list] as IDictionary;
                UserItemStack user_item_stack;
                if (!JsonHelper.FromJson<UserItemStack>(_item, out user_item_stack))
                    return false;
                user_item_stacks.Add(user_item_stack);
            }
        }
        if (!GetOwnedFootballers(data, out owned_footballers))
            return false;
        // game_result is parsed from the nested "game_result" entry of the reply.
        if (!JsonHelper.FromJson<GameResultData>(data, out game_result, "game_result"))
            return false;
        return true;
    }
}
