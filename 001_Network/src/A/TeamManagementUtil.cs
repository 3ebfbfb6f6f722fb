/*
 * SpecialtyLimitCheck takes a specialty limit record and a current count, copies the record's id
 * and limit into a new object, and stores whether the count is within that limit.
 * TeamManagementUtil holds match-type, schedule, cup and league settings, fields for schedule and
 * league data, a TeamManager fetched on first use, and two PitchCondition instances.
 * PitchCondition holds only private counters, id lists and flags covering specialty limits and
 * required footballers.
 */
using System.Collections.Generic;

namespace A
{
	public class SpecialtyLimitCheck
	{
		public PitchLimitSpecialties limitData;
		public int currentValue;
		public bool isWithinLimit;
		public SpecialtyLimitCheck(PitchLimitSpecialties data, int value)
		{
			// Both values default to 0, so a null record yields a limit of 0, and the check then
			// passes only for a value of 0 or less.
			int footballer_specialty_id = 0;
			int limit_value = 0;
			if (data != null)
			{
				footballer_specialty_id = data.pc_footballer_specialty_id;
				limit_value = data.limit_value;
			}
			// The record is copied field by field into a new object, so later changes to the
			// passed-in record do not reach this check.
			this.limitData = new PitchLimitSpecialties();
			this.limitData.pc_footballer_specialty_id = footballer_specialty_id;
			this.limitData.limit_value = limit_value;
			this.currentValue = value;
			// The check passes when the count is at most the limit: value 2 with limit 2 passes,
			// value 3 with limit 2 fails.
			this.isWithinLimit = (value <= limit_value && true);
		}
	}
	public class TeamManagementUtil
	{
		public delegate void CompletedCallback();
		public TheGame.MatchType matchType = TheGame.MatchType.RepresentationGame;
		private static readonly int playerCount = 11;
		private static readonly int groupCount = 7;
		/// <summary>
		/// 7 groups times 11 players gives 77 slots.
		/// </summary>
		private static readonly int totalSlotCount = TeamManagementUtil.groupCount * TeamManagementUtil.playerCount;
		public int scheduleId;
		public ac context;
		public int cupId;
		public int leagueId;
		private CupScheduleData cupScheduleData;
		private RegulationCupScheduleData regulationCupScheduleData;
		private CareerLeaguesData careerLeaguesData;
		private TeamManager teamManager;
		private TeamManagementUtil.PitchCondition firstCondition;
		private TeamManagementUtil.PitchCondition secondCondition;
		private static Dialog.Callback dialogCallback;

		/// <summary>
		/// The first read caches TeamManager.mInstance; if that is still null, later reads fetch it
		/// again.
		/// </summary>
		private TeamManager TeamManagerInstance
		{
			get
			{
				if (this.teamManager == null)
				{
					this.teamManager = TeamManager.mInstance;
				}
				return this.teamManager;
			}
		}

		public class SpecialtyInfo
		{
			public string name;
			public int id;
			public int value;
			public int limit;
		}

		private class PitchCondition
		{
			private int conditionValue01;
			private int conditionValue02;
			private int conditionValue03;
			private int conditionValue04;
			private int conditionValue05;
			private int conditionValue06;
			private int conditionValue07;
			private int conditionValue08;
			private int conditionValue09;
			private int conditionValue10;
			private int conditionValue11;
			private int conditionValue12;
			private int firstSelectedId = -1;
			private int secondSelectedId = -1;
			private List<int> targetIds;
			private List<PitchLimitTotalSpecialties> limitTotalSpecialties;
			private List<PitchLimitSpecialties> limitSpecialties;
			private List<SpecialtyLimitCheck> specialtyChecks;
			private int limitSpecialtyIndex = -1;
			private int limitSpecialtyCount;
			private List<PitchNeedTotalPcFootballer> needTotalFootballers;
			private int needFootballerCount;
			private int needFootballerIndex = -1;
			private List<int> needFootballerIds;
			private int requiredValue;
			private int currentValue;
			private int remainingValue;
			/// <summary>
			/// Starts as an empty array rather than null, so Length and foreach work before any
			/// values are assigned.
			/// </summary>
			private int[] positionValues = new int[0];
			private bool isSatisfied;
			private bool isChecked;
		}
	}
}
