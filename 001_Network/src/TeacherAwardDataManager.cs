/// <summary>
/// 師弟の報酬のマスター
/// </summary>
public class TeacherAwardDataManager : DataBase.ManagerBase<TeacherAwardDataManager, TeacherAwardData>
{
	public TeacherAwardDataManager() : base("teacher_awards", 1, false, false, false)
	{
	}

	/// <summary>師匠の次の報酬（弟子の人数が count を超えて最初に届くもの）。無ければ null</summary>
	public static TeacherAwardData GetTeacherAward(int student_total_count)
	{
		return getNext(TeacherAwardData.AwardType.TEACHER, student_total_count);
	}

	/// <summary>弟子の次の報酬（レベルが level を超えて最初に届くもの）。無ければ null</summary>
	public static TeacherAwardData GetDiscipleAward(int level)
	{
		return getNext(TeacherAwardData.AwardType.DISCIPLE, level);
	}

	/// <summary>このレベルに達した時の弟子の報酬。無ければ null</summary>
	public static TeacherAwardData GetNowLevelDiscipleAward(int level)
	{
		// Returns the first match in AllData order.
		foreach (var data in AllData)
		{
			if (data.award_type == TeacherAwardData.AwardType.DISCIPLE && data.award_value == level)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>応援の報酬。無ければ null</summary>
	public static TeacherAwardData GetCheerAward()
	{
		foreach (var data in AllData)
		{
			// Takes the first CHEER row, even if there are several.
			if (data.award_type == TeacherAwardData.AwardType.CHEER)
			{
				return data;
			}
		}
		return null;
	}

	private static TeacherAwardData getNext(TeacherAwardData.AwardType type, int value)
	{
		TeacherAwardData next = null;
		foreach (var data in AllData)
		{
			// Keeps the smallest award_value strictly above value. Example: teacher rows 1, 3 and
			// 5 with count 3 give the row for 5; count 5 gives null.
			if (data.award_type == type && data.award_value > value && (next == null || data.award_value < next.award_value))
			{
				next = data;
			}
		}
		return next;
	}
}
