/// <summary>
/// Loads the daily_training_advertises table; a lookup by id rebuilds the roster, goalkeeper count
/// and shuffled order on the row before returning it, so each call reshuffles, and a missing id
/// gives null.
/// </summary>
public class DailyTrainingAdvertisesDataManager : DataBase.ManagerBase<DailyTrainingAdvertisesDataManager, DailyTrainingAdvertisesData>
{
	public DailyTrainingAdvertisesDataManager() : base("daily_training_advertises")
	{
	}

	public static DailyTrainingAdvertisesData GetGameSettingData(int _id)
	{
		DailyTrainingAdvertisesData data = Get(_id);
		if (null != data)
		{
			data.SettingDailyTrainingAdvertiseData();
		}
		return data;
	}
}
