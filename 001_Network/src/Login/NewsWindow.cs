/*
 * Opens the news web view dialog for the user's division and region group when a news URL is
 * found; the login bonus scene's NEWS state waits for that dialog to close.
 */
using UnityEngine;
using System;

namespace Login
{
	public class NewsWindow : MonoBehaviour
	{
		public LoginBonusScene eLoginBonusScene;

		private void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

		public void Init()
		{
			OpenNews();
		}

		public void OpenNews()
		{
			WebViewUrlData urlFromUrlType = WebViewUrlDataManager.GetUrlFromUrlType(GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, GameConstantDataManager.Get("URL_WEBVIEW_TYPE_NEWS").intValue, true);
			// With no URL entry, no dialog opens.
			if (urlFromUrlType != null)
			{
				DialogManager.mInstance.CallWebViewDialog(WebViewDialog.ButtonType.Close, TextDataManager.Change("MSG_WEBNEWS_T_TITLE_TOP"), string.Empty, urlFromUrlType.GetURL(), false, delegate(Dialog dialog, int result)
				{
				});
			}
		}

		public bool IsWebview()
		{
			return true;
		}
	}
}
