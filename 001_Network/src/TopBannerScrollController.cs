/*
 * Adapts a dynamic scroll list to top banners: GetItemContent stores the banner holder array, and
 * OnUpdateItem hands each row its entry by index.
 */
using UnityEngine;

public class TopBannerScrollController : DynamicScrollItemController
{
	private TopBannerManager.TopBannerContentHolder[] m_contents;

	public override bool GetItemContent(object[] item_contents)
	{
		if (!(item_contents is TopBannerManager.TopBannerContentHolder[]))
		{
			return false;
		}
		m_contents = (TopBannerManager.TopBannerContentHolder[])item_contents;
		return true;
	}

	public override void OnUpdateItem(int item_no, GameObject gamne_obj)
	{
		// An index past the stored array leaves the row unchanged.
		if (m_contents != null && item_no >= m_contents.Length)
		{
			return;
		}
		gamne_obj.GetComponentInChildren<TopBanner>().UpdateView(m_contents[item_no]);
	}
}
