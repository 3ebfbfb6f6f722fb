/// <summary>
/// Loads the daily_training_schedules table with no extra behavior.
/// </summary>
public class DailyTrainingScheduleDataManager : DataBase.ManagerBase<DailyTrainingScheduleDataManager, DailyTrainingScheduleData>
{
	public DailyTrainingScheduleDataManager() : base("daily_training_schedules")
	{
	}
}
