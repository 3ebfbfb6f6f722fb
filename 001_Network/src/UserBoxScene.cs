/*
 * Shows the user box as PresentPanel rows and sends receive and sell requests for single items.
 * requestItems replaces every row with the server's current list. A successful receive first
 * applies the new teams, footballers and item counts to GameStateManager and then reloads the
 * list; a successful sell only reloads it. m_connect blocks a second receive or sell while any
 * request is open.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;

/// <summary>
/// ユーザーボックスのシーン（SceneChanger の "UserBox"）。
/// ボックスのプレゼントを PresentPanel で並べ、その受け取り・売却をサーバーに送って一覧を取り直す
/// </summary>
public class UserBoxScene : SceneBaseInMenuCommon
{
	/// <summary>表示するボックスの種類</summary>
	public enum Type
	{
		PRESENT,
		RECEIPT,
		DISPATCH,
	}

	/// <summary>放出（売却）候補の選手</summary>
	public class ReleasePlayer
	{
		public UserBox userBox;
		public int itemID;
		public int pcFootballerID;

		public ReleasePlayer(UserBox user_box, int pc_footballer_id)
		{
			userBox = user_box;
			itemID = user_box.id;
			pcFootballerID = pc_footballer_id;
		}
	}

	/// <summary>プレゼント一覧の1行の元（非表示）と、行を並べる先</summary>
	public PresentPanel ePresentPanel;
	public Transform eContent;

	private bool m_connect;

	private readonly List<PresentPanel> m_panels = new List<PresentPanel>();

	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.USER_BOX, this);
		this.ActivateScene(false, false);
	}

	protected override void init()
	{
		base.init();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickBack);

		// The template row stays hidden, and only its copies are shown.
		ePresentPanel.gameObject.SetActive(false);
		requestItems();
	}

	/// <summary>ボックスのアイテム（プレゼント）を取得して一覧に並べる</summary>
	private void requestItems()
	{
		m_connect = true;
		new MessageGetUserBoxItems(message =>
		{
			m_connect = false;
			MessageGetUserBoxItems items = message as MessageGetUserBoxItems;
			// On failure, the existing rows stay as they were.
			if (!message.IsSuccessful)
			{
				return false;
			}
			foreach (PresentPanel panel in m_panels)
			{
				Destroy(panel.gameObject);
			}
			m_panels.Clear();
			foreach (UserBox item in items.mItems)
			{
				PresentPanel panel = Instantiate(ePresentPanel, eContent);
				panel.gameObject.SetActive(true);
				panel.SetUser(this);
				panel.SetType(Type.PRESENT);
				panel.SetUserBoxData(item);
				m_panels.Add(panel);
			}
			return true;
		}, null, null, null).Send();
	}

	void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}
	}

	public void OnButtonClickBack()
	{
		Sound.PlayCancelSE();
		SceneChanger.Instance.GotoPrevScene();
	}

	/// <summary>ボックスのアイテムを受け取る</summary>
	public void ReceiveItem(int id)
	{
		// Taps during any pending request, including a list reload, are dropped rather than
		// queued.
		if (m_connect)
		{
			return;
		}
		m_connect = true;
		new MessageReceiveUserBoxItem(message =>
		{
			m_connect = false;
			if (!message.IsSuccessful)
			{
				return false;
			}
			// 受け取った選手・アイテムを反映して一覧を取り直す
			MessageReceiveUserBoxItem received = message as MessageReceiveUserBoxItem;
			GameStateManager.UpdateTeamData(received.mUserTeams);
			if (received.mUserFootballers != null)
			{
				// The received footballers are keyed by id; duplicate ids would make ToDictionary
				// throw.
				GameStateManager.OwnedFootballerDataReSetup(received.mUserFootballers.ToDictionary(footballer => footballer.id));
				// All owned footballers are passed to the team reserves, not only the new ones.
				TeamManager.mInstance.AddPlayerReserves(GameStateManager.mOwnedFootballerData.mValue.Values.ToList());
			}
			if (received.mReceiveItemResults != null)
			{
				foreach (ReceiveItemResult result in received.mReceiveItemResults)
				{
					// Stacks grow by the difference; for example, before 3 and after 5 adds 2.
					GameStateManager.IncItemStack(result.item_id, result.after_cnt - result.before_cnt);
				}
			}
			// The reload sets m_connect again, so further taps wait for the new list.
			requestItems();
			return true;
		}, new List<int> { id }, null).Send();
	}

	/// <summary>ボックスのアイテムを売却する</summary>
	public void SellItem(int id)
	{
		if (m_connect)
		{
			return;
		}
		m_connect = true;
		new MessageSellUserBoxItem(message =>
		{
			m_connect = false;
			if (message.IsSuccessful)
			{
				requestItems();
			}
			// The sell result is returned as is; on failure, nothing is reloaded.
			return message.IsSuccessful;
		}, id).Send();
	}
}
