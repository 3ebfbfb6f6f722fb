/*
 * Shows the user's notices as a paged list inside a dialog and routes a tapped notice to the
 * matching menu screen. Awake reads the page size from the constant data and loads the web view
 * URL data if it is empty. SetInit and the arrow buttons send a MessageGetUserNotices request with
 * the page size and item offset, hide the panels and wait. CallbackMessage stores the page and
 * total count, and SetParam fills pooled panels and updates the page numbers and arrows. Tapping a
 * notice marks it read on the server if it is unread, then GotoScene opens a menu or a warning
 * dialog and resets the URL data only if this dialog loaded it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;
using UnityEngine.UI;

public class NewsDialog : Dialog
{
	public ScrollRect eScrollRect = null;
	private RectTransform mScrollRectTransform = null;
	public Scrollbar eScrollbar = null;
	public GameObject ePrefabObj = null;

	/// <summary>
	/// Fallback page size, used only when the constant GET_USER_NOTICE_NUMBER is missing.
	/// </summary>
	private int NEWS_MAX_NUM = 30;		// ページあたりの表示数.定数データマネージャが取れない場合の初期値

	private int mNewsMaxNum = 0;		// ページあたりの表示数.定数データマネージャから取ってくる
	private List<UserNotice> mUserNotices = new List<UserNotice>();
	/// <summary>
	/// An item index, not a page index: it moves in steps of mNewsMaxNum, and the page number shown
	/// is derived from it.
	/// </summary>
	private int mNewsOffset = 0;		// 取得する位置
	private int mNewsMax = 0;			// ニュースの全件数

	public Text ePageNumber01 = null;	// 現在ページのページ数テキスト
	public Text ePageNumber02 = null;	// 全ページ数のページ数テキスト
	public GameObject ePageArrowL = null;
	public GameObject ePageArrowR = null;

	protected List<WindowNewsPanel> mPanelList = new List<WindowNewsPanel>();

	/// <summary>
	/// Sent as the page argument on every request; the position actually asked for comes from
	/// mNewsOffset.
	/// </summary>
	private static readonly int INIT_PAGE_NUM = 1; // 初期でのcurrent_pageの値

	/// <summary>
	/// Set only when this dialog triggered the URL data load, so that OnCloseButton and GotoScene
	/// reset the manager only in that case.
	/// </summary>
	private bool mLoadDataManager = false;
	/// <summary>
	/// Kept so that the save-response callback, which receives only the message, knows which notice
	/// to navigate to.
	/// </summary>
	private UserNotice mUserNotice = null;
	/// <summary>
	/// Starts at Invalid (0), and Update does nothing until a response moves it to Wait.
	/// </summary>
	private State mState;

	private void Awake()
	{
		if (eScrollRect != null && mScrollRectTransform == null)
		{
			mScrollRectTransform = eScrollRect.GetComponent<RectTransform>();
		}

		// Loads the URL data only when none is present, so data loaded elsewhere is left alone.
		if (0 == WebViewUrlDataManager.Count)
		{
			this.mLoadDataManager = true;
			WebViewUrlDataManager.Instance.Load();
		}

		if (GameConstantDataManager.Get("GET_USER_NOTICE_NUMBER") != null)
		{
			// 定数データマネージャから取ってくる
			mNewsMaxNum = GameConstantDataManager.Get("GET_USER_NOTICE_NUMBER").intValue;
		}
		else
		{
			// 取れない場合は初期値
			mNewsMaxNum = NEWS_MAX_NUM;
		}
	}

	private void Update()
	{
		if( !gameObject.activeInHierarchy ) return;

		switch (this.mState)
		{
			case State.Init:
				break;
			case State.NetWait:
				break;
			case State.Wait:
				// The back button is handled only in Wait, so it cannot close the dialog while a
				// list or save request is pending.
				BackButtonManager.Instance.BackButtonProc(this.gameObject, this.OnCloseButton);
				break;
		}
	}

	public void SetInit()
	{
		// Requests from the current mNewsOffset, which is 0 unless a page change happened earlier.
		MessageGetUserNotices msg = new MessageGetUserNotices(CallbackMessage, mNewsMaxNum, INIT_PAGE_NUM, mNewsOffset);
		msg.Send();

		mState = State.NetWait;
		AllHideObject();

		// ページ数の表示
		if (ePageNumber01 != null)
		{
			// Both page texts read 1 until the response arrives and SetParam recomputes them.
			ePageNumber01.text = INIT_PAGE_NUM.ToString();
		}
		if (ePageNumber02 != null)
		{
			ePageNumber02.text = INIT_PAGE_NUM.ToString();
		}

		// ページめくり矢印を非表示
		if (ePageArrowL != null)
		{
			ePageArrowL.SetActive(false);
		}
		if (ePageArrowR != null)
		{
			ePageArrowR.SetActive(false);
		}
	}

	// 取得してきた配列をパネルにセットする
	private void SetParam()
	{
		// いったんすべて非表示
		AllHideObject();

		if (mUserNotices != null)
		{
			// パネルにデータをセットして表示
			foreach (var data in mUserNotices)
			{
				AddObject(data);
			}

			// The scrollbar appears only when more than four notices are on the page.
			if (mUserNotices.Count > 4)
			{
				eScrollbar.gameObject.SetActive(true);
			}
			else
			{
				eScrollbar.gameObject.SetActive(false);
			}
		}
		else
		{
			eScrollbar.gameObject.SetActive(false);
		}

		// ページ数の表示
		if (ePageNumber01 != null)
		{
			// Offset 60 with a page size of 30 gives page 60/30+1 = 3.
			int wPageNumber = (mNewsOffset / mNewsMaxNum) + 1;
			ePageNumber01.text = wPageNumber.ToString();
		}
		if (ePageNumber02 != null)
		{
			// Rounds up the total: 61 items at 30 per page gives 60/30+1 = 3, 60 items gives
			// 59/30+1 = 2, and 0 items still shows 1.
			int wPageNumber = (mNewsMax > 0) ? ((mNewsMax - 1) / mNewsMaxNum) + 1 : 1;
			ePageNumber02.text = wPageNumber.ToString();
		}

		// ページめくり矢印を表示するかどうか
		if (ePageArrowL != null)
		{

			// Any offset below one page size counts as the first page, so the left arrow is
			// hidden.
			if (mNewsOffset < mNewsMaxNum)
			{
				// 最初のページのため左の矢印は非表示
				ePageArrowL.SetActive(false);
			}
			else
			{
				// 左の矢印を表示
				ePageArrowL.SetActive(true);
			}
		}
		if (ePageArrowR != null)
		{
			// Hidden when this page reaches the end: offset 30, size 30 and total 60 gives 60 >=
			// 60.
			if (mNewsOffset + mNewsMaxNum >= mNewsMax  )
			{
				// 最後のページのため右の矢印は非表示
				ePageArrowR.SetActive(false);
			}
			else
			{
				// 右の矢印を表示
				ePageArrowR.SetActive(true);
			}
		}
	}

	public void OnButtonClickLeft()
	{
		// Steps back one page and clamps at 0, so the offset never goes negative.
		mNewsOffset -= mNewsMaxNum;
		if (mNewsOffset < 0)
		{
			mNewsOffset = 0;
		}

		Sound.PlayDecideSE();
		MessageGetUserNotices msg = new MessageGetUserNotices(CallbackMessage, mNewsMaxNum, INIT_PAGE_NUM, mNewsOffset);
		msg.Send();

		mState = State.NetWait;
		AllHideObject();
	}

	public void OnButtonClickRight()
	{
		mNewsOffset += mNewsMaxNum;
		// Steps forward one page but never past the total count.
		if (mNewsOffset >= mNewsMax)
		{
			mNewsOffset = mNewsMax;
		}

		Sound.PlayDecideSE();
		MessageGetUserNotices msg = new MessageGetUserNotices(CallbackMessage, mNewsMaxNum, INIT_PAGE_NUM, mNewsOffset);
		msg.Send();

		mState = State.NetWait;
		AllHideObject();
	}

	// 戻るボタンが押されたとき
	public void OnCloseButton()
	{
		Sound.PlayCancelSE();
		Finish((int)DialogResult.Cancel);

		// Resets the URL data only when this dialog loaded it, and clears the flag so the reset
		// happens once.
		if (WebViewUrlDataManager.IsExistInstance && this.mLoadDataManager)
		{
			this.mLoadDataManager = false;
			WebViewUrlDataManager.Instance.Reset();
		}
	}

	// ボタンが押されたとき
	public void OnNewsButton()
	{
		Sound.PlayDecideSE();

		var user_data = GameStateManager.mUserData.mValue;
		// Picks the news URL by the user's division, region group and the news web view type
		// constant.
		WebViewUrlData wWebViewUrlData = WebViewUrlDataManager.GetUrlFromUrlType(
			GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, GameConstantDataManager.Get("URL_WEBVIEW_TYPE_NEWS").intValue);

		if (wWebViewUrlData != null)
		{
			if (user_data != null)
			{
				// Fills the URL placeholders {0}, {1} and {2} with the region id, the division id
				// and the app version code.
				string wWebViewUrlString = wWebViewUrlData.GetURL().Replace("{0}", user_data.region_id.ToString()).Replace("{1}", user_data.division_id.ToString()).Replace("{2}", A.ServerSettings.AppVersionCode.ToString());

				DialogManager.mInstance.CallWebViewDialog(WebViewDialog.ButtonType.Close, TextDataManager.Change("MSG_WEBNEWS_T_TITLE_TOP"), string.Empty,
					wWebViewUrlString, false, new Dialog.Callback(
						(Dialog dialog, int result) =>
						{
						}), true);
			}
		}
	}

	// パネルをセットして表示する
	public void AddObject(UserNotice data)
	{
		WindowNewsPanel panel = null;

		// Reuses the first pooled panel that is not in use.
		foreach(var hoge in mPanelList)
		{
			if(!hoge.mIsUse)
			{
				panel = hoge;
				panel.gameObject.SetActive(true);
				panel.mIsUse = true;
				break;
			}
		}

		if(panel == null)
		{
			// When no panel is free, a new one is created, linked to this dialog, added to the
			// pool and placed under the scroll content; passing false keeps its local layout
			// values.
			GameObject date_obj = (GameObject)Instantiate(ePrefabObj);
			panel = date_obj.GetComponent<WindowNewsPanel>();
			panel.gameObject.SetActive(true);
			panel.mIsUse = true;

			panel.SetDialog(this);
			mPanelList.Add(panel); // リスト登録
			date_obj.transform.SetParent(eScrollRect.content.transform, false);
		}

		// Applies to both reused and new panels, so every shown panel gets the new notice data.
		panel.SetParam(data);
	}

	/// すべて非表示に
	public void AllHideObject()
	{
		// Panels are never destroyed; they are hidden and marked free so that AddObject can reuse
		// them.
		foreach(var panel in mPanelList)
		{
			panel.gameObject.SetActive(false);
			panel.mIsUse = false;
		}
	}

	private enum State
	{
		Invalid = 0,

		Init,
		NetWait,
		Wait,
	}

	// リターンコール
	protected bool CallbackMessage(Message message)
	{
		// A null message is reported as not handled and leaves the state unchanged.
		if (message == null) return false;

		bool result = false;

		switch (message.api)
		{
			// 一覧取得通信完了
			case Api.aJSON_GUN:
				{
					// Response to the list request: on failure the previous notices and total are
					// kept and the panels stay hidden.
					MessageGetUserNotices msg = (MessageGetUserNotices)message;
					if (msg.IsSuccess())
					{
						// データが取れたので表示する
						mUserNotices = msg.mUserNotices;
						mNewsMax = msg.mTotalCount;

						SetParam();
						result = true;
					}
					// Set whether or not the request succeeded, so the back button works again
					// after a failed request.
					mState = State.Wait;

					break;
				}

			// 起動時告知取得通信完了
			case Api.aJSON_SUN:
				{
					// Response to the mark-as-read request: navigates to the notice remembered in
					// mUserNotice, but only on success.
					MessageSaveUserNotices msg = (MessageSaveUserNotices)message;
					if (msg.IsSuccess())
					{
						// データが取れたので表示する
						GotoScene(mUserNotice);
						result = true;
					}
					mState = State.Wait;

					break;
				}
		}

		return result;
	}

	/// <summary>
	/// 押されたニュースに応じたシーンに遷移させる
	/// </summary>
	public void SendSaveUserNotices(UserNotice userNotice)
	{
		if (userNotice == null)
			return;

		mUserNotice = userNotice;

		// 未読ならば既読にする
		if (userNotice.read_flag == 0)
		{
			MessageSaveUserNotices msg = new MessageSaveUserNotices(CallbackMessage, userNotice.id);
			msg.Send();
		}
		else
		{
			// 遷移
			GotoScene(mUserNotice);
		}
	}

	/// <summary>
	/// 遷移
	/// </summary>
	private void GotoScene(UserNotice userNotice)
	{
		MenuCommon menuCommon = MenuCommon.Instance;

		// 申請をした申請された
		if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_FRIEND_PROPOSE").intValue)
		{
			GameStateManager.s_FriendSceneEntryType = GameStateManager.FriendSceneEntryType.NEWS_FRIEND_PROPOSE;
			menuCommon.OnButtonClickCommunity(0);
		}
		// 承認された
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_FRIEND_ACCEPT").intValue)
		{
			GameStateManager.s_FriendSceneEntryType = GameStateManager.FriendSceneEntryType.NEWS_FRIEND_ACCEPT;
			menuCommon.OnButtonClickCommunity(0);
		}
		// トレードを申請した、振られた
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_TRADE_PROPOSE").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_TRADE_REPLY").intValue)
		{
			menuCommon.OnButtonClickTrade();
		}
		// 弟子とのプロポーズ・プロポーズキャンセル・弟子レベルアップ・弟子卒業・応援コメント受信
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_DISCIPLES_PROPOSE").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_DISCIPLES_CANCEL").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_DISCIPLES_LEVELUP").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_DISCIPLES_GRADUATE").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_DISCIPLES_CHEERING").intValue)
		{
			menuCommon.OnButtonClickCommunity(1);
		}
		// 団参加申請申請・キャンセル
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_JOIN").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_CANCEL").intValue)
		{
			menuCommon.OnButtonClickUnion();
		}
		// 団解散
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_DISSOLUTION").intValue)
		{
			menuCommon.OnButtonClickUnion();
		}
		//留学完了
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_ABROAD").intValue)
		{
			menuCommon.OnButtonClickTraining(2);
		}
		//大会関連
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_CUP_RESULT").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_CUP_ENTRY").intValue ||
				 userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_CUP_START").intValue)
		{
			menuCommon.OnButtonClickGame(2);
		}
		//団大会関連
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_CUP_RESULT").intValue)
		{
			menuCommon.OnButtonClickGame(4);
		}
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_APP_MASTER").intValue
			|| userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_APP_SUB").intValue
			|| userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_PROPOSE_JOIN").intValue
			|| userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_RECEIVE_SCOUT").intValue
			|| userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_ACCEPT_JOIN").intValue
			|| userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_GUILD_FORCED_WITHDRAW").intValue)
		{
			menuCommon.OnButtonClickUnion();
		}
		//ブラックリスト警告
		if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_BLACKLIST_RECIDIVIST").intValue // 再犯or逆恨み閉じ込め
			|| userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_BLACKLIST_FELON").intValue)	// 悪質閉じ込め
		{
			ShowNoticeDialog(userNotice);
		}
		else
		{
			Finish((int)DialogResult.Start);
		}

		// Same one-time reset as in OnCloseButton, applied after any navigation.
		if (WebViewUrlDataManager.IsExistInstance && this.mLoadDataManager)
		{
			this.mLoadDataManager = false;
			WebViewUrlDataManager.Instance.Reset();
		}
	}

	/// <summary>
	/// 警告ダイアログを表示します。
	/// </summary>
	private void ShowNoticeDialog(UserNotice userNotice)
	{
		string message = string.Empty;

		// The message stays empty if neither blacklist type matches; GotoScene calls this method
		// only for those two types.
		if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_BLACKLIST_RECIDIVIST").intValue)	//	再犯or逆恨み閉じ込め
		{
			message = TextDataManager.Change("MSG_COMMON_D_WARNING_LEVEL_2");
		}
		else if (userNotice.notice_type == GameConstantDataManager.Get("NOTICE_TYPE_BLACKLIST_FELON").intValue)	// 悪質閉じ込め
		{
			message = TextDataManager.Change("MSG_COMMON_D_WARNING_LEVEL_3");
		}

		DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.Ok,
			new Dialog.Callback(
				(Dialog dialog, int result) =>
				{
				}
			));

		Sound.PlayDecideSE();

		// Marks the notice read locally and hides the NEW marker on the first pool panel holding
		// the same id, including panels that are hidden.
		userNotice.read_flag = 1;
		foreach (var panel in this.mPanelList)
		{
			UserNotice param = panel.GetParam();
			if (param.id == userNotice.id)
			{
				panel.eNewObject.SetActive(false);
				break;
			}
		}
	}
}
