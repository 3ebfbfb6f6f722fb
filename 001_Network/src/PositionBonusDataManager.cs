/*
 * Finds bonus rows by position, as either a single row or all matches.
 */
using System.Collections.Generic;
using DataBase;

public class PositionBonusDataManager : ManagerBase<PositionBonusDataManager, PositionBonusData>
{
  public PositionBonusDataManager() : base("position_bonuses", 1, false, false, false)
  {

  }

  /// <summary>
  /// Returns only the first match, or null.
  /// </summary>
  public static PositionBonusData GetConstantData(int position_id)
  {
    foreach (PositionBonusData dto in PositionBonusDataManager.AllData)
    {
      if (dto.position_id == position_id)
      {
        return dto;
      }
    }

    return null;
  }

  /// <summary>
  /// Returns every matching row in AllData order. It gives null rather than an empty array when
  /// none match, so callers must check for it.
  /// </summary>
  public static PositionBonusData[] GetBonusData(int position_id)
  {
    List<PositionBonusData> ret_data = new List<PositionBonusData>();

    foreach (PositionBonusData dto in PositionBonusDataManager.AllData)
    {
      if (dto.position_id == position_id)
      {
        ret_data.Add(dto);
      }
    }

    if (ret_data.Count == 0)
    {
      return null;
    }
    return ret_data.ToArray();
  }

}
