/*
 * Lookups over phase group rows keyed by hometown.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class PhaseGroupsDataManager : ManagerBase<PhaseGroupsDataManager, PhaseGroupsData>
{
  public PhaseGroupsDataManager() : base("phase_groups", 1, false, false, false)
  {

  }

  /// <summary>
  /// The array is built fresh on each call, but the rows in it are the table's own objects.
  /// </summary>
  public static PhaseGroupsData[] MakeList()
  {
    List<PhaseGroupsData> list = new List<PhaseGroupsData>();

    foreach (PhaseGroupsData dto in PhaseGroupsDataManager.AllData)
    {
      list.Add(dto);
    }

    return list.ToArray();
  }

  /// <summary>
  /// Returns the first row for the hometown, or null.
  /// </summary>
  public static PhaseGroupsData GetData(int _hometown_id)
  {
    foreach (PhaseGroupsData dto in PhaseGroupsDataManager.AllData)
    {
      if (dto.hometown_id == _hometown_id)
      {
        return dto;
      }
    }

    return null;
  }

  /// <summary>
  /// Returns -1 when no row matches or _phase_type is not PHASE_1 to PHASE_5. The loop does not
  /// stop at a match, so if several rows share a hometown, the last one wins.
  /// </summary>
  public static int GetPhaseId(int _phase_type, int _hometown_id)
  {
    int ret = -1;

    foreach (PhaseGroupsData dto in PhaseGroupsDataManager.AllData)
    {
      if (dto.hometown_id == _hometown_id)
      {
        switch ((PHASE_TYPE)_phase_type)
        {
          case PHASE_TYPE.PHASE_1:
            ret = dto.phase_id1;
            break;
          case PHASE_TYPE.PHASE_2:
            ret = dto.phase_id2;
            break;
          case PHASE_TYPE.PHASE_3:
            ret = dto.phase_id3;
            break;
          case PHASE_TYPE.PHASE_4:
            ret = dto.phase_id4;
            break;
          case PHASE_TYPE.PHASE_5:
            ret = dto.phase_id5;
            break;
        }
      }
    }

    return ret;
  }
}
