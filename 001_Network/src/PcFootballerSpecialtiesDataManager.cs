/*
 * Comparison helpers for sorting specialties by their seq value.
 */
using UnityEngine;
using DataBase;

public class PcFootballerSpecialtiesDataManager : ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>
{
  public PcFootballerSpecialtiesDataManager() : base("pc_footballer_specialties", 1, false, false, false)
  {

  }

  /// <summary>
  /// Resolves both ids through Get and defers to the row overload.
  /// </summary>
  public static int ComparePriority(int _id1, int _id2)
  {
    PcFootballerSpecialtiesData a = PcFootballerSpecialtiesDataManager.Get(_id1);
    PcFootballerSpecialtiesData b = PcFootballerSpecialtiesDataManager.Get(_id2);

    return ComparePriority( a, b );
  }

  /// <summary>
  /// Orders by seq, highest first. Seq 5 against 3 gives -2, so _a sorts first. A null row counts
  /// as seq 0.
  /// </summary>
  public static int ComparePriority(PcFootballerSpecialtiesData _a, PcFootballerSpecialtiesData _b)
  {
    int a = 0;
    int b = 0;

    if (_a != null)
    {
      a = _a.seq;
    }

    if (_b != null)
    {
      b = _b.seq;
    }

    return b - a;
  }
}
