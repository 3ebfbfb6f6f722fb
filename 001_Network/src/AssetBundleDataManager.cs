/*
 * Looks up asset bundle rows from the loaded table in three ways: by list position, by id, or by
 * model type plus an id that falls within a range encoded in a bundle's file name.
 */
using UnityEngine;
using System;

using DataBase;

public class AssetBundleDataManager : ManagerBase<AssetBundleDataManager, AssetBundleData> 
{
	// コンストラクタ
	public AssetBundleDataManager() : base("assetbundles", 1, false, false, false){}

	// モデルから対応したアセットバンドルの名前を返す
	public static string GetAssetModelName(AssetBundleData.MODEL_TYPE model_type, int id)
	{
		// A row matches when its download file name contains the model type string and, after that
		// string is removed and the rest is split on '_', pieces 1 and 2 form an inclusive id
		// range. For example, model_body_100_199 leaves _100_199, which splits into an empty
		// piece, 100 and 199, so ids 100 to 199 match. int.Parse throws if those pieces are not
		// numbers.
		string typeStr = AssetBundleData.MODEL_TYPE_STR[(int)model_type];
		foreach(AssetBundleData data in AllData)
		{
			if(data != null)
			{
				string fileName = AssetBundleLoader.mInstance.GetDownloadFileName(data);
				if (string.IsNullOrEmpty(fileName))
				{
					continue;
				}
				int typeStrIndex = fileName.IndexOf(typeStr);
				if(typeStrIndex != -1)
				{
					string val = fileName.Replace(typeStr, string.Empty);
					string[] vals = val.Split('_');
					if(vals.Length > 2 && id >= int.Parse(vals[1]) && id <= int.Parse(vals[2]))
					{
						return data.file_name;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Walks AllData in enumeration order and returns the row at that zero-based position, or null
	/// past the end.
	/// </summary>
	public static AssetBundleData GetData(int _index)
	{
		int cnt = 0;
		foreach(AssetBundleData data in AllData)
		{
			if(cnt == _index)
			{
				return data;
			}
			cnt++;
		}
		return null;
	}

	public static AssetBundleData GetDataById(int _id)
	{
		foreach(AssetBundleData data in AllData)
		{
			if(data.id == _id)
			{
				return data;
			}
		}
		return null;
	}

	public static AssetBundleData debugGetData(int id)
	{
		int cnt = 0;
		foreach(AssetBundleData data in AllData)
		{
			if(data.id == id)
			{
				return data;
			}
			cnt++;
		}
		return null;
	}
}
