/*
 * Banner master record that names an asset bundle and an asset inside it. LoadIcon loads that
 * asset as a texture.
 */
using System;


[Serializable]
public class ArenaBannerTypesData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string assetbundle_file_name;
	public readonly string file_name;
	public readonly int level;
	public readonly int type;
	public readonly int assetbundle_no;
	/// <summary>
	/// The manager casts these members to int and compares them with the int type field, so NONE is
	/// 0, RANKING_DETAIL_ENTRY_PERIOD is 1, and so on.
	/// </summary>
	public enum Type {
		NONE,
		RANKING_DETAIL_ENTRY_PERIOD,
		RANKING_DETAIL_OPEN,
		RANKING_DETAIL_NOT_OPEN,
	}

	private ArenaBannerTypesData() { }
	protected ArenaBannerTypesData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	///<summary>アセットバンドルからバナー画像を読み込んで返す</summary>
	public UnityEngine.Texture LoadIcon()
	{
		UnityEngine.Texture result_data = null;
		UnityEngine.AssetBundle assetbundle_data = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetbundle_file_name);
		// Returns null when the bundle does not load, or when the asset is missing or is not a
		// Texture, because the as cast yields null on a mismatch.
		if (assetbundle_data != null)
		{
			result_data = assetbundle_data.LoadAsset(file_name) as UnityEngine.Texture;
		}
		return result_data;
	}

}
