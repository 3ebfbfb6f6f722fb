/*
 * Fills one top-screen panel from text keys and shows an optional number badge. Title and info are
 * set only when both the Text and the key are non-null.
 */
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------
// ギルドスカウトパネル
//----------------------------------------------
namespace GuildClient
{
	public class GuildFreeTopPanel : MonoBehaviour
	{
		void OnApplicationQuit()
		{
			Destroy(this);
		}

		// タイトル文言
		public Text eTitleText = null;

		// バッジ
		public GameObject eBadgeObject = null;
		public Text eBadgeText = null;

		// おしらせ文言
		public Text eText = null;

		// 初期化
		public void Init(string title, string info, int count = 0)
		{
			// タイトル
			if (eTitleText != null && title != null)
			{
				eTitleText.text = TextDataManager.Change(title);
			}

			// おしらせ
			if (eText != null && info != null)
			{
				eText.text = TextDataManager.Change(info);
			}

			// バッジ
			if (eBadgeObject != null)
			{
				eBadgeObject.SetActive(false);

				// The badge is hidden first and shown only for a count above 0 with eBadgeText
				// present. For example, 0 or a negative count stays hidden, and 3 shows "3".
				if (count > 0)
				{
					if (eBadgeText != null)
					{
						eBadgeObject.SetActive(true);
						eBadgeText.text = count.ToString();
					}
				}
			}
		}
	}
}
