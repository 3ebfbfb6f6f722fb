/*
 * Finds assistant rows by item id and loads an assistant's image from its local asset bundle.
 */
using UnityEngine;

using DataBase;

public class AssistantDataManager : ManagerBase<AssistantDataManager, AssistantData> 
{
	// コンストラクタ
	public AssistantDataManager() : base("assistants", 1, false, false, true){}

	public static readonly string IMAGE_AST_FILE_NAME = "assistant{0}";

	public static AssistantData GetFromItemId(int _item_id)
	{
		foreach(AssistantData data in AllData)
		{
			if(data.item_id == _item_id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// The bundle name is assistant{0} formatted with assetbundle_no. The image is tried first as a
	/// Sprite, keeping its texture and unloading the sprite, and then as a Texture. A row whose
	/// bundle does not load is passed over in favour of a later row with the same item id. Null
	/// comes back when no bundle loads.
	/// </summary>
	public static Texture GetTextureFromItemId(int _item_id)
	{
		Texture loadTexture = null;
		foreach(AssistantData data in AllData)
		{
			if(data.item_id == _item_id)
			{
				string fileName = FileUtils.FormatFileName(IMAGE_AST_FILE_NAME, data.assetbundle_no);
				AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(fileName);
				if(bundle != null)
				{
					Sprite sprite = bundle.LoadAsset(data.image, typeof(Sprite)) as Sprite;
					if(sprite)
					{
						loadTexture = sprite.texture;
						Resources.UnloadAsset(sprite);
					} else
					{
						loadTexture = bundle.LoadAsset(data.image, typeof(Texture)) as Texture;
					}
					break;
				}
			}
		}

		return loadTexture;
	}
}
