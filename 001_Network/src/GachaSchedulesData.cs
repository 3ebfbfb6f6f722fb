/*
 * Holds one row of the gacha_schedules table and loads the textures its screens show. After the
 * row is filled, AfterSetup turns the pickup_units JSON text into a PickupUnits list and drops the
 * text. Each texture loader first asks AssetBundleLoader for a local bundle. When the bundle or
 * the named asset is missing, it falls back to Resources under GACHA_RESOURCE_PATH. The manager
 * finds a schedule by scanning AllData.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataBase;

#region GachaSchedulesData
[Serializable]
public class GachaSchedulesData : DataBasis
{
	public readonly Int32 id;
	public readonly String name;
	public readonly String image;
	public readonly Int32 image_assetbundle_no;
	public readonly String background_image;
	public readonly Int32 background_image_assetbundle_no;
	/// <summary>
	/// Not readonly, because AfterSetup sets it to null once its JSON has been parsed into
	/// pickup_units_data.
	/// </summary>
	public String pickup_units;
	public readonly Int32 cost_type;
    public readonly Int32 ticket_item_category;
    public readonly Int32 seq;
    public readonly Int32 ex_gacha_type;
    public readonly Int32 step_num;
    public readonly Int32 rare1_amount;
    public readonly Int32 rare2_amount;
    public readonly Int32 rare3_amount;
    public readonly Int32 rare4_amount;
    public readonly Int32 rare5_amount;
    public readonly Int32 rare6_amount;
    public readonly Int32 rare7_amount;
    public readonly Int32 rare7s_amount;
    public readonly Int32 limit_level;
    public readonly Int32 limit_number;
    public readonly Int32 retry_num;
    public readonly Int32 retry_time;
    public readonly String description;
    public readonly Int32 time_zone_type;
    public readonly String start_at;
    public readonly String end_at;

	public GachaSchedulesData():base() { }
	protected GachaSchedulesData( SerializationInfo info, StreamingContext context ):base(info, context) { SerializeHelper.Constructor(this, info, context); }

	/// <summary>
	/// Filled only by AfterSetup and kept out of serialization; stays null when pickup_units was
	/// null.
	/// </summary>
	[NonSerialized]
	public List<PickupUnits> pickup_units_data;

    public static readonly string GACHA_RESOURCE_PATH = "Scene/Scout/Sprite/";
    public static readonly string HISTORY_IMAGE_NAME = "PanelScoutHistory";
    public static readonly string LANGUAGE_BUTTON_SCOUT = "Btn_Scout";
    public static readonly string LANGUAGE_BUTTON_RETRY = "Btn_Retry";
    public static readonly string LANGUAGE_BUTTON_AGAIN = "Btn_Again";

	/// <summary>
	/// Expects pickup_units to be a JSON array of objects holding target_type and target_value. A
	/// null entry or a missing key returns at once: the entries read so far stay in the list and
	/// pickup_units stays set, so the text is cleared only after a full pass.
	/// </summary>
	public override void AfterSetup()
	{
		if (this.pickup_units != null)
		{
			this.pickup_units_data = new List<PickupUnits>();
			IList dstList = (IList)MiniJSON.Json.Deserialize(this.pickup_units);
			if (dstList != null)
			{
				int? tempInt = 0;

				foreach (IDictionary src in dstList)
				{
					var dst = new PickupUnits();
					if (src == null) return;

					tempInt = 0;
					if (!JsonUtility.GetData(src, "target_type", out tempInt)) return; dst.target_type = tempInt ?? default(int);
					tempInt = 0;
					if (!JsonUtility.GetData(src, "target_value", out tempInt)) return; dst.target_value = tempInt ?? default(int);

					pickup_units_data.Add(dst);
				}
			}
			
			this.pickup_units = null;
		}
	}

    public Texture LoadTexture()
    {
        // The bundle file name is a format string; image_assetbundle_no fills its {0}, so the
        // number picks which bundle holds this schedule's panel.
        string filename = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.PANEL);
        AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(string.Format(filename, image_assetbundle_no));
        Texture texture = null; 
        string resource = this.image;
        if (bundle != null)
        {
            texture = bundle.LoadAsset(resource, typeof(Texture)) as Texture;
        }
        // Covers both a missing bundle and a bundle without this asset; if neither source has the
        // texture, Resources.Load gives null.
        if (bundle == null || texture == null)
            texture = Resources.Load<Texture>(GACHA_RESOURCE_PATH + resource);

        return texture;
    }

    /// <summary>
    /// The history panel is shared, so the bundle name is used unformatted and the asset name is
    /// always HISTORY_IMAGE_NAME.
    /// </summary>
    public static Texture LoadHistoryTexture()
    {
        string filename = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.HISTORY_PANEL);
        AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(filename);
        Texture texture = null;
        string resource = HISTORY_IMAGE_NAME;
        if (bundle != null)
        {
            texture = bundle.LoadAsset(resource, typeof(Texture)) as Texture;
        }
        if (bundle == null || texture == null)
            texture = Resources.Load<Texture>(GACHA_RESOURCE_PATH + resource);

        return texture;
    }

    /// <summary>
    /// Same lookup as LoadTexture, but with the BACK_GROUND bundle name,
    /// background_image_assetbundle_no and background_image.
    /// </summary>
    public Texture LoadBackGround()
    {
        string filename = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.BACK_GROUND);
        AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(string.Format(filename, background_image_assetbundle_no));
        Texture texture = null;
        string resource = this.background_image;
        if (bundle != null)
        {
            texture = bundle.LoadAsset(resource, typeof(Texture)) as Texture;
        }
        if (bundle == null || texture == null)
            texture = Resources.Load<Texture>(GACHA_RESOURCE_PATH + resource);

        return texture;
    }

    /// <summary>
    /// filename is the asset name inside the single LANGUAGE bundle, and also the file name under
    /// GACHA_RESOURCE_PATH for the fallback.
    /// </summary>
    public static Texture LoadLanguageTexture(string filename)
    {
        string assetname = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.LANGUAGE);
        AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetname);
        Texture texture = null;
        string resource = filename;
        if (bundle != null)
        {
            texture = bundle.LoadAsset(resource, typeof(Texture)) as Texture;
        }
        if (bundle == null || texture == null)
            texture = Resources.Load<Texture>(GACHA_RESOURCE_PATH + resource);

        return texture;
    }

    /// <summary>
    /// The text stores line breaks as the two characters backslash and n, e.g. "Line1\\nLine2"
    /// comes back split over two lines; null stays null.
    /// </summary>
    public string GetDescription()
    {
        if (this.description == null)
        {
            return null;
        }
        else
        {
            // ※改行文字"\\n"を置き換える（リソース参照）
            return this.description.Replace("\\n", "\n");
        }
    }
}

public class GachaSchedulesDataManager : ManagerBase<GachaSchedulesDataManager, GachaSchedulesData>
{
	public GachaSchedulesDataManager() : base("gacha_schedules", 1, false, false, true) { }

	public override void AfterSetup()
	{
	}

    /// <summary>
    /// Matches on id, not on any group field, and returns the first such row in AllData order, or
    /// null when none exists.
    /// </summary>
    public static GachaSchedulesData GetGachaSchedulesDataWithGroupId(int id)
    {
        foreach (GachaSchedulesData gachaSchedulesData in GachaSchedulesDataManager.AllData)
        {
            if (gachaSchedulesData.id == id)
            {
                return gachaSchedulesData;
            }
        }
        return null;
    }
}
#endregion GachaSchedulesData
