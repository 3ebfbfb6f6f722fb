/*
 * Lookup helpers over the loaded footballer rows, plus a display-width count for names.
 */
using UnityEngine;
using System.Text.RegularExpressions;

using DataBase;

public class PcFootballerDataManager : ManagerBase<PcFootballerDataManager, PcFootballerData>
{
  public PcFootballerDataManager() : base("pc_footballers", 1, false, false, true)
  {

  }

  public override void AfterSetup()
  {
  }

  /// <summary>
  /// Counts width per UTF-16 char: ASCII letters, digits and symbols count 1, halfwidth katakana
  /// count 1, and any other char counts 2. For example, "Ab字" gives 4, and null gives 0.
  /// </summary>
  public static int GetNameLength(string name)
  {
    int length = 0;

    if (name != null)
    {
      for (int i = 0; i < name.Length; ++i)
      {
        string str = @name.Substring(i, 1);
        if(Regex.Match(str, "^[a-zA-Z0-9!-/:-@[-`{-~]+$").Success)
        {
          length += 1;
        }
        else if(Regex.Match(str, "^[ｦ-ﾟ]+$").Success)
        {
          length += 1;
        }
        else
        {
          length += 2;
        }
      }
    }

    return length;
  }

  /// <summary>
  /// Linear scan of AllData that returns the first row with that id, or null.
  /// </summary>
  public static PcFootballerData GetPcFootBaller(int footballer_id)
  {

    foreach (PcFootballerData dto in PcFootballerDataManager.AllData)
    {
      if (dto.id == footballer_id)
      {
        return dto;
      }
    }
    return null;
  }
}
