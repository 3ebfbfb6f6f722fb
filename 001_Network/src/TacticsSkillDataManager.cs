/*
 * Master loaded from tactics_skills. FindData scans every row and returns all rows for the skill,
 * or null rather than an empty array when there are none.
 */
using System.Linq;

public class TacticsSkillDataManager : DataBase.ManagerBase<TacticsSkillDataManager, TacticsSkillData>
{
	public TacticsSkillDataManager() : base("tactics_skills", 1, false, false, false)
	{
	}

	/// <summary>スキルの戦術効果（無ければ null）</summary>
	public static TacticsSkillData[] FindData(int skill_id)
	{
		TacticsSkillData[] list = AllData.Where(x => x.skill_id == skill_id).ToArray();
		return list.Length > 0 ? list : null;
	}
}
