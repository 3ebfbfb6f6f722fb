
/*
 * Holds the constant tables that give tutorial progress flags their bit positions. EventFlagLabel
 * and the EventFlag enum describe the same 71 positions in the same order, so a label's index and
 * an enum ordinal name the same bit in EventData's event bitfield. The last nine entries of each
 * are the V260 steps. FirstFlagLabel, FirstFlagGroupID and the FirstFlag enum are parallel
 * 15-entry tables for the one-off guide flags. EventData finds a bit by searching the label arrays
 * and bounds every index by the enums' All member, so each table's order and length must stay in
 * step with its enum.
 */
namespace TutorialData
{
	public class Define
	{
		/// <summary> サーバーに結果を送信するか </summary>
		public static readonly bool SERVER_SAVE = true;

		/// <summary>
		/// The position of each string here is its bit index. GetEventFlagOffset returns the
		/// matching index, and GetSendEventId maps the highest set bit back to a string through
		/// this array. Index 61 is TUTORIAL_STATUS_COMPLETE, and 62 to 70 are built from the V260
		/// enum names, matching EventFlag ordinals 62 to 70. ReceiveUserSaveData sets every bit up
		/// to a found index, treating each earlier entry as reached. Inserting an entry shifts the
		/// bit of every later one.
		/// </summary>
		public static readonly string[] EventFlagLabel = new string[]
		{
			"TUTORIAL_STATUS_START",
			"TUTORIAL_STATUS_CREATE_DUMMY_USER",
			"TUTORIAL_STATUS_SAVE_USE_AGREEMENT",
			"TUTORIAL_STATUS_SIGN_UP",
			"TUTORIAL_STATUS_ADVERTISE_DEMO_OPEN",
			"TUTORIAL_STATUS_PLAY_GACHA_1",
			"TUTORIAL_STATUS_SAVE_USER_TEAM_1",
			"TUTORIAL_STATUS_SAVE_CAREER_MATCH_1",
			"TUTORIAL_STATUS_MATCH_1_END",
			"TUTORIAL_STATUS_SAVE_USER_TEAM_2",
			"TUTORIAL_STATUS_SAVE_CAREER_MATCH_2",
			"TUTORIAL_STATUS_MATCH_2_END",
			"TUTORIAL_STATUS_SAVE_CAREER_MATCH_3",
			"TUTORIAL_STATUS_LEAGUE_1_BONUS_GET",
			"TUTORIAL_STATUS_JUNIOR_AREA_BONUS_GET",
			"TUTORIAL_STATUS_FRIEND_MATCH_OPEN",
			"TUTORIAL_STATUS_DAILY_TRAINING_OPEN",
			"TUTORIAL_STATUS_FOOTER_TEAM_BUTTON_OPEN",
			"TUTORIAL_STATUS_SHOP_OPEN",
			"TUTORIAL_STATUS_EXCHANGE_MEDAL_OPEN",
			"TUTORIAL_STATUS_TRADE_OPEN",
			"TUTORIAL_STATUS_CAREER_RAID_OPEN",
			"TUTORIAL_STATUS_CHAT_OPEN",
			"TUTORIAL_STATUS_IAP_SHOP_OPEN",
			"TUTORIAL_STATUS_TEACHER_CANDIDATE_OPEN",
			"TUTORIAL_STATUS_MARKET_OPEN",
			"TUTORIAL_STATUS_MATCH_3_END",
			"TUTORIAL_STATUS_RECEIVE_ACHIEVEMENT_AWARD",
			"TUTORIAL_STATUS_PLAY_GACHA_2",
			"TUTORIAL_STATUS_SAVE_DAILY_TRAINING",
			"TUTORIAL_STATUS_DAILY_TRAINING_DESCRIPTION",
			"TUTORIAL_STATUS_USE_COACH",
			"TUTORIAL_STATUS_COACH_DESCRIPTION",
			"TUTORIAL_STATUS_ASSISTANT_OPEN",
			"TUTORIAL_STATUS_COMPULSORY_END",
			"TUTORIAL_STATUS_FORMATION_END",
			"TUTORIAL_STATUS_ENTIRE_TRAINING_OPEN",
			"TUTORIAL_STATUS_INDIVIDUAL_TRAINING_OPEN",
			"TUTORIAL_STATUS_SENIOR_AREA_END",
			"TUTORIAL_STATUS_ENTIRE_TRAINING_DESCRIPTION",
			"TUTORIAL_STATUS_CUP_HELPER_OPEN",
			"TUTORIAL_STATUS_CUP_OPEN",
			"TUTORIAL_STATUS_GUILD_CUP_OPEN",
			"TUTORIAL_STATUS_ABROAD_TRAINING_OPEN",
			"TUTORIAL_STATUS_GUILD_OPEN",
			"TUTORIAL_STATUS_CAREER_EVENT_OPEN",
			"TUTORIAL_STATUS_EXCELLENCE_AREA_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_START",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_1_1_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_1_2_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_1_3_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_1_4_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_PHASE_1_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_2_1_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_2_2_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_2_3_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_2_4_END",
			"TUTORIAL_STATUS_TUTORIAL_CUP_PHASE_2_END",
			"TUTORIAL_STATUS_TUTORIAL_AWARD_RECEIVE",
			"TUTORIAL_STATUS_BEGINNERS_CUP_PHASE_2_END",
			"TUTORIAL_STATUS_CUP_DESCRIPTION",
			"TUTORIAL_STATUS_COMPLETE",
			EventFlag.V260_TUTORIAL_STATUS_START.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_CREATE_DUMMY_USER.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_SAVE_USE_AGREEMENT.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_SIGN_UP.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_CLUB_CUSTOMIZED.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_PLAY_GACHA.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_SAVE_USER_TEAM.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_MATCH_END.ToString(),
			EventFlag.V260_TUTORIAL_STATUS_COMPLETE.ToString(),
		};

		/// <summary>
		/// Enum ToString yields the member name, so each of these strings equals the matching V260
		/// entry of EventFlagLabel and can be passed to EventData's string-keyed methods.
		/// </summary>
		public static readonly string V260_TUTORIAL_STATUS_START               = EventFlag.V260_TUTORIAL_STATUS_START.ToString();
		public static readonly string V260_TUTORIAL_STATUS_CREATE_DUMMY_USER   = EventFlag.V260_TUTORIAL_STATUS_CREATE_DUMMY_USER.ToString();
		public static readonly string V260_TUTORIAL_STATUS_SAVE_USE_AGREEMENT  = EventFlag.V260_TUTORIAL_STATUS_SAVE_USE_AGREEMENT.ToString();
		public static readonly string V260_TUTORIAL_STATUS_SIGN_UP             = EventFlag.V260_TUTORIAL_STATUS_SIGN_UP.ToString();
		public static readonly string V260_TUTORIAL_STATUS_PLAY_GACHA          = EventFlag.V260_TUTORIAL_STATUS_PLAY_GACHA.ToString();
		public static readonly string V260_TUTORIAL_STATUS_SAVE_USER_TEAM      = EventFlag.V260_TUTORIAL_STATUS_SAVE_USER_TEAM.ToString();
		public static readonly string V260_TUTORIAL_STATUS_MATCH_END           = EventFlag.V260_TUTORIAL_STATUS_MATCH_END.ToString();
		public static readonly string V260_TUTORIAL_STATUS_COMPLETE            = EventFlag.V260_TUTORIAL_STATUS_COMPLETE.ToString();

		/// <summary>
		/// The index here is the bit number in EventData.m_FirstFlag, found by GetFirstFlagOffset.
		/// The 15 entries line up by position with FirstFlag COMMENT_000 to COMMENT_014, and
		/// FirstFlag.All (15) bounds them. For example, "guild_guide_end" is index 2, so it lives
		/// in bit 2 of word 0.
		/// </summary>
		public static readonly string[] FirstFlagLabel = new string[]
		{
			"member_edit_guide_end",
			"studying_abroad_guide_end",
			"guild_guide_end",
			"guildcup_guide_end",
			"clubhouse_guide_end",
			"cup_summary_guide_end",
			"use_coach_end",
			"coach_description_end",
			"special_area_end",
			"game_summary_guide_end",
			"member_edit_role_guide_end",
			"member_edit_setting_role_guide_end",
			"career_guide_end",
			"arena_class_guide_end",
			"arena_ranking_guide_end",
		};

		/// <summary>
		/// Parallel to FirstFlagLabel by index: entry i is the SimpleTutorialGroup paired with
		/// label i. Indices 10 to 12 (the two member_edit role guides and career_guide_end) are
		/// paired with NONE. Adding a label needs an entry at the same index here, or the two
		/// arrays fall out of step.
		/// </summary>
		public static readonly SimpleTutorial.Define.SimpleTutorialGroup[] FirstFlagGroupID = new SimpleTutorial.Define.SimpleTutorialGroup[]
		{
			SimpleTutorial.Define.SimpleTutorialGroup.STARTING_MEMBER_EDIT_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.STUDYING_ABROAD_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.CLUB_UNION_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.UNION_CUP_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.CLUB_HOUSE_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.CUP_SUMMARY_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.USE_COARCH_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.COARCH_DESCRIPTION_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.SPECIAL_AREA_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.GAME_SUMMARY_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.NONE,
			SimpleTutorial.Define.SimpleTutorialGroup.NONE,
			SimpleTutorial.Define.SimpleTutorialGroup.NONE,
			SimpleTutorial.Define.SimpleTutorialGroup.ARENA_CLASS_MATCH_GUIDE,
			SimpleTutorial.Define.SimpleTutorialGroup.ARENA_RANKING_GUIDE,
		};

		/// <summary>
		/// The ordinal of each member, not the number in its name, is its bit index: FLAG_5 is
		/// ordinal 2 and FLAG_6010 is 61. EventData's enum overloads use the ordinal directly,
		/// reaching the same bits that EventFlagLabel indices address. For example,
		/// V260_TUTORIAL_STATUS_COMPLETE is 70, so it sits in word 70 / 32 = 2 at bit 70 % 32 = 6.
		/// </summary>
		public enum EventFlag
		{
			FLAG_0,		// TUTORIAL_STATUS_START
			FLAG_1,		// TUTORIAL_STATUS_CREATE_DUMMY_USER
			FLAG_5,
			FLAG_11,	// TUTORIAL_STATUS_SAVE_USE_AGREEMENT

			FLAG_110,
			FLAG_120,
			FLAG_140,
			FLAG_155,	// TUTORIAL_STATUS_SIGN_UP
			FLAG_160,	// TUTORIAL_STATUS_ADVERTISE_DEMO_OPEN

			FLAG_200,
			FLAG_210,	// TUTORIAL_STATUS_PLAY_GACHA_1
			FLAG_220,	// TUTORIAL_STATUS_SAVE_USER_TEAM_1
			FLAG_245,	// TUTORIAL_STATUS_SAVE_CAREER_MATCH_1
			FLAG_250,	// TUTORIAL_STATUS_MATCH_1_END/CAREER_MATCH_1_END
			FLAG_260,	// TUTORIAL_STATUS_SAVE_USER_TEAM_2
			FLAG_280,	// TUTORIAL_STATUS_SAVE_CAREER_MATCH_2
			FLAG_290,	// TUTORIAL_STATUS_MATCH_2_END/CAREER_MATCH_2_END
			FLAG_300,	// TUTORIAL_STATUS_SAVE_CAREER_MATCH_3
			FLAG_310,
			FLAG_320,	// TUTORIAL_STATUS_LEAGUE_1_BONUS_GET
			FLAG_330,	// TUTORIAL_STATUS_JUNIOR_AREA_BONUS_GET

			FLAG_340,
			FLAG_350,
			FLAG_360,   // TUTORIAL_STATUS_FRIEND_MATCH_OPEN
			FLAG_370,   // TUTORIAL_STATUS_DAILY_TRAINING_OPEN
			FLAG_380,   // TUTORIAL_STATUS_FOOTER_TEAM_BUTTON_OPEN
			FLAG_390,   // TUTORIAL_STATUS_SHOP_OPEN
			FLAG_400,   // TUTORIAL_STATUS_EXCHANGE_MEDAL_OPEN
			FLAG_406,   // TUTORIAL_STATUS_TRADE_OPEN
			FLAG_410,   // TUTORIAL_STATUS_CAREER_RAID_OPEN
			FLAG_420,   // TUTORIAL_STATUS_CHAT_OPEN
			FLAG_423,
			FLAG_426,
			FLAG_430,   // TUTORIAL_STATUS_IAP_SHOP_OPEN
			FLAG_440,	// TUTORIAL_STATUS_TEACHER_CANDIDATE_OPEN
			FLAG_1005,	// TUTORIAL_STATUS_MARKET_OPEN

			FLAG_1010,  // TUTORIAL_STATUS_REGIST_CAREER_OPEN
			FLAG_1015,  // TUTORIAL_STATUS_REGIST_TRAINING_OPEN
			FLAG_1020,  // TUTORIAL_STATUS_REGIST_TRAINING_DETAIL_OPEN
			FLAG_1030,  // TUTORIAL_STATUS_REGIST_TRAINING_CLOSE

			FLAG_3010,  // TUTORIAL_STATUS_MATCH_3_END
			FLAG_3020,  // TUTORIAL_STATUS_RECEIVE_ACHIEVEMENT_AWARD
			FLAG_3030,  // TUTORIAL_STATUS_PLAY_GACHA_2
			FLAG_3040,  // TUTORIAL_STATUS_SAVE_DAILY_TRAINING
			FLAG_3050,  // TUTORIAL_STATUS_DAILY_TRAINING_DESCRIPTION
			FLAG_3055,  // TUTORIAL_STATUS_USE_COACH
			FLAG_3060,  // TUTORIAL_STATUS_COACH_DESCRIPTION
			
			FLAG_4010,  // TUTORIAL_STATUS_ASSISTANT_OPEN
			
			FLAG_5010,  // TUTORIAL_STATUS_COMPULSORY_END
			FLAG_5020,  // TUTORIAL_STATUS_FORMATION_END
			FLAG_5030,  // TUTORIAL_STATUS_ENTIRE_TRAINING_OPEN
			FLAG_5040,  // TUTORIAL_STATUS_INDIVIDUAL_TRAINING_OPEN
			FLAG_5050,  // TUTORIAL_STATUS_SENIOR_AREA_END
			
			FLAG_5110,  // TUTORIAL_STATUS_ENTIRE_TRAINING_DESCRIPTION	STARTING_MEMBER_EDIT_GUIDE
			
			FLAG_5120,  // TUTORIAL_STATUS_CUP_HELPER_OPEN
			FLAG_5130,  // TUTORIAL_STATUS_CUP_OPEN
			FLAG_5140,  // TUTORIAL_STATUS_GUILD_CUP_OPEN
			
			FLAG_5150,  // TUTORIAL_STATUS_ABROAD_TRAINING_OPEN
			FLAG_6000,  // TUTORIAL_STATUS_GUILD_OPEN
			FLAG_6005,  // TUTORIAL_STATUS_CAREER_EVENT_OPEN
			
			FLAG_6008,  // TUTORIAL_STATUS_EXCELLENCE_AREA_END
			
			FLAG_6010,  // TUTORIAL_STATUS_TUTORIAL_CUP_START

			/// <summary>
			/// Ordinals 62 to 70, lining up with the last nine EventFlagLabel entries, whose
			/// strings are built from these names with ToString.
			/// </summary>
			V260_TUTORIAL_STATUS_START,
			V260_TUTORIAL_STATUS_CREATE_DUMMY_USER,
			V260_TUTORIAL_STATUS_SAVE_USE_AGREEMENT,
			V260_TUTORIAL_STATUS_SIGN_UP,
			V260_TUTORIAL_STATUS_CLUB_CUSTOMIZED,
			V260_TUTORIAL_STATUS_PLAY_GACHA,
			V260_TUTORIAL_STATUS_SAVE_USER_TEAM,
			V260_TUTORIAL_STATUS_MATCH_END,
			V260_TUTORIAL_STATUS_COMPLETE,

			/// <summary>
			/// All is the flag count (71), not a flag. It sizes m_EventFlag to 71 / 32 + 1 = 3
			/// words, and EventData's get, set and reset ignore any index at or above it. It must
			/// stay last.
			/// </summary>
			All
		}

		/// <summary>
		/// Same scheme for one-off guides: ordinals 0 to 14 are bits in m_FirstFlag and line up
		/// with FirstFlagLabel and FirstFlagGroupID by position.
		/// </summary>
		public enum FirstFlag
		{
			COMMENT_000, // GUIDE_000_ENTIRE_TRAINING_DESCRIPTION	2-3 部員編成画面起動時
			COMMENT_001, // GUIDE_001_STUDYING_ABROAD			2-4 部員編成画面起動時 
			COMMENT_002, // GUIDE_002_GUILD						2-5   
			COMMENT_003, // GUIDE_003_GUILD_CUP					
			COMMENT_004, // GUIDE_004_CLUB_HOUSE				
			COMMENT_005, // GUIDE_005_CUP_SUMMARY				
			COMMENT_006, // GUIDE_006_USE_COARCH				
			COMMENT_007, // GUIDE_007_COARCH_DESCRIPTION		
			COMMENT_008, // GUIDE_008_SPECIAL_AREA				
			COMMENT_009, // GUIDE_009_GAME_SUMMARY				
			COMMENT_010, // GUIDE_010_MEMBER_EDIT_ROLE			2-6   FIRST_FLAG_GUIDE_010_MEMBER_EDIT_ROLE
			COMMENT_011, // GUIDE_011_MEMBER_EDIT_SETTING_ROLE	2-6   FIRST_FLAG_GUIDE_011_MEMBER_EDIT_SETTING_ROLE
			COMMENT_012, // GUIDE_012_CAREER					
			COMMENT_013, // GUIDE_013_ARENA_CLASS_MATCH			2-HC_1 Demoシーン起動時に強制的に促す
			COMMENT_014, // GUIDE_014_ARENA_RANKING				2-HC_2 強制
			
			/// <summary>
			/// All (15) sizes m_FirstFlag to 15 / 32 + 1 = 1 word and bounds every FirstFlag index.
			/// SendFirstFlagData packs the words into one 64-bit value and sends only while there
			/// are fewer than three words, which holds while All stays under 64.
			/// </summary>
			All
		}

	}
}
