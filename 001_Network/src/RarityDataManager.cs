/*
 * Makes rarity rows available and adds no lookups of its own.
 */
using UnityEngine;
using DataBase;

public class RarityDataManager : ManagerBase<RarityDataManager, RarityData>
{
  public RarityDataManager() : base("rarities", 1, false, false, false)
  {

  }
}
