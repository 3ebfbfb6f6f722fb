using System;

public partial class CareerAreaSelect
{
  /// <summary>
  /// Time left until the special (event) area closes. False when the area has no master data or no
  /// closing time; an area already closed gives a remaining time of zero or below.
  /// </summary>
  public bool GetSpecialAreaRemainingTime(out TimeSpan remaining, int area_id)
  {
    remaining = TimeSpan.Zero;
    CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(area_id);
    if (careerAreasData == null || string.IsNullOrEmpty(careerAreasData.end_at))
      return false;
    GameStateManager.IsWithinTheTime(careerAreasData.time_zone_type, careerAreasData.start_at, careerAreasData.end_at, out remaining);
    return true;
  }
}
