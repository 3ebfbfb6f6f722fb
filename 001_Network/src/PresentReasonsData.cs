/*
 * Row describing a present reason: its text, a can_gift value and receive_limit_day.
 */
using UnityEngine;
using System.Runtime.Serialization;
using DataBase;
using System;

[System.Serializable]
public class PresentReasonsData : DataBase.DataBasis
{
  public readonly int id;
  public readonly string text;
  public readonly int can_gift;
  public readonly int receive_limit_day;

  private PresentReasonsData() { }

  protected PresentReasonsData(SerializationInfo info, StreamingContext context)
  {
    SerializeHelper.Constructor(this, info, context);
  }
}
