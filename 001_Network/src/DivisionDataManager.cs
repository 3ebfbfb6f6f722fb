/// <summary>
/// Loads the divisions table into DivisionData rows with no extra setup.
/// </summary>
public class DivisionDataManager : DataBase.ManagerBase<DivisionDataManager, DivisionData>
{
	public DivisionDataManager() : base("divisions")
	{
	}
}
