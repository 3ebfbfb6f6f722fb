/*
 * Registers the rule table as a plain lookup with no extra queries.
 */
using DataBase;


public class RegulationDataManager : DataBase.ManagerBase<RegulationDataManager, RegulationData>
{
	public RegulationDataManager() : base("regulations", 2, false, false, false) {}
}
