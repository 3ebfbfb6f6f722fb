/*
 * Tags each member of the Api enum with a Url string. No member has an explicit value, so values
 * count up from aJSON_URI at 0, aJSON_CUR at 1 and aJSON_APP at 2, and each value depends on its
 * position. Member names mix three-letter aJSON_ codes with names equal to their own Url string.
 * The last member, max, has no Url and equals the number of members before it.
 */
namespace Network {

	/// <summary>
	/// Adding a member anywhere but just before max renumbers every later member. Adding one right
	/// before max keeps all existing values and raises max by one. The leading-comma layout puts
	/// each separator on the same line as the next member's attribute, so each Url attribute sits
	/// directly above the member it tags.
	/// </summary>
	public enum Api {
		/// <summary>
		/// Two members, use_item_footballer_send_skill and use_item_footballer_del_skill, carry the
		/// same Url string, so that string alone does not pick out one member. Several calls come
		/// in pairs whose Url differs only by a _server suffix, such as start_career_match
		/// (aJSON_SAT) and start_career_match_server (aJSON_CAT).
		/// </summary>
		[Url("get_url_redirect")]
		  aJSON_URI
		, [Url("get_ip_country")]
		  aJSON_CUR
		, [Url("get_application_status")]
		  aJSON_APP
		, [Url("get_master_versions")]
		  aJSON_MAV
		, [Url("login")]
		  aJSON_LOI
		, [Url("create_dummy_user")]
		  aJSON_DUU
		, [Url("save_user")]
		  aJSON_SAU
		, [Url("save_use_agreement")]
		  aJSON_SAA
		, [Url("sign_up")]
		  aJSON_SUP
		, [Url("get_user")]
		  aJSON_GUR
		, [Url("get_user_list")]
		  aJSON_GUL
		, [Url("get_badge")]
		  aJSON_GBG
		, [Url("get_user_notices")]
		  aJSON_GUN
		, [Url("save_user_notices")]
		  aJSON_SUN
		, [Url("get_user_box_items")]
		  aJSON_GUB
		, [Url("receive_user_box_item")]
		  aJSON_RUB
		, [Url("sell_user_box_item")]
		  aJSON_RUC
		, [Url("get_user_box_histories")]
		  aJSON_GUH
		, [Url("get_user_team")]
		  aJSON_GUT
		, [Url("save_user_team")]
		  aJSON_SUT
		, [Url("save_user_footballer")]
		  aJSON_SUF
		, [Url("assign_bonus_points")]
		  aJSON_ABP
		, [Url("get_user_footballer_stocks")]
		  aJSON_GUS
		, [Url("send_user_footballer_stocks")]
		  aJSON_SUS
		, [Url("receive_user_footballer_stocks")]
		  aJSON_RUS
		, [Url("get_career_stats")]
		  aJSON_GCS
		, [Url("get_area_stats")]
		  aJSON_GAS
		, [Url("get_league_stats")]
		  aJSON_GLS
		, [Url("save_entry_league")]
		  aJSON_SEL
		, [Url("retire_league")]
		  aJSON_RLR
		, [Url("get_career_match_opponent")]
		  aJSON_GCO
		, [Url("start_career_match")]
		  aJSON_SAT
		, [Url("start_career_match_server")]
		  aJSON_CAT
		, [Url("save_dummy_career_match")]
		  aJSON_SRD
		, [Url("save_dummy_career_match_server")]
		  aJSON_SRE
		, [Url("use_rematch_career_match")]
		  aJSON_URM
		, [Url("save_career_match")]
		  aJSON_SCM
		, [Url("get_career_raid_match_opponent")]
		  aJSON_GRO
		, [Url("retire_raid")]
		  aJSON_TRE
		, [Url("start_career_raid_match")]
		  aJSON_SRA
		, [Url("start_career_raid_match_server")]
		  aJSON_SRB
		, [Url("save_dummy_raid_match")]
		  aJSON_SRC
		, [Url("save_dummy_raid_match_server")]
		  aJSON_SRR
		, [Url("use_rematch_raid_match")]
		  aJSON_RRM
		, [Url("save_career_raid_match")]
		  aJSON_RRA
		, [Url("get_user_career_raid_results")]
		  aJSON_GRC
		, [Url("get_daily_training")]
		  aJSON_GDT
		, [Url("start_daily_training")]
		  aJSON_SDT
		, [Url("save_daily_training")]
		  aJSON_SDM
		, [Url("use_coach")]
		  aJSON_UCS
		, [Url("get_abroad_training")]
		  aJSON_GAB
		, [Url("use_abroad_ticket")]
		  aJSON_UAS
		, [Url("get_abroad_footballer")]
		  aJSON_GAF
		, [Url("use_exp_ticket")]
		  aJSON_UEK
		, [Url("get_possibility_cup")]
		  aJSON_GPC
		, [Url("save_entry_cup")]
		  aJSON_SEC
		, [Url("get_cup_info")]
		  aJSON_GCI
		, [Url("save_cup_result_viewed")]
		  aJSON_SCV
		, [Url("get_cup_match_opponent")]
		  aJSON_GCM
		, [Url("get_cup_helpers")]
		  aJSON_GCH
		, [Url("start_cup_match")]
		  aJSON_SCA
		, [Url("start_cup_match_server")]
		  aJSON_SCS
		, [Url("save_cup_match")]
		  aJSON_SCC
		, [Url("save_cup_match_server")]
		  aJSON_CSC
		, [Url("give_up_cup_match")]
		  aJSON_GCG
		, [Url("get_cup_rank_users")]
		  aJSON_GCR
		, [Url("get_user_cup_results")]
		  aJSON_GCU
		, [Url("get_user_cup_stats")]
		  aJSON_GSU
		, [Url("get_user_cup_helper_setting")]
		  get_user_cup_helper_setting
		, [Url("save_user_cup_helper_setting")]
		  save_user_cup_helper_setting
		, [Url("save_user_cup_helper_footballer")]
		  aJSON_SCF
		, [Url("cancel_cup_entry")]
		  aJSON_CCE
		, [Url("get_guild_cup_info")]
		  get_guild_cup_info
		, [Url("get_guild_cup_match_opponent")]
		  get_guild_cup_match_opponent
		, [Url("get_guild_cup_helpers")]
		  get_guild_cup_helpers
		, [Url("start_guild_cup_match")]
		  start_guild_cup_match
		, [Url("start_guild_cup_match_server")]
		  aJSON_SCB
		, [Url("save_guild_cup_match")]
		  save_guild_cup_match
		, [Url("save_guild_cup_match_server")]
		  save_guild_cup_match_server
		, [Url("use_rematch_guild_cup")]
		  aJSON_URC
		, [Url("change_guild_cup_match_opponent")]
		  aJSON_CCO
		, [Url("get_guild_cup_ranks")]
		  get_guild_cup_ranks
		, [Url("get_guild_cup_results")]
		  get_guild_cup_results
		, [Url("get_user_guild_cup_helper_setting")]
		  get_user_guild_cup_helper_setting
		, [Url("save_user_guild_cup_helper_setting")]
		  aJSON_SCU
		, [Url("get_friend_match_opponents")]
		  aJSON_GFM
		, [Url("start_friend_match")]
		  aJSON_SFA
		, [Url("start_friend_match_server")]
		  aJSON_SFM
		, [Url("save_friend_match")]
		  aJSON_SFC
		, [Url("save_friend_match_server")]
		  aJSON_SFS
		, [Url("get_friend_candidates")]
		  aJSON_GFC
		, [Url("get_friendships")]
		  aJSON_GFR
		, [Url("propose_friendships")]
		  aJSON_PFR
		, [Url("withdraw_friendship_proposals")]
		  aJSON_WFP
		, [Url("accept_friendship_proposals")]
		  aJSON_AFP
		, [Url("decline_friendship_proposals")]
		  decline_friendship_proposals
		, [Url("cancel_friendships")]
		  aJSON_CFS
		, [Url("save_friend_chat")]
		  save_friend_chat
		, [Url("get_teacher_candidates")]
		  get_teacher_candidates
		, [Url("get_teacher_disciples")]
		  get_teacher_disciples
		, [Url("propose_disciples")]
		  propose_disciples
		, [Url("cancel_disciples")]
		  cancel_disciples
		, [Url("teacher_disciple_spread_result")]
		  teacher_disciple_spread_result
		, [Url("cheering")]
		  cheering
		, [Url("get_chat_member")]
		  get_chat_member
		, [Url("get_friend_chat_rooms")]
		  get_friend_chat_rooms
		, [Url("get_cheering_histories")]
		  get_cheering_histories
		, [Url("guild_sign_up")]
		  guild_sign_up
		, [Url("get_guild")]
		  get_guild
		, [Url("save_guild")]
		  save_guild
		, [Url("get_guild_users")]
		  get_guild_users
		, [Url("get_guild_candidates")]
		  get_guild_candidates
		, [Url("propose_guild_joins")]
		  propose_guild_joins
		, [Url("withdraw_guild_join_proposals")]
		  withdraw_guild_join_proposals
		, [Url("accept_guild_join_proposals")]
		  accept_guild_join_proposals
		, [Url("decline_guild_join_proposals")]
		  decline_guild_join_proposals
		, [Url("cancel_guild_users")]
		  cancel_guild_users
		, [Url("get_guild_user_proposals")]
		  get_guild_user_proposals
		, [Url("guild_scout_condition_setting")]
		  guild_scout_condition_setting
		, [Url("withdraw_guild_scout_condition_setting")]
		  withdraw_guild_scout_condition_setting
		, [Url("get_guild_scout_candidates")]
		  get_guild_scout_candidates
		, [Url("propose_guild_scouts")]
		  propose_guild_scouts
		, [Url("withdraw_guild_scout_proposals")]
		  withdraw_guild_scout_proposals
		, [Url("accept_guild_scout_proposals")]
		  accept_guild_scout_proposals
		, [Url("decline_guild_scout_proposals")]
		  decline_guild_scout_proposals
		, [Url("forced_withdraw_guilds")]
		  forced_withdraw_guilds
		, [Url("get_guild_item_stacks")]
		  get_guild_item_stacks
		, [Url("send_guild_boxes")]
		  send_guild_boxes
		, [Url("get_guild_box_items")]
		  get_guild_box_items
		, [Url("receive_guild_box_item")]
		  receive_guild_box_item
		, [Url("get_guild_box_histories")]
		  get_guild_box_histories
		, [Url("get_guild_achievements")]
		  get_guild_achievements
		, [Url("get_guild_notices")]
		  get_guild_notices
		, [Url("get_user_nicknames")]
		  get_user_nicknames
		, [Url("save_user_nicknames")]
		  save_user_nicknames
		, [Url("get_user_achievements")]//達成状況取得
		  get_user_achievements
		, [Url("receive_achievement_award")]//報酬を貰う
		  receive_achievement_award
		, [Url("get_play_gachas")] // 獲得するための必要な処理
		  get_play_gachas
		, [Url("play_gacha")]// ガチャを引く
		  play_gacha
		, [Url("cancel_retry_gacha")] // リトライせずに終了
		  cancel_retry_gacha
		, [Url("reset_box_gacha")] // ボックスのリセット
		  reset_box_gacha
		, [Url("get_gacha_histories")] // 履歴取得
		  get_gacha_histories
		, [Url("get_device_model_info")] // 端末スペック情報取得
		  get_device_model_info
		, [Url("get_user_item_stacks")]
		  get_user_item_stacks
		, [Url("use_item")]
		  use_item
		, [Url("sell_item")]
		  sell_item
		, [Url("use_item_footballer_status_reset")] 
		  use_item_footballer_status_reset
		, [Url("use_item_footballer_give_skill")]
		  use_item_footballer_give_skill
		, [Url("use_item_footballer_del_skill")]
		  use_item_footballer_send_skill
		, [Url("purchase_money_appstore")]
		  purchase_money_appstore
		, [Url("purchase_money_googleplay")]
		  purchase_money_googleplay
		, [Url("complete_purchase")]
		  complete_purchase
		, [Url("purchase_shop_item")]
		  purchase_shop_item
		, [Url("create_payload")]
		  create_payload
		, [Url("get_purchase_status_android")]
		  get_purchase_status_android
		, [Url("get_user_shops")]
		  get_user_shops
		, [Url("get_shop_histories")]
		  get_shop_histories
		, [Url("get_user_exchanges")]
		  get_user_exchanges
		, [Url("exchange_medal_item")]
		  exchange_medal_item
		, [Url("get_exchange_histories")]
		  get_exchange_histories
		, [Url("send_gift")]
		  send_gift
		, [Url("get_trade")]
		  get_trade
		, [Url("propose_trade")]
		  propose_trade
		, [Url("accept_trade")]
		  accept_trade
		, [Url("cancel_trade")]
		  cancel_trade
		, [Url("spread_result")]
		  spread_result
		, [Url("save_user_password")]
		  save_user_password
		, [Url("change_user_terminal")]
		  change_user_terminal
		, [Url("save_user_active_division")]
		  save_user_active_division
		, [Url("get_arena_info")]
		  get_arena_info
		, [Url("start_arena_match")]
		  start_arena_match
		, [Url("save_arena_match")]
		  save_arena_match
		, [Url("get_arena_match_opponents")]
		  get_arena_match_opponents
		, [Url("select_arena_match_opponent")]
		  select_arena_match_opponent
		, [Url("delete_arena_match_opponents")]
		  delete_arena_match_opponents
		, [Url("retire_arena_match")]
		  retire_arena_match
		, [Url("get_arena_ranking")]
		  get_arena_ranking
		, [Url("save_arena_info_already_read")]
		  save_arena_info_already_read
		, [Url("get_arena_practice_match_opponents")]
		  get_arena_practice_match_opponents
		, [Url("get_arena_gacha_info")]
		  get_arena_gacha_info
		, [Url("play_arena_gacha")]
		  play_arena_gacha
		, [Url("get_arena_match_result_histories")]
		  get_arena_match_result_histories
		, [Url("social_login")]
		  social_login
		, [Url("social_user_login_check")]
		  social_user_login_check
		, [Url("social_change_user_terminal")]
		  social_change_user_terminal
		, [Url("social_user_info")]
		  social_user_info
		, [Url("get_master_packs")]
		  get_master_packs
		, [Url("get_social_friendships")]
		  get_social_friendships
		, [Url("set_disp_social_friend")]
		  set_disp_social_friend
		, [Url("propose_social_friendships")]
		  propose_social_friendships
		, [Url("get_user_sns_friend_awards")]
		  get_user_sns_friend_awards
		, [Url("get_user_exchange_tickets")]
		  get_user_exchange_tickets
		, [Url("exchange_ticket_item")]
		  exchange_ticket_item
		, [Url("use_item_limit_break")]
		  use_item_limit_break
		, [Url("save_user_content_status")]
		  save_user_content_status
		, [Url("add_user_footballer")]
		  add_user_footballer
		, [Url("awakening")]
		  awakening
		, [Url("save_user_active_domain")]
		  save_user_active_domain
		, [Url("use_item_footballer_del_skill")]
		  use_item_footballer_del_skill
		, max
	}
}
