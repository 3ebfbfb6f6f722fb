/*
 * Exposes present reason rows; MakeList copies them into a new array on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class PresentReasonsDataManager : ManagerBase<PresentReasonsDataManager, PresentReasonsData>
{
  public PresentReasonsDataManager() : base("present_reasons", 1, false, false, true)
  {

  }

  public static PresentReasonsData[] MakeList()
  {
    List<PresentReasonsData> list = new List<PresentReasonsData>();

    foreach (PresentReasonsData dto in PresentReasonsDataManager.AllData)
    {
      list.Add(dto);
    }

    return list.ToArray();
  }
}
