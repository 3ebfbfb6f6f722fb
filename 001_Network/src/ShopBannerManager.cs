/*
 * On Start, runs a coroutine that hides the background image and loads banner data only when
 * nothing is cached. It picks one banner and shows its texture from a locally loaded asset bundle.
 * When loading fails, no banner matches, or the bundle or texture is missing, the coroutine stops
 * early and the image stays hidden. The coroutine never yields a value, so it runs to completion
 * in the same frame as Start.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;

public class ShopBannerManager : MonoBehaviour
{
	public RawImage e_BackgroundImage;
	public ShopBannerData.DisplayType	displayType = ShopBannerData.DisplayType.NONE;

	private ShopBannerData m_shopBannerData;

	void Start()
	{
		StartCoroutine(createBanner());
	}

	private IEnumerator createBanner()
	{
		if(e_BackgroundImage!=null)
		{
			e_BackgroundImage.gameObject.SetActive(false);
		}

		//バナーデータ取得
		if (ShopBannerDataManager.Count == 0)
		{
			if (!ShopBannerDataManager.Instance.Load())
			{
				yield break;
			}
		}

		var allData = ShopBannerDataManager.AllData;
		if (allData == null || allData.Count == 0)
		{
			yield break;
		}

		// A banner is kept only if its region group is allowed, its display_type equals this
		// component's displayType (never NONE), and the current time is inside its window.
		// FirstOrDefault takes the earliest such entry in AllData.
		m_shopBannerData = allData.Where(x => x.IsOkRegionGroup() && x.display_type == this.displayType && x.display_type != ShopBannerData.DisplayType.NONE && GameStateManager.IsWithinTheTime(x.time_zone_type, x.start_at, x.end_at)).FirstOrDefault();
		if(m_shopBannerData == null)
		{
			yield break;
		}
			string assetBundle = m_shopBannerData.assetbundle;
			var assetBundle2 = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetBundle);
			
			if(assetBundle2 == null)
			{
				yield break;
			}
				string image = m_shopBannerData.image;
				var motionData = assetBundle2.LoadAsset<Texture>(image);
				if(motionData == null)
				{
					yield break;
				}
		if(e_BackgroundImage!=null)
		{
			e_BackgroundImage.texture = motionData;
		}
		if(e_BackgroundImage!=null)
		{
			e_BackgroundImage.gameObject.SetActive(true);
		}
		yield break;
	}
}
