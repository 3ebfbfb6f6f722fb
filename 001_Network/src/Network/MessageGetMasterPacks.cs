/*
 * Asks the server for master data packs and reads back where to download them and how large they
 * are. The constructor takes the region and language from saved data. SendContent first collects
 * the id and version of each asset bundle found on the device, then adds the asset quality to the
 * request. CallbackNetworkContent reads the response in a fixed order and stops at the first field
 * that fails, so earlier properties may already be set. Properties the server leaves empty or zero
 * keep their previous values, which are null or zero on a new message.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Network
{
public class MessageGetMasterPacks : MessageGetVersions
{
	/////////////////////////////////////////////////////////////////
	public
	MessageGetMasterPacks
	( Callback			callback
	, bool				no_maintenance = false
	)
	: base
	( Command.get_master_packs
	, callback
	, false
	)
	{
		// The base constructor is called with false as no_maintenance and sets these same fields.
		// Reassigning them here is what makes the caller's no_maintenance value take effect.
		m_region_id       = SaveDataManager.Data.region_id;
		m_language_id     = (int)SaveDataManager.Data.m_LanguageID;
		m_no_maintenance  = no_maintenance ? 1 : 0;
	}

	/////////////////////////////////////////////////////////////////

	public List<string> mPackDlUrlList { get; private set; }
	/// <summary>
	/// Filled in the same order as mPackDlUrlList, but only for sizes that parse as int.
	/// </summary>
	public List<int> mPacksDlSizeList { get; private set; }
	/// <summary>
	/// Stays 0 unless the server reports a positive size.
	/// </summary>
	public int mAssetbundleDlSize { get; private set; }

	/////////////////////////////////////////////////////////////////

	protected override bool SendContent(
		ref string			url,
		ref IDictionary		data
	)
	{
		url = CreateUrl(HOST_NAME);
		data = CreateGetDictionary();

		if (data != null)
		{
			// Returns null when the stored id and version lists differ in length. Returning false
			// then stops the send before any bundle entries are added.
			var assetbundles = getAssetbundlesData();
			if (assetbundles == null) return false;
			CommonContent(data);
			// Shifts the stored resolution value up by one; for example, a stored 0 is sent as 1.
			data.Add("asset_quality", (int)SaveDataManager.Data.m_Resolution + 1);
			// Each element is a two-int array of id and version, such as [[1,1],[2,1]].
			data.Add("assetbundles", assetbundles.ToArray());
		}

		return true;
	}

	protected override bool CallbackNetworkContent
	(
		bool			success,
		IDictionary		data,
		StatusCode		statusCode
	)
	{
		if (!success) return false;
		// The bundle download size is read before the common fields. A missing key fails the whole
		// response.
		if (!setAssetbundlesDlSize(this, data)) return false;

		/// commonContent.
		if (!setServerTime     (this, data)) return false;
		if (!setPacksList      (this, data)) return false;
		if (!setCommonProp     (this, data)) return false;

		return true;
	}

	private static bool setPacksList(MessageGetMasterPacks setMessage, IDictionary data)
	{
		var urls = new List<string>();
		var sizes = new List<int>();
		List<object> packs_data = null;
		if (!getDictValueCollection(data, "packs", out packs_data))
			return false;
		if (urls != null && sizes != null)
		{
			foreach (var p in packs_data)
			{
				var d = p as IDictionary;
				if (d == null)
					return false;
				if (d.Contains("file_url"))
				{
					var url = System.Convert.ToString(d["file_url"]);
					urls.Add(url);
				}
				else return false;

				if (d.Contains("size"))
				{
					int size;
					// A size that does not parse is dropped while its URL is kept. When that
					// happens, the two lists can differ in length and their indexes stop lining
					// up.
					if (int.TryParse(d["size"].ToString(), out size))
					{
						sizes.Add(size);
					}
				}
				else return false;
			}
		}

		// Check emptyness.
		if (urls   .Any())	setMessage.mPackDlUrlList = urls;
		// An empty list leaves the property unchanged, so callers must handle null.
		if (sizes  .Any())	setMessage.mPacksDlSizeList = sizes;

		return true;
	}

	private static bool setAssetbundlesDlSize(MessageGetMasterPacks setMessage, IDictionary data)
	{
		int dl_size = 0;
		if (!getDictValue(data, "assetbundle_dl_size", out dl_size))
			return false;
		// A zero or negative size leaves the property at its previous value.
		if (dl_size > 0)
			setMessage.mAssetbundleDlSize = dl_size;
		return true;
	}

	/// アセットバンドルのIDとバージョンを仕様形式で返す(例)[[1,1], [2,1]...]
	private List<int[]> getAssetbundlesData() {
		// Strips the brackets from the stored text and splits on commas; for example, "[3,7]"
		// becomes "3" and "7". Trim only removes brackets at the two ends.
		var ids		= SaveDataManager.GetAssetbundleId().Trim(new char[] { '[', ']' }).Split(',').ToList();
		var ver		= SaveDataManager.GetAssetbundleVersion().Trim(new char[] { '[', ']' }).Split(',').ToList();

		if (ids.Count != ver.Count)
		{// エラー
			return null;
		}

		var retList	= new List<int[]>();
		// Stored "[]" splits into one empty string. That case is treated as no bundles, and the
		// list is still sent, just empty.
		if (string.IsNullOrEmpty(ids[0]) || string.IsNullOrEmpty(ver[0]))
		{// 空データ
			return retList;
		}

		for (int i = 0, num = ids.Count; i < num; i++) {
			// int.Parse throws on any entry that is not numeric, so corrupt saved text surfaces as
			// an exception here.
			var id			= int.Parse(ids[i]);
			var version		= int.Parse(ver[i]);
			var data		= AssetBundleDataManager.GetDataById(id);
			// ファイルの存在チェック。
			if (data == null || !AssetBundleLoader.mInstance.IsExistFile(data.file_name))
			{
				// Bundles with no master data or no local file are left out, so the server only
				// hears about bundles actually present on the device.
				continue;
			}
			retList.Add(new int[] { id, version });
		}
		return retList;
	}
}
}
