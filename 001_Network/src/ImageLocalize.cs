/*
 * Replaces the picture on this object's Image and/or RawImage with a same-named Texture2D from a
 * local asset bundle. If e_IsStartLoadTexture is set, this happens automatically on Start. The
 * texture name comes from the texture_name argument, else from the component's current sprite or
 * texture name, else from e_AssetTextureFileName. Nothing happens unless
 * AssetBundleLoader.mInstance exists and reports the bundle file as present. LoadTexture returns
 * true if at least one component received a texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLocalize : MonoBehaviour {

	public string e_AssetTextureFileName = null;
	public string eLocalizeImageAssetBundleFileName = "campaign";

	public bool e_IsStartLoadTexture = true;

	static float        DEFAULT_PIXELS_PER_UNIT = 100.0f;

	// Use this for initialization
	void Start () {
		if(e_IsStartLoadTexture)
			LoadTexture();		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool LoadTexture( string texture_name = null, int? asset_bundle_no = null )
	{
		bool ret = false;
		if(AssetBundleLoader.mInstance)
		{
			string file_name = string.Empty;
			if(!string.IsNullOrEmpty(eLocalizeImageAssetBundleFileName))
			{
				file_name = eLocalizeImageAssetBundleFileName;
			}
			if(asset_bundle_no.HasValue)
			{
				// The optional number is appended to the bundle base name: "campaign" with
				// asset_bundle_no 2 gives "campaign2".
				file_name += asset_bundle_no.ToString();
			}
			if(AssetBundleLoader.mInstance.IsExistFile(file_name))	
			{
				AssetBundle achievement_text_ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(file_name);
				if(achievement_text_ab != null)
				{
					RectTransform rectTransform = GetComponent<RectTransform>();
					Image image = GetComponent<Image>();
					string fileName = string.Empty;
					if(image)
					{
						if(!string.IsNullOrEmpty(texture_name))
						{
							fileName = texture_name;
						}
						else
						if(image.sprite != null)
						{
							// fileName is still empty here, so += acts as plain assignment.
							fileName += image.sprite.name;
						}
						else
						if(!string.IsNullOrEmpty(e_AssetTextureFileName))
						{
							fileName += e_AssetTextureFileName;
						}
	
						Texture2D texture = achievement_text_ab.LoadAsset(fileName, typeof(Texture2D)) as Texture2D;
						if(texture != null)
						{
							// A replaced sprite keeps the old sprite's anisotropic level and
							// pixels per unit; a fresh one uses 100. The new sprite spans the
							// whole texture around the RectTransform pivot.
							float pixelsPerUnit = DEFAULT_PIXELS_PER_UNIT;
							if(image.sprite != null)
							{
								texture.anisoLevel = image.sprite.texture.anisoLevel;
								pixelsPerUnit = image.sprite.pixelsPerUnit;
							}
							image.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), rectTransform.pivot, pixelsPerUnit);
							ret = true;
						}
					}
					// If none of the three name sources below applies, fileName keeps the name the
					// Image branch chose.
					RawImage raw_image = GetComponent<RawImage>();
					if(raw_image)
					{
						if(!string.IsNullOrEmpty(texture_name))
						{
							fileName = texture_name;
						}
						else
						if(raw_image.mainTexture != null)
						{
							fileName = raw_image.mainTexture.name;
						}
						else
						if(!string.IsNullOrEmpty(e_AssetTextureFileName))
						{
							fileName = e_AssetTextureFileName;
						}
	
						// The old texture's anisoLevel is captured first and written onto whatever
						// texture is assigned afterwards, so a newly loaded texture inherits it.
						bool hasOldTexture = raw_image.texture != null;
						int anisoLevel = hasOldTexture ? raw_image.texture.anisoLevel : 0;

						Texture2D texture = achievement_text_ab.LoadAsset(fileName, typeof(Texture2D)) as Texture2D;
						if(texture != null)
						{
							raw_image.texture = texture;
							ret = true;
						}
						if(hasOldTexture)
						{
							raw_image.texture.anisoLevel = anisoLevel;
						}
					}
				}
			}
		}
		return ret;
	}
}
