/*
 * Manager for passive skill rows, registered under "passive_skills".
 */
using DataBase;

public class PassiveSkillDataManager : ManagerBase<PassiveSkillDataManager, PassiveSkillData>
{
	public PassiveSkillDataManager()
		: base("passive_skills", 1, false, false, true) {}
}
