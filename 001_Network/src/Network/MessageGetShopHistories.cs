/*
 * Fetches one page of the coin purchase history. It sends the requested page number and reads back
 * the current page, the page count, the number of entries per page and that page's entries.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
//	コイン購入履歴取得
public class MessageGetShopHistories : MessageBase
{
	////////////////////////////////

	private int	m_page;

	public int					mNowPage;
	public int					mMaxPage;
	public int					mCountPerPage;
	public List<ShopHistory>	mShopHistories;

	////////////////////////////////
	public
	MessageGetShopHistories(Callback callback, int page)
	: base (Command.get_shop_histories, callback) {
		// Stored as given and sent unchanged; the value is not range-checked.
		m_page = page;
	}
		

	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = CreateUrl(HOST_NAME);
		data = CreateGetDictionary();
		if (data != null) {
			data.Add ("page", m_page);
		}
		return true;
	}
	
	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		if(!success)	return false;

		// The three paging values are required and read before the entries. If any one is missing,
		// the list is never parsed.
		if(!getDictValue(data, "now_page", out mNowPage))	return false;
		if(!getDictValue(data, "max_page", out mMaxPage))	return false;
		if(!getDictValue(data, "count_per_page", out mCountPerPage))	return false;
		
		List<object> list = null;

		if(!getDictValueCollection(data, "shop_histories", out list))	return false;
		if(list != null)
		{
	        // The history list is rebuilt on each callback. It stays at its old value only when
	        // the server sends a null list.
	        mShopHistories = new List<ShopHistory>();
	        for (int i = 0; i < list.Count; ++i)
	        {
				IDictionary idic = list[i] as IDictionary;

				ShopHistory result = null;
				if(!JsonHelper.FromJson<ShopHistory>(idic, out result))	return false;
				mShopHistories.Add(result);
			}
		}

		return true;
	}
}
}
