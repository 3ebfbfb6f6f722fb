/*
 * Per-region settings row covering name, country code, language, time zone and correction,
 * publisher, asset quality, and network retry and timeout values.
 */
using UnityEngine;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class RegionData : DataBase.DataBasis
{
  /// <summary>publisher の値（0:Miladex 2:apple 50:Miladex android）</summary>
  public enum PublisherType
  {
    Miladex = 0,
  }

  public readonly int id;
  public readonly string name;
  public readonly string country_code;
  public readonly int time_correction;
  /// <summary>
  /// Stored as a plain int, so compare it with (int)PublisherType values.
  /// </summary>
  public readonly int publisher;
  public readonly int language_id;
  public readonly int assistant_item_id;
  public readonly int use_agreement_version;
  public readonly string time_zone_name;
  public readonly int asset_quality;
  public readonly int retry_count;
  public readonly int timeout_read_write;
  public readonly int timeout_open_stream;

  private RegionData() { }

  protected RegionData(SerializationInfo info, StreamingContext context)
  {
    SerializeHelper.Constructor(this, info, context);
  }
}
