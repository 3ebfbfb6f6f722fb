/*
 * A data record for one level-up report entry: its type, message text, optional list of
 * ListItemParam rows and, for stadium growth, the old and new stadium types. The static factories
 * build each kind from assistant or text messages plus club, teacher and item master data. Some of
 * them return null when there is nothing to report. LevelUpReport chooses which dialog to show
 * from m_Type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpReportData
{
	/// <summary>
	/// EntireTrainingRelease has no factory here, and LevelUpReport throws if it meets one.
	/// </summary>
	public enum ReportType
	{
		FootballerLevelUp,
		ClubLevelUp,
		AwardItem,
		TeacherAwardItem,
		TeacherEnd,
		AbroadRelease,
		EntireTrainingRelease,
		TeacherRelease,
		ShoesRelease,
		GrowStadium,
	};

	public LevelUpReportData.ReportType m_Type;

	public string m_Message;

	public List<LevelUpReportData.ListItemParam> m_ItemParams;

	public int m_OldStadiumType;
	public int m_NewStadiumType;

	/// <summary>
	/// The list reference is stored as given, so later changes by the caller show up in this entry.
	/// </summary>
	public LevelUpReportData(LevelUpReportData.ReportType type, string message, List<LevelUpReportData.ListItemParam> itemParams = null)
	{
		this.m_Type = type;
		this.m_Message = message;
		this.m_ItemParams = itemParams;
	}

	/// <summary>
	/// Entries built this way have m_ItemParams left null.
	/// </summary>
	public LevelUpReportData(LevelUpReportData.ReportType type, string message, int old_stadium_type, int new_stadium_type)
	{
		this.m_Type = type;
		this.m_Message = message;
		this.m_OldStadiumType = old_stadium_type;
		this.m_NewStadiumType = new_stadium_type;
	}

	public override string ToString()
	{
		return this.dump();
	}

	/// <summary>
	/// Only a null title falls back to the MSG_TEAMTRAINING_T_LEVELUP_TITLE text; an empty string
	/// is used as is.
	/// </summary>
	public static LevelUpReportData CreateFootballerLevelUp(List<LevelUpReportData.ListItemParam> itemParams, string textTitle = null)
	{
		string text = string.Empty;
		if(textTitle == null)
		{
			text = TextDataManager.Change("MSG_TEAMTRAINING_T_LEVELUP_TITLE");
		}
		else
		{
			text = textTitle;
		}

		return new LevelUpReportData(LevelUpReportData.ReportType.FootballerLevelUp, text, itemParams);
	}

    /// <summary>
    /// Wraps one footballer into a one-row list marked isSingle = true. The multi-footballer path
    /// in LevelUpReportList passes false instead.
    /// </summary>
    public static LevelUpReportData CreateFootballerLevelUp(string textTitle, int id, string name, int oldLevel, int newLevel, int oldExperience, int experience, int old_level_experience, int level_experience, int limit_break)
	{
		List<LevelUpReportData.ListItemParam> itemParams = new List<LevelUpReportData.ListItemParam>();
		LevelUpReportData.ListItemParam item = new LevelUpReportData.ListItemParam(id, name, oldLevel, newLevel, oldExperience, experience, old_level_experience, level_experience, true, limit_break);
		itemParams.Add(item);
		return CreateFootballerLevelUp(itemParams, textTitle);
	}

	public static LevelUpReportData CreateClubLevelUp(int oldLevel, int newLevel)
	{
		string text = GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP01").Fmt(new object[] {oldLevel, newLevel});
		return new LevelUpReportData(LevelUpReportData.ReportType.ClubLevelUp, text, null);
	}

	/// <summary>
	/// Compares old-level and new-level master data for three caps and adds one formatted line per
	/// cap that changed, each preceded by '\n'. For example, match_point_max 30→32 with the other
	/// caps unchanged gives "\n" followed by the message formatted with 30 and 32. If no cap
	/// changed, it returns null.
	/// </summary>
	public static LevelUpReportData CreateClubLevelUpCost(int oldLevel, int newLevel)
	{
		string text = string.Empty;
		bool result = false;
		ClubLevelData clubLevelData = ClubLevelDataManager.Get(newLevel);
		ClubLevelData clubLevelData2 = ClubLevelDataManager.Get(oldLevel);
		if (clubLevelData.match_point_max != clubLevelData2.match_point_max)
		{
			text += '\n';
			text += GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP01_PARAMETER01").Fmt(new object[]
			{
				clubLevelData2.match_point_max,
				clubLevelData.match_point_max
			});
			result = true;
		}
		if (clubLevelData.friend_cnt_max != clubLevelData2.friend_cnt_max)
		{
			text += '\n';
			text += GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP01_PARAMETER03").Fmt(new object[]
			{
				clubLevelData2.friend_cnt_max,
				clubLevelData.friend_cnt_max
			});
			result = true;
		}
		if (clubLevelData.footballer_cnt_max != clubLevelData2.footballer_cnt_max)
		{
			text += '\n';
			text += GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP01_PARAMETER04").Fmt(new object[]
			{
				clubLevelData2.footballer_cnt_max,
				clubLevelData.footballer_cnt_max
			});
			result = true;
		}
		if (!result)
		{
			return null;
		}
		return new LevelUpReportData(LevelUpReportData.ReportType.ClubLevelUp, text, null);
	}

	/// <summary>
	/// Every award item of the new level becomes a row. The message is formatted with the name of
	/// the first item-type award whose name is non-empty; if there is none, it uses an empty name.
	/// </summary>
	public static LevelUpReportData CreateLevelUpAward(int newLevel)
	{
		List<LevelUpReportData.ListItemParam> list = new List<LevelUpReportData.ListItemParam>();

		string tStrBase = GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP02");
		string tItemName = string.Empty;
		ClubLevelData clubLevelData = ClubLevelDataManager.Get(newLevel);
		foreach (AwardItem item in clubLevelData.levelup_award_item_list)
		{
			LevelUpReportData.ListItemParam listItemParam = new LevelUpReportData.ListItemParam(item);
			list.Add(listItemParam);
			if (tItemName.Length == 0 && item.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
			{
				ItemData itemData = ItemDataManager.Get(item.target_value);
				tItemName = itemData.name;
			}
		}

		tStrBase = tStrBase.Fmt(tItemName);
		return new LevelUpReportData(LevelUpReportData.ReportType.AwardItem, tStrBase, list);
	}

	/// <summary>
	/// Returns null when teacher award data is not loaded or when no award exists for this level.
	/// Unlike CreateLevelUpAward, only the very first item-type award supplies the name, even if
	/// that name is empty.
	/// </summary>
	public static LevelUpReportData CreateLevelUpTeacherAward(int newLevel)
	{
		var list = new List<LevelUpReportData.ListItemParam>();

        if (DataBase.ManagerBase<TeacherAwardDataManager, TeacherAwardData>.GetInstance().FailSafeAllData == null)
        {
			return null;
        }

		TeacherAwardData tTA = TeacherAwardDataManager.GetNowLevelDiscipleAward(newLevel);

		string tItemName = string.Empty;
		bool tFlg = true;

		if (tTA != null)
		{
			if (tTA.m_TeacherAwardItemList != null)
			{
				foreach (AwardItem item in tTA.m_TeacherAwardItemList)
				{
					LevelUpReportData.ListItemParam listItemParam = new LevelUpReportData.ListItemParam(item);
					list.Add(listItemParam);
					if (tFlg && item.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
					{
						tFlg = false;
						ItemData tIdata = ItemDataManager.Get(item.target_value);
						tItemName = tIdata.name;
					}
				}
			}

			string msg = GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP03").Fmt(tItemName);
			return new LevelUpReportData(LevelUpReportData.ReportType.TeacherAwardItem, msg,  list);
		}
		return null;
	}

	/// <summary>
	/// This overload has no level argument and builds the TeacherEnd entry instead of an award.
	/// </summary>
	public static LevelUpReportData CreateLevelUpTeacherAward()
	{
		string text = GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP04");
		return new LevelUpReportData(LevelUpReportData.ReportType.TeacherEnd, text, null);
	}

	public static LevelUpReportData CreateLevelUpAbroadRelease()
	{
		string text = GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP05");
		return new LevelUpReportData(LevelUpReportData.ReportType.AbroadRelease, text, null);
	}

	public static LevelUpReportData CreateLevelUpTeacherRelease()
	{
		string text = GameStateManager.GetAssistantMessage("MSG_CLUBLEVELUP_S_LEVELUP07");
		return new LevelUpReportData(LevelUpReportData.ReportType.TeacherRelease, text, null);
	}

	public static LevelUpReportData CreateLevelUpGrowStadium(int old_stadium_type, int new_stadium_type)
	{
		// The message key is built from the new type: type 3 reads "STADIUM_LEVEL_UP_COMMENT_3".
		string text = GameStateManager.GetAssistantMessage("STADIUM_LEVEL_UP_COMMENT_{0}".Fmt(new_stadium_type));
		return new LevelUpReportData(LevelUpReportData.ReportType.GrowStadium, text, old_stadium_type, new_stadium_type);
	}

	/// <summary>
	/// One display row. Each constructor fills only its own group of fields (footballer progress,
	/// item id and count, or award item), and the rest keep their default zero or null values.
	/// </summary>
	public class ListItemParam
	{
		public long m_Id;
		public string m_Name;
		public int m_OldLevel;
		public int m_NewLevel;
		public long m_OldExperience;
		public long m_Experience;
        public int m_OldLevelExperience;
        public int m_LevelExperience;
		public int m_ItemId;
		public int m_ItemCount;

		public AwardItem m_AwardItem;
		public bool m_IsSingle;
		public int m_LimitBreak;

		public ListItemParam(long id, string name, int oldLevel, int newLevel, long oldExperience, long experience, 
        int old_level_experience, int level_experience, bool isSingle, int limit_break)
		{
			this.m_Id = id;
			this.m_Name = name;
			this.m_OldLevel = oldLevel;
			this.m_NewLevel = newLevel;
			this.m_OldExperience = oldExperience;
			this.m_Experience = experience;
            this.m_OldLevelExperience = old_level_experience;
            this.m_LevelExperience = level_experience;
			this.m_IsSingle = isSingle;
			this.m_LimitBreak = limit_break;
		}

		public ListItemParam(int itemId, int itemCount)
		{
			this.m_ItemId = itemId;
			this.m_ItemCount = itemCount;
		}

		public ListItemParam(AwardItem awardItem)
		{
			// The stored AwardItem is a new instance built from the argument through its
			// constructor.
			this.m_AwardItem = new AwardItem(awardItem);
		}
	}
}
