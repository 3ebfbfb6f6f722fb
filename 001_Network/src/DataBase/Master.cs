/*
 * Lists 121 keys, from REGIONS to SKILL_BALLS, and tags each of them but one with a LabelAttribute
 * string that is the member name in lower case, so REGION_GROUPS pairs with "region_groups". No
 * member has an explicit value, so the numbers count up from zero in declaration order: REGIONS is
 * 0, ABROAD_COEFFICIENTS is 59 and SKILL_BALLS, the last, is 120. A key can therefore be held as
 * its member name, its integer value or its label string. Keys that share a prefix sit together,
 * such as the tutorial, career, cup, guild and shop groups.
 */
namespace DataBase
{
	/// <summary>
	/// Because every value is implicit, inserting, deleting or reordering a member shifts the
	/// number of every member after it. Any value saved as an integer would then name a different
	/// member, while names and labels stay as they were.
	/// </summary>
	public enum Master
	{
		/// <summary>
		/// REGIONS is value 0 and carries "regions"; every labelled member is paired with its own
		/// name lowered in this way, with the underscores kept.
		/// </summary>
		[LabelAttribute("regions")]
		REGIONS,
		[LabelAttribute("region_groups")]
		REGION_GROUPS,
		[LabelAttribute("client_edition_groups")]
		CLIENT_EDITION_GROUPS,
		[LabelAttribute("divisions")]
		DIVISIONS,
		[LabelAttribute("languages")]
		LANGUAGES,
		[LabelAttribute("game_constants")]
		GAME_CONSTANTS,
		[LabelAttribute("ng_words")]
		NG_WORDS,
		[LabelAttribute("text_resources")]
		TEXT_RESOURCES,
		[LabelAttribute("web_view_urls")]
		WEB_VIEW_URLS,
		[LabelAttribute("use_agreements")]
		USE_AGREEMENTS,
		[LabelAttribute("cheat_apps")]
		CHEAT_APPS,
		[LabelAttribute("substitute_footballers")]
		SUBSTITUTE_FOOTBALLERS,
		[LabelAttribute("substitute_items")]
		SUBSTITUTE_ITEMS,
		[LabelAttribute("assetbundles")]
		ASSETBUNDLES,
		[LabelAttribute("tutorials")]
		TUTORIALS,
		[LabelAttribute("tutorial_clubs")]
		TUTORIAL_CLUBS,
		[LabelAttribute("tutorial_footballers")]
		TUTORIAL_FOOTBALLERS,
		[LabelAttribute("tutorial_cup_opponents")]
		TUTORIAL_CUP_OPPONENTS,
		[LabelAttribute("simple_tutorials")]
		SIMPLE_TUTORIALS,
		[LabelAttribute("nationalities")]
		NATIONALITIES,
		[LabelAttribute("areas")]
		AREAS,
		[LabelAttribute("hometowns")]
		HOMETOWNS,
		[LabelAttribute("phases")]
		PHASES,
		[LabelAttribute("phase_groups")]
		PHASE_GROUPS,
		[LabelAttribute("club_levels")]
		CLUB_LEVELS,
		[LabelAttribute("club_phrases")]
		CLUB_PHRASES,
		[LabelAttribute("campaign_schedules")]
		CAMPAIGN_SCHEDULES,
		[LabelAttribute("banner_types")]
		BANNER_TYPES,
		[LabelAttribute("advertise_demos")]
		ADVERTISE_DEMOS,
		[LabelAttribute("advertise_texts")]
		ADVERTISE_TEXTS,
		[LabelAttribute("match_constants")]
		MATCH_CONSTANTS,
		[LabelAttribute("match_stats")]
		MATCH_STATS,
		[LabelAttribute("match_stats_results")]
		MATCH_STATS_RESULTS,
		[LabelAttribute("match_stats_coach_results")]
		MATCH_STATS_COACH_RESULTS,
		[LabelAttribute("team_tactics")]
		TEAM_TACTICS,
		[LabelAttribute("tips")]
		TIPS,
		[LabelAttribute("finish_pattern_player_selections")]
		FINISH_PATTERN_PLAYER_SELECTIONS,
		[LabelAttribute("finish_pattern_cutscenes")]
		FINISH_PATTERN_CUTSCENES,
		[LabelAttribute("finish_patterns")]
		FINISH_PATTERNS,
		[LabelAttribute("skill_emit_positions")]
		SKILL_EMIT_POSITIONS,
		[LabelAttribute("skill_emitters")]
		SKILL_EMITTERS,
		[LabelAttribute("skill_logics")]
		SKILL_LOGICS,
		[LabelAttribute("keeper_shot_damage_levels")]
		KEEPER_SHOT_DAMAGE_LEVELS,
		[LabelAttribute("formations")]
		FORMATIONS,
		[LabelAttribute("position_bonuses")]
		POSITION_BONUSES,
		[LabelAttribute("career_modes")]
		CAREER_MODES,
		[LabelAttribute("career_areas")]
		CAREER_AREAS,
		[LabelAttribute("career_leagues")]
		CAREER_LEAGUES,
		[LabelAttribute("career_raids")]
		CAREER_RAIDS,
		[LabelAttribute("npc_clubs")]
		NPC_CLUBS,
		[LabelAttribute("help_menus")]
		HELP_MENUS,
		[LabelAttribute("help_texts")]
		HELP_TEXTS,
		[LabelAttribute("individual_trainings")]
		INDIVIDUAL_TRAININGS,
		[LabelAttribute("individual_training_games")]
		INDIVIDUAL_TRAINING_GAMES,
		[LabelAttribute("entire_trainings")]
		ENTIRE_TRAININGS,
		[LabelAttribute("daily_training_schedules")]
		DAILY_TRAINING_SCHEDULES,
		[LabelAttribute("daily_training_games")]
		DAILY_TRAINING_GAMES,
		[LabelAttribute("daily_training_advertises")]
		DAILY_TRAINING_ADVERTISES,
		[LabelAttribute("abroad_trainings")]
		ABROAD_TRAININGS,
		/// <summary>
		/// ABROAD_COEFFICIENTS is the only member with no LabelAttribute, so reading that attribute
		/// from it by reflection finds none. It still takes value 59, between ABROAD_TRAININGS (58)
		/// and FOOTBALLER_LEVELS (60).
		/// </summary>
		ABROAD_COEFFICIENTS,
		[LabelAttribute("footballer_levels")]
		FOOTBALLER_LEVELS,
		[LabelAttribute("pc_footballers")]
		PC_FOOTBALLERS,
		[LabelAttribute("max_footballers")]
		MAX_FOOTBALLERS,
		[LabelAttribute("rarities")]
		RARITIES,
		[LabelAttribute("pc_footballer_specialties")]
		PC_FOOTBALLER_SPECIALTIES,
		[LabelAttribute("skills")]
		SKILLS,
		[LabelAttribute("passive_skills")]
		PASSIVE_SKILLS,
		[LabelAttribute("passive_skill_patterns")]
		PASSIVE_SKILL_PATTERNS,
		[LabelAttribute("tactics_skills")]
		TACTICS_SKILLS,
		[LabelAttribute("regulations")]
		REGULATIONS,
		/// <summary>
		/// The cup keys repeat one label shape under different prefixes: cup_schedules,
		/// regulation_cup_schedules, challenge_cup_schedules, beginner_cup_schedules and
		/// guild_cup_schedules. Only the plain, regulation and beginner groups also have a phases
		/// key.
		/// </summary>
		[LabelAttribute("cup_schedules")]
		CUP_SCHEDULES,
		[LabelAttribute("cup_phases")]
		CUP_PHASES,
		[LabelAttribute("cup_praise_texts")]
		CUP_PRAISE_TEXTS,
		[LabelAttribute("cup_awards")]
		CUP_AWARDS,
		[LabelAttribute("regulation_cup_schedules")]
		REGULATION_CUP_SCHEDULES,
		[LabelAttribute("regulation_cup_phases")]
		REGULATION_CUP_PHASES,
		[LabelAttribute("regulation_cup_praise_texts")]
		REGULATION_CUP_PRAISE_TEXTS,
		[LabelAttribute("regulation_cup_awards")]
		REGULATION_CUP_AWARDS,
		[LabelAttribute("challenge_cup_schedules")]
		CHALLENGE_CUP_SCHEDULES,
		[LabelAttribute("challenge_cup_praise_texts")]
		CHALLENGE_CUP_PRAISE_TEXTS,
		[LabelAttribute("challenge_cup_awards")]
		CHALLENGE_CUP_AWARDS,
		[LabelAttribute("beginner_cup_schedules")]
		BEGINNER_CUP_SCHEDULES,
		[LabelAttribute("beginner_cup_phases")]
		BEGINNER_CUP_PHASES,
		[LabelAttribute("beginner_cup_praise_texts")]
		BEGINNER_CUP_PRAISE_TEXTS,
		[LabelAttribute("beginner_cup_awards")]
		BEGINNER_CUP_AWARDS,
		[LabelAttribute("guild_cup_schedules")]
		GUILD_CUP_SCHEDULES,
		[LabelAttribute("guild_cup_praise_texts")]
		GUILD_CUP_PRAISE_TEXTS,
		[LabelAttribute("friendly_matches")]
		FRIENDLY_MATCHES,
		/// <summary>
		/// This label is singular, "guild_stance", while the next one is plural,
		/// "guild_scout_stances". Each label still matches its own member name, so renaming either
		/// member changes that pairing.
		/// </summary>
		[LabelAttribute("guild_stance")]
		GUILD_STANCE,
		[LabelAttribute("guild_scout_stances")]
		GUILD_SCOUT_STANCES,
		[LabelAttribute("guild_items")]
		GUILD_ITEMS,
		[LabelAttribute("guild_initial_item_stacks")]
		GUILD_INITIAL_ITEM_STACKS,
		[LabelAttribute("guild_achievements")]
		GUILD_ACHIEVEMENTS,
		[LabelAttribute("nicknames")]
		NICKNAMES,
		[LabelAttribute("achievements")]
		ACHIEVEMENTS,
		[LabelAttribute("external_achievements")]
		EXTERNAL_ACHIEVEMENTS,
		[LabelAttribute("gacha_schedules")]
		GACHA_SCHEDULES,
		[LabelAttribute("gacha_steps")]
		GACHA_STEPS,
		[LabelAttribute("gacha_units")]
		GACHA_UNITS,
		[LabelAttribute("items")]
		ITEMS,
		[LabelAttribute("coaches")]
		COACHES,
		[LabelAttribute("experience_tickets")]
		EXPERIENCE_TICKETS,
		[LabelAttribute("assistants")]
		ASSISTANTS,
		[LabelAttribute("assistant_texts")]
		ASSISTANT_TEXTS,
		[LabelAttribute("shop_items")]
		SHOP_ITEMS,
		[LabelAttribute("iap_shop_items")]
		IAP_SHOP_ITEMS,
		[LabelAttribute("iap_shop_item_additions")]
		IAP_SHOP_ITEM_ADDITIONS,
		[LabelAttribute("shop_banners")]
		SHOP_BANNERS,
		[LabelAttribute("present_reasons")]
		PRESENT_REASONS,
		[LabelAttribute("teacher_awards")]
		TEACHER_AWARDS,
		[LabelAttribute("exchange_medals")]
		EXCHANGE_MEDALS,
		[LabelAttribute("sns_friend_awards")]
		SNS_FRIEND_AWARDS,
		[LabelAttribute("exchange_tickets")]
		EXCHANGE_TICKETS,
		[LabelAttribute("ability_allocations")]
		ABILITY_ALLOCATIONS,
		[LabelAttribute("limit_breaks")]
		LIMIT_BREAKS,
		/// <summary>
		/// LIMIT_BREAK_ITEM likewise has a singular label beside the plural "limit_breaks".
		/// </summary>
		[LabelAttribute("limit_break_item")]
		LIMIT_BREAK_ITEM,
		[LabelAttribute("top_banners")]
		TOP_BANNERS,
		[LabelAttribute("earth_locations")]
		EARTH_LOCATIONS,
		[LabelAttribute("update_contents")]
		UPDATE_CONTENTS,
		[LabelAttribute("skill_texts")]
		SKILL_TEXTS,
		/// <summary>
		/// SKILL_BALLS is last, at value 120. A member added after it would get 121 and leave every
		/// earlier value unchanged, unlike an insertion in the middle.
		/// </summary>
		[LabelAttribute("skill_balls")]
		SKILL_BALLS,
	}
}
