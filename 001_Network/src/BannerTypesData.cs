/*
 * Holds one banner row and loads its image. LoadIcon opens the local bundle named banner{0},
 * formatted with assetbundle_no, and loads the asset called file_name. It returns null when the
 * bundle is not available locally or the asset is not a Texture.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class BannerTypesData : DataBasis 
{
	private static string BANNER_FILENAME;

	public readonly int id;
	public readonly int seq;
	public readonly string file_name;
	public readonly string url;
	public readonly string scene_name;
	public readonly int type;
	public readonly int campaign_type;
	public readonly int campaign_target_value;
	public readonly int assetbundle_no;
	

    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private BannerTypesData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected BannerTypesData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}

	public Texture LoadIcon()
	{
		Texture returnTexture = null;

		string fileName = FileUtils.FormatFileName("banner{0}", assetbundle_no);
		AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(fileName);
		if(bundle != null)
		{
			returnTexture = bundle.LoadAsset(file_name) as Texture;
		}

		return returnTexture;
	}
}
