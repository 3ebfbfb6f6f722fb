/*
 * Exposes phase rows; MakeList returns them in a newly built array.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class PhasesDataManager : ManagerBase<PhasesDataManager, PhasesData>
{
  public PhasesDataManager() : base("phases", 1, false, false, true)
  {

  }

  public static PhasesData[] MakeList()
  {
    List<PhasesData> list = new List<PhasesData>();

    foreach (PhasesData dto in PhasesDataManager.AllData)
    {
      list.Add(dto);
    }

    return list.ToArray();
  }
}
