/*
 * Row holding a phase's name and its time_correction value.
 */
using UnityEngine;
using System.Runtime.Serialization;
using DataBase;
using System;

[System.Serializable]
public class PhasesData : DataBase.DataBasis
{
  public readonly int id;
  public readonly int time_correction;
  public readonly string name;

  private PhasesData() { }

  protected PhasesData(SerializationInfo info, StreamingContext context)
  {
    SerializeHelper.Constructor(this, info, context);
  }
}
