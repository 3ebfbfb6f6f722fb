using DataBase;


public class RegulationDataManager : DataBase.ManagerBase<RegulationDataManager, RegulationData>
{
	public RegulationDataManager() : base (
		_table_name:"regulations", 
		_schema:2, 
		_is_multi_byte:false,
		_has_array_data:false,
		_is_gzip:true) {}
}
