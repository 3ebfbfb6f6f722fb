/*
 * One specialty row with two image names. The Load methods fetch those images as Textures from
 * Resources under Common/Window/.
 */
using UnityEngine;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class PcFootballerSpecialtiesData : DataBase.DataBasis
{
  public readonly int id;
  public readonly string name;
  public readonly string short_name_base_image;
  public readonly string full_name_base_image;
  public readonly int seq;
  public readonly int priority;
  public readonly int scout_notification;
  public readonly int awake_limit;

  private PcFootballerSpecialtiesData() { }

  protected PcFootballerSpecialtiesData(SerializationInfo info, StreamingContext context)
  {
    SerializeHelper.Constructor(this, info, context);
  }

	private static readonly string FILE_PATH = "Common/Window/";
  public Texture LoadShortIcon()
  {
    Texture texture = null;
    // Returns null when Resources finds nothing at the path or the asset is not a Texture; the
    // same holds for LoadFullIcon.
    texture = Resources.Load(FILE_PATH + this.short_name_base_image) as Texture;
    return texture;
  }
  public Texture LoadFullIcon()
  {
    Texture texture = null;
    texture = Resources.Load(FILE_PATH + this.full_name_base_image) as Texture;
    return texture;
  }
}
