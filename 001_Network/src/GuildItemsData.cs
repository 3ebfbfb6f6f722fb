/*
 * Describes a guild item and loads its artwork from locally stored asset bundles, choosing the
 * bundle by category. LoadImage, which LoadIcon simply forwards to, builds a bundle name from
 * assetbundle_no and loads the asset named by image. LoadTexture builds a name from
 * texture_assetbundle_no and loads texture_name. Only UNIFORM and EMBLEM resolve an image bundle,
 * and only UNIFORM resolves a texture bundle. Any other category returns null without calling the
 * loader. The manager offers a filtered list ordered by seq and the id lookup that the initial
 * item stacks code relies on.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GuildItemsData : DataBase.DataBasis
{
	#region member
	/// <summary>
	/// Each format string is completed with a bundle number. For example, assetbundle_no 3 gives
	/// "avataricon_guild3" for uniforms or "emblem_guild3" for emblems.
	/// </summary>
	public readonly static string IMAGE_AVATAR_BUNDLE_NAME = "avataricon_guild{0}";
	public readonly static string IMAGE_EMBLEM_BUNDLE_NAME = "emblem_guild{0}";
	public readonly static string TEXTURE_AVATAR_BUNDLE_NAME = "avatartexture_guild{0}";
	public readonly int id = 0;
	/** 名称 */
	public readonly string name = null;
	/** category */
	public readonly int category = 0;
	/** description */
	public readonly string description = null;
	/** image */
	public readonly string image = null;
	/** seq */
	public readonly int seq = 0;
	/** avatar_part_type */
	public readonly int avatar_part_type = 0;
	/** avatar_player_type */
	public readonly int avatar_player_type = 0;
	/** avatar_shirt_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_shirt_id = 0;
	/** avatar_shirt_color_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_shirt_color_id = 0;
	/** avatar_pants_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_pants_id = 0;
	/** avatar_pants_color_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_pants_color_id = 0;
	/** avatar_socks_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_socks_id = 0;
	/** avatar_socks_color_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_socks_color_id = 0;
	/** avatar_shoes_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_shoes_id = 0;
	/** avatar_shoes_color_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_shoes_color_id = 0;
	/** avatar_gloves_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_gloves_id = 0;
	/** avatar_gloves_color_id */
	[NonSerialized, JsonNonSerialized]
	public readonly int avatar_gloves_color_id = 0;
	/** avatar_number_id */
	public readonly int avatar_number_id = 0;
	/** assetbundle_no */
	public readonly int assetbundle_no = 0;
	/** texture_assetbundle_no */
	public readonly string texture_assetbundle_no = null;
	/** texture_name */
	public readonly string texture_name = null;

	#endregion member

	public GuildItemsData()
	{
	}

	protected GuildItemsData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Casts the stored int straight to the enum, so values outside the enum's defined members pass
	/// through unchanged.
	/// </summary>
	public GuildItemCategory GetCategory()
	{
		return (GuildItemCategory)category;
	}

	public GuildItemAvatarPartsType GetPartsType()
	{
		return (GuildItemAvatarPartsType)avatar_part_type;
	}

	public GuildItemAvatarPlayerType GetPlayerType()
	{
		return (GuildItemAvatarPlayerType)avatar_player_type;
	}

	public Texture LoadIcon()
	{
		return LoadImage();
	}

	public Texture LoadImage()
	{
		// Stays empty when the category matches neither case, which skips the bundle load below
		// and leaves the result null.
		string assetBundleName = string.Empty;
		Texture tex = null;
		AssetBundle bundle = null;
		
		switch (GetCategory())
		{
		case GuildItemCategory.UNIFORM:
			assetBundleName = string.Format(IMAGE_AVATAR_BUNDLE_NAME, assetbundle_no);
			break;
		case GuildItemCategory.EMBLEM:
			assetBundleName = string.Format(IMAGE_EMBLEM_BUNDLE_NAME, assetbundle_no);
			break;
		}
		
		if( !string.IsNullOrEmpty(assetBundleName) ) {
			// If the bundle is not available locally, tex stays null. The image field names the
			// asset inside the bundle, and the as-cast yields null if that asset is not a Texture.
			bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetBundleName);
			if (bundle != null) {
				tex = bundle.LoadAsset(image, typeof(Texture)) as Texture;
			}
		}
		
		return tex;
	}
	
	public Texture LoadTexture()
	{
		string assetBundleName = string.Empty;
		Texture tex = null;
		
		switch (GetCategory())
		{
		case GuildItemCategory.UNIFORM:
			// Formats with the string field texture_assetbundle_no, so "2" gives
			// "avatartexture_guild2". EMBLEM leaves the name empty, so emblems get no texture and
			// return null.
			assetBundleName = string.Format(TEXTURE_AVATAR_BUNDLE_NAME, texture_assetbundle_no);
			break;
		case GuildItemCategory.EMBLEM:
			break;
		}
		
		if( !string.IsNullOrEmpty(assetBundleName) ) {
			AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetBundleName);
			if (bundle != null) {
				tex = bundle.LoadAsset(texture_name, typeof(Texture)) as Texture;
			}
		}
		
		return tex;
	}
}

public class GuildItemsDataManager
	: DataBase.ManagerBase<GuildItemsDataManager, GuildItemsData>
{
	public GuildItemsDataManager()
		: base("guild_items", 1, false, false, true)
	{
	}
	
	/// <summary>
	/// Applies the same category, parts and player filter as the initial item stacks lists, but
	/// directly to the items. It returns an array in ascending seq order.
	/// </summary>
	public static GuildItemsData[] MakeList(int category = -1, int parts = 0, int player = 0)
	{
		List<GuildItemsData> list = new List<GuildItemsData>();
		
		foreach (GuildItemsData data in GuildItemsDataManager.AllData) {
			if( category == -1 || (data.category == category && (parts == 0 || data.avatar_part_type == parts) && (category != 1 || data.avatar_player_type == player))) {
				list.Add(data);
			}
		}

		list.Sort(delegate(GuildItemsData a, GuildItemsData b) {
			return a.seq  - b.seq;
		});

		return list.ToArray();
	}

	/// <summary>
	/// 指定IDのデータを返します
	/// </summary>
	public static GuildItemsData Get(int id)
	{
		// Scans every item on each call. The first match wins, and null means no item has this id.
		foreach( GuildItemsData data in GuildItemsDataManager.AllData ) {
			if (data.id == id) {
				return data;
			}
		}
		
		return null;
	}
}
