/*
 * Shows a confirmation window for releasing a list of players, with the money and medal totals
 * that would result. Init must run first: it clears earlier state, fills the grid, keeps the list
 * to send, stores the result callback and switches the spirit images on or off. The sell button
 * checks both totals against limits and, if either is over, asks in a Yes/No dialog before sending
 * the sell request with each entry's item ID. ResultCallback gets true only when the request
 * succeeds and false on cancel, whether from the button, the dialog or the back key that Update
 * routes here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Network;

public class ReleaseCheckWindow : MonoBehaviour
{
	/// <summary>ウィンドウ背景マスク</summary>
	[SerializeField, Tooltip("ウィンドウ背景マスク")]
	private GameObject eTouchFilter = null;
	/// <summary>説明文</summary>
	[SerializeField, Tooltip("説明文")]
	private Text eInfomationText = null;
	/// <summary>クラブマネー</summary>
	[SerializeField, Tooltip("クラブマネー")]
	private Text eMoneyLabel = null;
	/// <summary>クラブマネー取得枚数</summary>
	[SerializeField, Tooltip("クラブマネー取得枚数")]
	private Text eMoneyCount = null;
	/// <summary>メダル枚数</summary>
	[SerializeField, Tooltip("メダル枚数")]
	private Text eMedalLabel = null;
	/// <summary>メダル取得枚数</summary>
	[SerializeField, Tooltip("メダル取得枚数")]
	private Text eMedalCount = null;
	/// <summary>放出選手ウィンドウ</summary>
	[SerializeField, Tooltip("放出選手ウィンドウ")]
	private ScrollReleaseItemGridViewControl eGridView = null;
  
	/// <summary>
	/// Backing value for AfterMoney; assign through the property so the count label is reformatted
	/// too.
	/// </summary>
	private long m_after_money = 0L;
	private long m_after_medal = 0L;

	[SerializeField, Tooltip("入手スピリット画像")]
	private Image[] eSpilitImages = new Image[0];

	private List<UserBoxScene.ReleasePlayer> m_SendList = new List<UserBoxScene.ReleasePlayer>();
	
  public long AfterMoney
	{
		get
		{
			return m_after_money;
		}
		
		set
		{
			m_after_money = value;
			
			if (eMoneyCount != null)
			{
				string count = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01_NUM");
				eMoneyCount.text = TextFormatter.Format(count, m_after_money.ToString());
			}
		}
	}

	public long AfterMedal
	{
		get
		{
			return m_after_medal;
		}
		
		set
		{
			m_after_medal = value;
			
			if (eMedalCount != null)
			{
				string count = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01_MEDAL_NUM");
				eMedalCount.text = TextFormatter.Format(count, m_after_medal.ToString());
			}
		}
	}

	public SellListManager.SellResultCallback ResultCallback { get; private set; }

	/// <summary>
	/// Init calls this first, so a window opened again does not keep grid entries or totals from
	/// the last time.
	/// </summary>
	public void Reset()
	{
		eGridView.Reset();
		AfterMoney = 0L;
		AfterMedal = 0L;
	}

	public void Init(IEnumerable<UserBoxScene.ReleasePlayer> list, long money, long medal, SellListManager.SellResultCallback resultCallback)
	{
		Reset();
		AfterMoney = money;
		AfterMedal = medal;
		ResultCallback = resultCallback;
		// Registers the window for back-key handling; OnClickCancelBtn removes it again.
		BackButtonManager.Instance.AddList(gameObject, false);

		foreach (var player in list)
			eGridView.Add(player);

		// Cleared before refilling so the request sends only the players from this Init.
		m_SendList.Clear();
		m_SendList.AddRange(list);

		eGridView.SetSortList(m_SendList);

		//スピリットはセンタリング不可のため、逆手に取って強制的に入取得可能画像を表示する。
		if (eSpilitImages != null)
		{
			// Images are switched on in order, one for each player whose reason is not a trade;
			// the rest are hidden. With three images and players A (not trade), B (trade), C (not
			// trade), images 0 and 1 show and image 2 hides. Qualifying players beyond the image
			// count are ignored.
			var index = 0;
			foreach (var player in list)
			{
				if (index < eSpilitImages.Length && !UserBox.IsReasonTrade(player.userBox.present_reason_id))
				{
					eSpilitImages[index++].gameObject.SetActive(true);
				}
			}

			for (; index < eSpilitImages.Length; index++)
			{
				eSpilitImages[index].gameObject.SetActive(false);
			}
		}
	}

	public void OnClickSellBtn()
	{
		Sound.PlayDecideSE();
		var medalLimit = GameStateManager.IsOverMedal(AfterMedal);
		var moneyLimit = GameStateManager.IsOverMoney(AfterMoney);
		string limitText = null;

		if (medalLimit && moneyLimit)
		{
			limitText = TextDataManager.Change("MSG_COMMON_D_LIMITOVER04");
		}
		else if (medalLimit)
		{
			limitText = TextDataManager.Change("MSG_COMMON_D_LIMITOVER02");
		}
		else if (moneyLimit)
		{
			limitText = TextDataManager.Change("MSG_COMMON_D_LIMITOVER03");
		}

		// With no limit exceeded the request goes out at once. Otherwise the dialog shows the
		// matching limit text; result 1 sends anyway and any other result cancels.
		if (!medalLimit && !moneyLimit)
		{
			SendMessage();
		}
		else
		{
			DialogManager.mInstance.CallAppliDialogBase(limitText, BaseDialog.ButtonType.YesNoClose, delegate (Dialog dialog, int result)
			{
				if (result == 1)
					SendMessage();
				else
					OnClickCancelBtn();
			}, true);
		}
	}

	public void OnClickCancelBtn()
	{
		Sound.PlayCancelSE();
		BackButtonManager.Instance.DeleteList(gameObject);
		
			if (ResultCallback != null)
				ResultCallback(false);
	}

	/// <summary>パケットを送信する。</summary>
	private void SendMessage()
	{
		// Item IDs are collected in m_SendList order.
		var list = new List<int>();

		foreach (var item in m_SendList)
			list.Add(item.itemID);

		// On failure the callback is not called and the window stays open; the delegate's return
		// value passes the success flag back to the message.
		new MessageSellUserBoxItem(delegate (MessageBase message) 
		{
			if (message.IsSuccess())
			{
					ResultCallback(true);
			}

			// The return value reports whether the request succeeded.
			return message.IsSuccess();
		}, list.ToArray()).Send();
	}

	public void SetTouchFilter(bool active)
	{
		if (eTouchFilter != null)
			eTouchFilter.SetActive(active);
	}

	/// <summary>
	/// Drops the references to the label objects when the window is destroyed.
	/// </summary>
	void OnDestroy()
	{
		eTouchFilter = null;
		eInfomationText = null;
		eMoneyLabel = null;
		eMoneyCount = null;
		eMedalLabel = null;
		eMedalCount = null;
	}

	void OnEnable()
	{
		SetTouchFilter(true);
	}

	void Start()
	{
		if (eInfomationText != null)
			eInfomationText.text = TextDataManager.Change("MSG_PLAYERRELEASE_D_RELEASE_01");
		
		if (eMoneyLabel != null)
			eMoneyLabel.text = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01");
		
		if (eMedalLabel != null)
			eMedalLabel.text = TextDataManager.Change("MSG_PLAYERLIST_T_STATUS_01_MEDAL");
	}

	void Update()
	{
		// The back key is ignored while any dialog is open, so it cannot skip past the limit
		// confirmation.
		if (!DialogManager.mInstance.IsExistDialogAll)
		{
			BackButtonManager instance = BackButtonManager.Instance;

			instance.BackButtonProc(gameObject, delegate ()
			{
				OnClickCancelBtn();
			});
		}
	}
}
