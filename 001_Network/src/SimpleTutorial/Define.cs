/*
 * Lists the tutorial guide groups with NONE at 0 and each guide pinned to an explicit number from
 * 1 to 12. Because every value is explicit, reordering the members leaves the values unchanged.
 */
using UnityEngine;

namespace SimpleTutorial
{
	public static class Define
	{
		public enum SimpleTutorialGroup
		{
			NONE							= 0,
			GAME_SUMMARY_GUIDE				= 1,
			ARENA_CLASS_MATCH_GUIDE			= 2,
			ARENA_RANKING_GUIDE				= 3,
			STARTING_MEMBER_EDIT_GUIDE		= 4,
			CUP_SUMMARY_GUIDE				= 5,
			USE_COARCH_GUIDE				= 6,
			UNION_CUP_GUIDE					= 7,
			SPECIAL_AREA_GUIDE				= 8,
			COARCH_DESCRIPTION_GUIDE		= 9,
			STUDYING_ABROAD_GUIDE			= 10,
			CLUB_UNION_GUIDE				= 11,
			CLUB_HOUSE_GUIDE				= 12
		}
	}
}
