/*
 * Counts and flags for notices, user box entries, achievements, cup open, entry and award states,
 * trade, career mode and arena class. The flags are ints rather than bools, so they map numeric
 * values directly.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserBadges
{
	public int user_notice_cnt;
	public int schedule_flag;
	public int is_cup_open;
	public int is_cup_entry_open;
	public int is_regulation_cup_open;
	public int is_regulation_cup_entry_open;
	public int is_beginner_cup_open;
	public int is_challenge_cup_open;
	public int is_guild_cup_open;
	public int user_box_cnt;
	public int achievement_cnt;
	public int is_cup_award;
	public int is_regulation_cup_award;
	public int is_challenge_cup_award;
	public int is_beginner_cup_award;
	public int is_active_achievement;
	public int is_trade;
	public int max_games_beginner_cup;
	public int not_play_career_mode;
	public int arena_class;
	public UserBadges ()
	{
	}
}
