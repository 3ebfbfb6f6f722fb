/// <summary>海外留学マネージャー</summary>
public class AbroadTrainingDataManager : DataBase.ManagerBase<AbroadTrainingDataManager, AbroadTrainingData>
{
	/// <summary>
	/// Same ManagerBase arguments as the ability allocation manager, except that the last flag is
	/// true.
	/// </summary>
	public AbroadTrainingDataManager():base("abroad_trainings", 1, false, false, true){}
}
