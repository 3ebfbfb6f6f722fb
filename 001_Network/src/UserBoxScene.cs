using System.Collections.Generic;
using UnityEngine;
using Network;

/// <summary>
/// ユーザーボックスのシーン（SceneChanger の "UserBox"）。
/// プレゼント・受取履歴・送付履歴の PresentPanel から受け取り・売却を頼まれ、サーバーに送る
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

	private bool m_connect;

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
		if (m_connect)
		{
			return;
		}
		m_connect = true;
		new MessageReceiveUserBoxItem(message =>
		{
			m_connect = false;
			return message.IsSuccessful;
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
			return message.IsSuccessful;
		}, id).Send();
	}
}
