/*
 * Holds one nationality row, filled through SerializeHelper. It can also load that nationality's
 * flag image from a local asset bundle, where assetbundle_no picks the bundle and image names the
 * asset.
 */
using System;
using System.Runtime.Serialization;
using DataBase;
using UnityEngine;

[Serializable]
public class NationalityData : DataBasis
{
	/// <summary>
	/// Format pattern for the flag bundle name; {0} is filled with assetbundle_no.
	/// </summary>
	public static readonly string FLAG_BUNDLE_NAME = "flag{0}";

	public readonly int id;
	public readonly int region_id;
	public readonly string image;
	public readonly int assetbundle_no;
	public readonly string name;
	public readonly string short_name;
	public readonly int seq;
	public readonly string home_uniform_image;
	public readonly string away_uniform_image;
	public readonly int choice_flag;
	public readonly int sort_flag;

	private NationalityData() { }
	protected NationalityData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// 国旗アイコンを読み込む
	/// </summary>
	public Texture LoadIcon()
	{
		AssetBundle asset_bundle = null;
		Texture icon = null;

		// アセットバンドルから国旗画像を探す
		asset_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(FLAG_BUNDLE_NAME.Fmt(assetbundle_no));
		if (asset_bundle != null)
		{
			// The asset is tried as a Sprite first, keeping its texture and unloading the Sprite
			// object, then as a plain Texture. The result is null when the bundle is missing or
			// neither load finds the asset.
			Sprite tmp = asset_bundle.LoadAsset(image, typeof(Sprite)) as Sprite;
			if (tmp != null)
			{
				icon = tmp.texture;
				Resources.UnloadAsset(tmp);
			}
			else
			{
				Texture texture = asset_bundle.LoadAsset(image, typeof(Texture)) as Texture;
				if (texture != null)
				{
					icon = texture;
				}
			}
			
		}

		return icon;
	}
}
