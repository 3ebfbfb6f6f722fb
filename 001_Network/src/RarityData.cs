/*
 * Row pairing a rarity id with its ability_cap.
 */
using UnityEngine;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class RarityData : DataBase.DataBasis
{
  public readonly int id;
  public readonly int ability_cap;

  private RarityData() { }

  protected RarityData(SerializationInfo info, StreamingContext context)
  {
    SerializeHelper.Constructor(this, info, context);
  }
}
