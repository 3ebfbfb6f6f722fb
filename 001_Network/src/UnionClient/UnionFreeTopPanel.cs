/*
 * Fills a top-menu panel's title, info and badge; a null title or info leaves that label
 * untouched, and the badge object shows only for a count above zero, so 0 hides it while 3 shows
 * "3".
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	public class UnionFreeTopPanel : MonoBehaviour
	{
		// バッジ
		// ==============================================================================
		public Text e_TextTitle = null;

		public GameObject e_ObjBadge = null;
		public Text e_TextBadge = null;
		public Text eTextInfo = null;
		// ==============================================================================
		public void Init(string title, string info, int badge_count = 0)
		{
			if (e_TextTitle != null && title != null)
			{
				e_TextTitle.text = title;
			}
			
			if (eTextInfo != null && info != null)
			{
				eTextInfo.text = info;
			}
			
			if (e_TextBadge != null)
			{
				e_TextBadge.text = badge_count.ToString();
			}
			
			if (e_ObjBadge != null)
			{
				e_ObjBadge.SetActive(badge_count > 0);
			}
		}
	}
}
