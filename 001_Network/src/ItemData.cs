/*
 * Holds one item row and turns its fields into asset lookups. AssetBundleFilename picks a bundle
 * name format from the category and fills in assetbundle_no. LoadIcon loads that bundle through
 * AssetBundleLoader and takes the image asset from it; TextureAssetBundleFilename and LoadTexture
 * do the same for the avatar texture bundle. For avatar categories, the SetUniformItem and
 * SetupUniform pairs copy the item's id into the slot for its part, and SetupUniform also copies
 * its color and number ids. Each array overload first picks the entry for avatar_player_type and
 * passes it to the single-object overload.
 */
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Ionic.Zip;
using System.Runtime.Serialization;
using MiniJSON;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class ItemData : DataBase.DataBasis
{
	public static readonly string	RESOURCE_TEXTURE_PATH = "Item/";
	/// <summary>
	/// Bundle name formats used by AssetBundleFilename and LoadTexture. The {0} is replaced with a
	/// bundle number, so EMBLEM_BUNDLE_NAME with 12 gives "emblem12".
	/// </summary>
	public static readonly string	ITEM_BUNDLE_NAME = "item{0}";
	public static readonly string	AVATAR_ICON_BUNDLE_NAME = "avataricon{0}";
	public static readonly string	AVATAR_TEXTURE_BUNDLE_NAME = "avatartexture{0}";
	public static readonly string	EMBLEM_BUNDLE_NAME = "emblem{0}";
	public static readonly string	ITEM_COACH_BUNDLE_NAME = "item_coach{0}";
	public static readonly string	ASSISTANT_ICON_BUNDLE_NAME = "item_assistant{0}";
	public static readonly string	ITEM_MENTAL_BUNDLE_NAME = "item_mental{0}";

	public readonly int id;
	public readonly string name;
	public readonly ItemCategoryId category;
	public readonly int rarity_id;
	/// <summary>
	/// Not readonly because AfterSetup rewrites it in place.
	/// </summary>
	public string description;
	public readonly string image;
	/// <summary>
	/// Number put into the category's bundle name format by AssetBundleFilename.
	/// </summary>
	public readonly int assetbundle_no;
	public readonly int max_stack;
	public readonly int other_can_present;
	public readonly int other_can_trade;
	public readonly int can_send_guild_box;
	public readonly int can_sell;
	public readonly int sell_price;
	public readonly int seq;
	public readonly int is_my_gacha_ticket;
	public readonly int substitute_item_id;

	/// <summary>
	/// avatar_part_type picks the field that SetUniformItem and SetupUniform write. The numeric
	/// value of avatar_player_type is the index into their per-player-type arrays.
	/// </summary>
	public readonly ItemAvatarPartType avatar_part_type;
	public readonly PlayerAvatarType avatar_player_type;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_shirt_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_shirt_color_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_pants_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_pants_color_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_socks_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_socks_color_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_shoes_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_shoes_color_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_gloves_id;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int avatar_gloves_color_id;
	/// <summary>
	/// Copied into the uniform's number_id only when the part is a shirt.
	/// </summary>
	public readonly int avatar_number_id;
	public readonly string texture_name = null;
	/// <summary>
	/// Bundle number for AVATAR_TEXTURE_BUNDLE_NAME, used by TextureAssetBundleFilename and
	/// LoadTexture; texture_name is the asset loaded from that bundle.
	/// </summary>
	public readonly int texture_assetbundle_no;
	public readonly string coach_model_name;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly string coach_head_name;
	public readonly int coach_assetbundle_no;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly string jersey_texture_name;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int jersey_assetbundle_no;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly string skin_texture_name;
	[System.NonSerializedAttribute][JsonNonSerializedAttribute]
	public readonly int skin_assetbundle_no;
	public readonly string mental_trainer_model_name;
	public readonly int mental_trainer_assetbundle_no;
	public readonly int awake_point;
	public readonly int sell_result_item_id;


	/// <summary>
	/// Private parameterless constructor: code outside the class cannot create rows with new.
	/// </summary>
	private ItemData() {}

	/// <summary>
	/// Has the signature of the ISerializable deserialization constructor and hands all field
	/// filling to SerializeHelper.Constructor.
	/// </summary>
	protected ItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		// Runs the base hook first, then replaces each literal backslash-n pair with a newline.
		// Stored text with a backslash and an n between A and B therefore shows as two lines. A
		// null description is left as is.
		if (description != null)
		{
			description = description.Replace("\\n", "\n");
		}
	}

	public string AssetBundleFilename()
	{
		string format;

		// AVATAR and SCOUT_AVATAR share the avatar icon format, and the four STATUS_RESET
		// categories share the mental format. Every other category, including any not listed,
		// falls back to ITEM_BUNDLE_NAME.
		switch (category)
		{
			case ItemCategoryId.EMBLEM:
				format = EMBLEM_BUNDLE_NAME;
				break;

			case ItemCategoryId.AVATAR:
			case ItemCategoryId.SCOUT_AVATAR:
				format = AVATAR_ICON_BUNDLE_NAME;
				break;

			case ItemCategoryId.COACH:
				format = ITEM_COACH_BUNDLE_NAME;
				break;

			case ItemCategoryId.ASSISTANT:
				format = ASSISTANT_ICON_BUNDLE_NAME;
				break;

			case ItemCategoryId.STATUS_RESET:
			case ItemCategoryId.STATUS_RESET6:
			case ItemCategoryId.STATUS_RESET5:
			case ItemCategoryId.STATUS_RESET4:
				format = ITEM_MENTAL_BUNDLE_NAME;
				break;
			default:
				format = ITEM_BUNDLE_NAME;
				break;
		}

		// Example: a COACH item with assetbundle_no 4 yields "item_coach4".
		return string.Format(format, assetbundle_no);
	}

	public Texture LoadIcon()
	{
		AssetBundle bundle = null;
		Texture	tex = null;

		AssetBundleLoader abl = AssetBundleLoader.mInstance;
		// Without a loader instance the bundle stays null, and the method returns null without
		// loading anything.
		if(abl != null)
		{
			string format = AssetBundleFilename();
			bundle = abl.LoadAssetBundleFromLocal(format);
		}
		if (bundle != null)
		{
			// アイコン画像読み込み
			Sprite spr = bundle.LoadAsset(image, typeof(Sprite)) as Sprite;
			// The image is tried as a Sprite first. When it is found, its texture is kept and only
			// the Sprite object is unloaded through Resources.UnloadAsset.
			if (spr)
			{
				tex = spr.texture;
				Resources.UnloadAsset(spr);
			}
			else
			{
				// Otherwise the same name is loaded as a plain Texture; the result is null when
				// the bundle holds neither.
				tex = bundle.LoadAsset(image, typeof(Texture)) as Texture;
			}
		}
		return tex;
	}

	/// <summary>
	/// ユニフォームが指定されていると、テクスチャが入っているアセットバンドルのファイル名を返す
	/// </summary>
	public string TextureAssetBundleFilename()
	{
		string file_name = null;
		// Only AVATAR gets a name; SCOUT_AVATAR and every other category return null.
		if (category == ItemCategoryId.AVATAR)
		{
			file_name = string.Format(AVATAR_TEXTURE_BUNDLE_NAME, texture_assetbundle_no);
		}
		return file_name;
	}

	// Texture参照取得
	public Texture LoadTexture()
	{
		AssetBundle bundle = null;
		Texture tex = null;

		// AssetBundleよみこみ
		bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(string.Format(AVATAR_TEXTURE_BUNDLE_NAME, texture_assetbundle_no));
		// Returns null when the bundle or the texture_name asset is not found.
		if (bundle != null)
		{
			tex = bundle.LoadAsset(texture_name, typeof(Texture)) as Texture;
		}

		return tex;
	}

	/// <summary>
	/// ユニフォームセットに、今の服をセットする
	/// </summary>
	public void SetUniformItem(ref UniformItemSet[] itemsets)
	{
		PlayerAvatarType playerAvatarType = this.avatar_player_type;
		// The player type's numeric value is the array index. A null array, an index at or past
		// the end, or a null slot means nothing is written. UniformItemSet is compared with null,
		// so it is a reference type, and writes through the local copy reach the object held in
		// the array.
		if (itemsets != null && (int)playerAvatarType < itemsets.Length && itemsets[(int)playerAvatarType] != null)
		{
			UniformItemSet itemset = itemsets[(int)playerAvatarType];
			this.SetUniformItem(ref itemset);
		}
	}

	/// <summary>
	/// ユニフォームアイテムをセットする
	/// </summary>
	/// <param name="itemset"></param>
	public void SetUniformItem(ref UniformItemSet itemset)
	{
		// The category check comes before the null check, so a non-avatar item throws even when
		// itemset is null.
		if (this.category != ItemCategoryId.AVATAR
			&& this.category != ItemCategoryId.SCOUT_AVATAR)
		{
			throw new System.Exception("not avatar id=" + id);
		}

		if (itemset != null)
		{
			// Each part writes this item's id into its own field and leaves the other parts
			// untouched; any part type outside the five throws.
			switch (avatar_part_type)
			{
				case ItemAvatarPartType.SHIRT:
					itemset.shirt_item_id = id;
					break;

				case ItemAvatarPartType.TROUSERS:
					itemset.pants_item_id = id;
					break;

				case ItemAvatarPartType.SOCKS:
					itemset.socks_item_id = id;
					break;

				case ItemAvatarPartType.SHOES:
					itemset.shoes_item_id = id;
					break;

				case ItemAvatarPartType.GLOVE:
					itemset.gloves_item_id = id;
					break;

				default:
					throw new System.Exception("wrong avatar_part_type=" + avatar_part_type + " id=" + id);
			}
		}
	}

	/// <summary>
	///ユニフォームInfoクラスにユニフォームを適用
	/// </summary>
	public void SetupUniform(ref UniformAvatarInfomation[] uniforms)
	{
		PlayerAvatarType playerAvatarType = this.avatar_player_type;
		// Uses the same slot choice and skip rules as the array overload of SetUniformItem.
		if (uniforms != null && (int)playerAvatarType < uniforms.Length && uniforms[(int)playerAvatarType] != null)
		{
			UniformAvatarInfomation uniform = uniforms[(int)playerAvatarType];
			this.SetupUniform(ref uniform);
		}
	}

	/// <summary>
	///ユニフォームInfoクラスにユニフォームを適用
	/// </summary>
	/// <param name="uniform"></param>
	public void SetupUniform(ref UniformAvatarInfomation uniform)
	{
		// Same category check as SetUniformItem; it throws even for a null uniform.
		if (this.category != ItemCategoryId.AVATAR
			&& this.category != ItemCategoryId.SCOUT_AVATAR)
		{
			throw new System.Exception("not avatar id=" + id);
		}

		if (uniform != null)
		{
			// Besides the id, each part copies its own color id, and the shirt also carries the
			// number id. Any other part type throws.
			switch (avatar_part_type)
			{
				case ItemAvatarPartType.SHIRT:
					uniform.shirt_id = id;
					uniform.shirt_color_id = this.avatar_shirt_color_id;
					uniform.number_id = this.avatar_number_id;
					break;

				case ItemAvatarPartType.TROUSERS:
					uniform.pants_id = id;
					uniform.pants_color_id = this.avatar_pants_color_id;
					break;

				case ItemAvatarPartType.SOCKS:
					uniform.socks_id = id;
					uniform.socks_color_id = this.avatar_socks_color_id;
					break;

				case ItemAvatarPartType.SHOES:
					uniform.shoes_id = id;
					uniform.shoes_color_id = this.avatar_shoes_color_id;
					break;

				case ItemAvatarPartType.GLOVE:
					uniform.gloves_id = id;
					uniform.gloves_color_id = this.avatar_gloves_color_id;
					break;

				default:
					throw new System.Exception("wrong avatar_part_type=" + avatar_part_type + " id=" + id);
			}
		}
	}
}
