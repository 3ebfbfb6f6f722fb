/*
 * Manager for passive skill pattern rows, registered under "passive_skill_patterns".
 */
using DataBase;

public class PassiveSkillPatternDataManager : ManagerBase<PassiveSkillPatternDataManager, PassiveSkillPatternData>
{
	public PassiveSkillPatternDataManager()
		: base("passive_skill_patterns", 1, false, false, false) {}
}
