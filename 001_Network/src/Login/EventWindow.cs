/*
 * Opens the event web view for the user's division and region group when a URL exists. Its upper
 * button switches to the schedule web view, whose upper button switches back, so the two dialogs
 * alternate. Init simply opens the event page, and IsWebview always reports true.
 */
using UnityEngine;

namespace Login
{
	//==============================================================================
	/**
	 * イベント告知ウィンドウ.
	 */
	public class EventWindow : MonoBehaviour
	{
		// ログイン本体
		public LoginBonusScene eLoginBonusScene;

		private void OnApplicationQuit()
		{
			Destroy(this);
		}

		//------------------------------------------------------------------------------
		/**
		 * 初期化
		 */
		public void Init()
		{
			OpenEvent();
		}

		public void OpenEvent()
		{
			// No dialog opens when no URL matches the division, region group and event URL type.
			WebViewUrlData urlData = WebViewUrlDataManager.GetUrlFromUrlType(
				GameStateManager.mUserData.mValue.division_id,
				GameStateManager.mUserRegionGroup,
				GameConstantDataManager.Get("URL_WEBVIEW_TYPE_EVENT").intValue,
				true);

			if (urlData != null)
			{
				DialogManager.mInstance.CallWebViewDialog(
						WebViewDialog.ButtonType.UpClose,
						TextDataManager.Change("MSG_WEBTODAY_T_TITLE_TOP"),
						TextDataManager.Change("MSG_WEBTODAY_B_SCHEDULEBUTTON"),
						urlData.GetURL(),
						true,
						/* 一番下のボタンが押されたときの処理 */
						delegate (Dialog dialog, int result)
						{
							// Only the Up result reacts; any other result, such as close, ends the
							// exchange here.
							if (result == (int)WebViewDialog.Result.Up)
							{
								this.OpenSchedule();
							}
						},
						false);
			}
		}

		public void OpenSchedule()
		{
			WebViewUrlData urlData = WebViewUrlDataManager.GetUrlFromUrlType(
				GameStateManager.mUserData.mValue.division_id,
				GameStateManager.mUserRegionGroup,
				GameConstantDataManager.Get("URL_WEBVIEW_TYPE_SCHEDULE").intValue,
				true);

			if (urlData != null)
			{
				DialogManager.mInstance.CallWebViewDialog(
						WebViewDialog.ButtonType.UpClose,
						TextDataManager.Change("MSG_WEBSCHEDULE_T_TITLE_TOP"),
						TextDataManager.Change("MSG_WEBSCHEDULE_B_TODAYBUTTON"),
						urlData.GetURL(),
						false,
						/* 一番下のボタンが押されたときの処理 */
						delegate(Dialog dialog, int result)
						{
							if (result == (int)WebViewDialog.Result.Up)
							{
								this.OpenEvent();
							}
						},
						false);
			}
		}
		
		/// <summary>
		/// Webview確認
		/// </summary>
		public bool IsWebview()
		{
			// Always true, whatever the URL data.
			return true;
		}
	}
}  // namespace Login
