/*
 * Row, keyed by position_id, holding one float for each of twelve outfield abilities; no keeper
 * abilities appear.
 */
using UnityEngine;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class PositionBonusData : DataBase.DataBasis
{
  public readonly int id;
  /// <summary>
  /// Several rows may share a position_id; GetBonusData returns all of them.
  /// </summary>
  public readonly int position_id;
  public readonly float finish;
  public readonly float heading;
  public readonly float control;
  public readonly float assist;
  public readonly float vision;
  public readonly float defense;
  public readonly float tackle;
  public readonly float kick_power;
  public readonly float kick_accuracy;
  public readonly float speed;
  public readonly float toughness;
  public readonly float stamina;

  private PositionBonusData() { }

  protected PositionBonusData(SerializationInfo info, StreamingContext context)
  {
    SerializeHelper.Constructor(this, info, context);
  }
}
