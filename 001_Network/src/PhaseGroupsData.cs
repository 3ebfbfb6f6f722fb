/*
 * Row linking one hometown to five phase ids, read through PhaseGroupsDataManager.
 */
using UnityEngine;
using System.Runtime.Serialization;
using DataBase;
using System;

[System.Serializable]
public class PhaseGroupsData : DataBase.DataBasis
{
  public readonly int id;
  public readonly int hometown_id;
  public readonly int phase_id1;
  public readonly int phase_id2;
  public readonly int phase_id3;
  public readonly int phase_id4;
  public readonly int phase_id5;

  private PhaseGroupsData() { }

  protected PhaseGroupsData(SerializationInfo info, StreamingContext context)
  {
    SerializeHelper.Constructor(this, info, context);
  }
}
