/*
 * Runs the club information screen. When enabled, it fills the basic-info and my-info panels from
 * GameStateManager.mUserData, then Update waits in INIT until the helper image is ready. A design
 * button, which works only in NORMAL, records the design being picked and requests the user's item
 * stacks. The reply callback filters them for uniform parts and moves to OPEN, where Update shows
 * the selection window and registers it with BackButtonManager. When that window becomes inactive,
 * the panels are refreshed against the last seen user data, so only changed items are redrawn, and
 * the screen returns to NORMAL.
 */
using UnityEngine;
using System.Collections.Generic;
using ClubInfoClient;
//==============================================
//　クラブ情報画面処理
//==============================================
public class ClubCustomization : MonoBehaviour
{
	/// <summary>
	/// Outer window shown or hidden through setVisible; it is re-shown on enable and on
	/// deactivation, so the screen always starts visible.
	/// </summary>
	public GameObject e_ClubInfoWindow;
	public ClubBasicInfoPanel e_ClubBasicInfoPanel;
	public ClubMyInfoPanel e_ClubMyInfoPanel;
	public ClubInfoDesignSelectWindow e_DesignSelectWindow;
	/// <summary>
	/// This and e_PreviewerGK are preview copies of the design window; updateMyInfoPanel shows
	/// them, and they are hidden while the real selection window is open.
	/// </summary>
	public ClubInfoDesignSelectWindow e_PreviewerFieldPlayer;
	public ClubInfoDesignSelectWindow e_PreviewerGK;

	/// <summary>
	/// Current step of the state machine advanced by Update; every button handler checks it and
	/// does nothing outside the state it expects.
	/// </summary>
	private State m_state;
	/// <summary>
	/// Set in OnEnable and cleared at the end of the first updateClubInfoArea; while true, every
	/// panel item is set even if it equals the snapshot.
	/// </summary>
	private bool m_initUserData;  //データを取得しているかどうかのフラグ
	/// <summary>
	/// Item stacks from the last successful reply, handed to the selection window in OPEN; for
	/// uniform modes this is a filtered copy, not the received list.
	/// </summary>
	private List<ItemStack>	    m_itemStack = null;
	/// <summary>
	/// Checked at the top of every Update; when true, the panels are refreshed once and the flag is
	/// cleared.
	/// </summary>
	private bool m_clubInfoAreaUpdateRequest;
	/// <summary>
	/// Snapshot of the user data last drawn, compared field by field to decide which panel items
	/// need redrawing; it starts as an empty instance rather than null.
	/// </summary>
	private UserData m_userDataOld = new UserData();
	/// <summary>
	/// Which design the open or pending selection is for; it picks the filter in
	/// callbackMessageItemStack and the mode passed to the window, and INVALID means none.
	/// </summary>
	private ClubInfoDesignSelectWindow.Mode m_desWinMode = ClubInfoDesignSelectWindow.Mode.INVALID;

//==============================================
//　画面制御
//==============================================

	/// <summary>
	/// 非表示
	/// </summary>
	public static void Close(ClubCustomization instance)
	{
		// Cleanup runs before deactivation so the pending helper image is cancelled and the
		// preview texture backup is reset; SetActive(false) then resets the state to NONE.
		instance.closeProc();
		instance.SetActive(false);
		//画面を閉じるので破棄
		instance = null;
	}

	void Awake()
	{
	}

	void closeProc()
	{
		e_ClubBasicInfoPanel.HelperCancel();
		RenderPlayer.mInstance.ResetTextureBackUp();
	}

	/// <summary>
	/// Runs on every activation, including when the registration scene turns this object on; the
	/// init flag is set before SetMyClubInfo so the first refresh draws every item.
	/// </summary>
	void OnEnable()
	{
		m_state = State.NONE;
		setVisible(true);
		//クラブ情報を表示中はプレビューの自動回転を止める
		GameStateManager.mIsClubInformation = true;

		m_initUserData = true;

		SetMyClubInfo();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
		// The advertise-mode timer is disabled on both showing and hiding.
		GameStateManager.m_advertiseModeTimerEnable = false;

		// Resetting to NONE and re-showing the inner window on deactivation leaves the next
		// OnEnable starting from a known state.
		if (active == false)
		{
			m_state = State.NONE;
			setVisible(true);
			GameStateManager.mIsClubInformation = false;
		}
	}

	void Update()
	{
		// A pending refresh runs before the state step, so a state handler sees already updated
		// panels in the same frame.
		if (m_clubInfoAreaUpdateRequest)
		{
			updateClubInfoArea();
			m_clubInfoAreaUpdateRequest = false;
		}

		switch (m_state)
		{
			// NONE, NORMAL and MSG_WAIT do nothing here: they wait for a button press or for the
			// network callback to change the state.
			case State.NONE: break;
			case State.INIT: stateInit(); break;
			case State.NORMAL: break;
			case State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT: break;
			case State.EMBLEM_UNIFORM_SETTING_WINDOW_OPEN: stateEmblemUniformSettingWindowOpen(); break;
			case State.EMBLEM_UNIFORM_SETTING_WINDOW_WAIT: stateEmblemUniformSettingWindowWait(); break;
			default:
				break;
		}
	}

	//エンブレムを選択
	public void OnClickEmblem()
	{
		// Only NORMAL is accepted, and the state moves to MSG_WAIT before the request is sent, so
		// a second tap while waiting is ignored.
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.EMBLEM;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			// The numeric argument differs by kind: emblem uses 6, secretary uses 9, and all six
			// uniform buttons use 5.
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 6).Call();
		}
	}

	// 秘書の顔を選択
	public void OnClickSecretary()
	{
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.SECRETARY;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 9).Call();
		}
	}

	//フィールドプレイヤーのシャツを選択
	public void OnClickShirt()
	{
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SHIRT;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			// Every uniform button sends the same request; callbackMessageItemStack picks out the
			// right part using m_desWinMode.
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 5).Call();
		}
	}

	//フィールドプレイヤーのパンツを選択
	public void OnClickPants()
	{
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_PANTS;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 5).Call();
		}
	}

	//フィールドプレイヤーのソックスを選択
	public void OnClickSocks()
	{
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SOCKS;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 5).Call();
		}
	}

	//ゴールキーパープレイヤーのシャツを選択
	public void OnClickGkShirt()
	{
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SHIRT;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 5).Call();
		}
	}

	//ゴールキーパープレイヤーのパンツを選択
	public void OnClickGkPants()
	{
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_PANTS;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 5).Call();
		}
	}

	//ゴールキーパープレイヤーのソックスを選択
	public void OnClickGkSocks()
	{
		if (m_state == State.NORMAL)
		{
			Sound.PlayDecideSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SOCKS;
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
			new Network.MessageGetUserItemStacks(callbackMessageItemStack, 5).Call();
		}
	}

	//クラブ情報画面を閉じる
	public void OnClickClose()
	{
		// Closing is allowed only from NORMAL, never while a request or the selection window is
		// active.
		if(m_state == State.NORMAL)
		{
			Sound.PlayCancelSE();
			Close(this);
		}
	}

	//エンブレムとユニフォーム情報ウィンドウを閉じる
	public void OnClickCloseEmblemUniformWindow()
	{
		// Only hides the windows; on the next frame stateEmblemUniformSettingWindowWait sees the
		// inactive window, unregisters it, refreshes the panels (which shows the previewers again)
		// and returns to NORMAL.
		if(m_state == State.EMBLEM_UNIFORM_SETTING_WINDOW_WAIT)
		{
			Sound.PlayCancelSE();
			m_desWinMode = ClubInfoDesignSelectWindow.Mode.INVALID;
			e_DesignSelectWindow.SetActive(false);
			e_PreviewerFieldPlayer.SetActive(false);
			e_PreviewerGK.SetActive(false);
		}
	}
//==============================================
//　画面更新
//==============================================

	//クラブ情報画面に、クラブ情報を受け取りセットする
	public void SetMyClubInfo()
	{
		//クラブ情報表示内容作成
		m_state = State.INIT;
		// The state is set to INIT first, so Update keeps the buttons locked until stateInit sees
		// the helper image is done.
		updateClubInfoArea();
	}

	//クラブ情報の、各要素作成
	void updateClubInfoArea()
	{
		// A helper image still loading is cancelled before the panels are rebuilt.
		e_ClubBasicInfoPanel.HelperCancel();
		updateBasicInfoPanel();
		updateMyInfoPanel();

		UserData userData = GameStateManager.mUserData.mValue;
		// The snapshot is replaced only with non-null data, so a missing fetch keeps the previous
		// snapshot for later comparisons.
		if(userData != null)
		{
			m_userDataOld = userData;
		}

		// After the first pass, later refreshes redraw only the items that differ from the
		// snapshot.
		if(m_initUserData == true)
		{
			m_initUserData = false;
		}
	}

	//基本情報の変更
	void updateBasicInfoPanel()
	{
		bool isUserDataValid	= false;	// ユーザデータの取得状況
		bool isEmblemChangeable = false;	// エンブレムの変更可否
		UserData userData = GameStateManager.mUserData.mValue;
		if(userData != null)
		{
			isUserDataValid = true;

			// Comparing with GetValueOrDefault treats null and the default id as equal; for
			// example, old null and new 0 cause no redraw unless this is the first pass.
			if(m_initUserData == true || m_userDataOld.emblem_item_id.GetValueOrDefault() != userData.emblem_item_id.GetValueOrDefault())
			{
				e_ClubBasicInfoPanel.SetEmblem(userData.emblem_item_id.GetValueOrDefault());
			}

			// The emblem button is enabled only when user data is present; otherwise both the
			// button and the panel are turned off.
			isEmblemChangeable = true;
		}
		
		//エンブレムを押せるかどうかの状態
		e_ClubBasicInfoPanel.SetEnableEmblemButton(isEmblemChangeable);
		
		e_ClubBasicInfoPanel.gameObject.SetActive(isUserDataValid);
	}

	//マイ情報の変更
	void updateMyInfoPanel()
	{
		bool isUserDataValid = false;	// ユーザデータの取得状況
		UserData userData = GameStateManager.mUserData.mValue;
		if (userData != null)
		{
			isUserDataValid = true;

			// The previewers are re-initialised and shown on every refresh, which undoes the
			// hiding done when the selection window opened.
			e_PreviewerFieldPlayer.Init(ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SHIRT, null);
			e_PreviewerFieldPlayer.SetActive(true);
			e_PreviewerGK.Init(ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SHIRT, null);
			e_PreviewerGK.SetActive(true);

			// Each part follows the same rule: redraw on the first pass or when its id differs
			// from the snapshot. For example, if only the field shirt changed, only SetShirt is
			// called.
			if (m_initUserData || (m_userDataOld.assistant_item_id != userData.assistant_item_id))
			{
				e_ClubMyInfoPanel.SetSecretary(userData.assistant_item_id);
			}

			if (m_initUserData || (m_userDataOld.field_uniform_items.shirt_item_id != userData.field_uniform_items.shirt_item_id))
			{
				e_ClubMyInfoPanel.SetShirt(userData.field_uniform_items.shirt_item_id);
			}

			if (m_initUserData || (m_userDataOld.field_uniform_items.pants_item_id != userData.field_uniform_items.pants_item_id))
			{
				e_ClubMyInfoPanel.SetPants(userData.field_uniform_items.pants_item_id);
			}

			if (m_initUserData || (m_userDataOld.field_uniform_items.socks_item_id != userData.field_uniform_items.socks_item_id))
			{
				e_ClubMyInfoPanel.SetSocks(userData.field_uniform_items.socks_item_id);
			}

			if (m_initUserData || (m_userDataOld.keeper_uniform_items.shirt_item_id != userData.keeper_uniform_items.shirt_item_id))
			{
				e_ClubMyInfoPanel.SetGkShirt(userData.keeper_uniform_items.shirt_item_id);
			}

			if (m_initUserData || (m_userDataOld.keeper_uniform_items.pants_item_id != userData.keeper_uniform_items.pants_item_id))
			{
				e_ClubMyInfoPanel.SetGkPants(userData.keeper_uniform_items.pants_item_id);
			}

			if (m_initUserData || (m_userDataOld.keeper_uniform_items.socks_item_id != userData.keeper_uniform_items.socks_item_id))
			{
				e_ClubMyInfoPanel.SetGkSocks(userData.keeper_uniform_items.socks_item_id);
			}
		}

		e_ClubMyInfoPanel.gameObject.SetActive(isUserDataValid);
	}

//==============================================
//　状態更新
//==============================================
	private enum State
	{
		/// <summary>
		/// Usual order: NONE, INIT, NORMAL, then MSG_WAIT, OPEN and WAIT for each selection, and
		/// back to NORMAL.
		/// </summary>
		NONE,									// 初期状態

		INIT,									//  エレメントの生成
		NORMAL,									//  通常
		EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT,	//　エンブレムユニフォーム設定ウィンドウ準備送信待ち
		EMBLEM_UNIFORM_SETTING_WINDOW_OPEN,		//　エンブレムユニフォーム設定ウィンドウ開く
		EMBLEM_UNIFORM_SETTING_WINDOW_WAIT,		//　エンブレムユニフォーム設定ウィンドウ制御

	}



	/// <summary>
	/// Called every frame in INIT and moves to NORMAL in the first frame the basic panel reports no
	/// helper image being set.
	/// </summary>
	private void stateInit()
	{
		bool isDataComplete = false;

		//ヘルパー画像待ち
		if(!e_ClubBasicInfoPanel.GetIsHelperImageSetting())
		{
			isDataComplete = true;
		}

		//表示の準備が出来たか
		if(isDataComplete)
		{
			m_state = State.NORMAL;
		}
	}

	//アイテムストック受信
	private bool callbackMessageItemStack(Network.Message message)
	{
		// The cast relies on this callback being registered only with MessageGetUserItemStacks
		// requests.
		Network.MessageGetUserItemStacks msg = (Network.MessageGetUserItemStacks)message;
	
		if (msg.receiveSuccess)		// 受信結果が成功なら
		{
			// Emblem and secretary keep the whole list; each uniform mode sets the model and part
			// the items must match.
			bool isAllSend = true;
			int model = 0;	//AVATAR_PLAYER_TYPE_FIELD
			int parts = 0;	//AVATAR_PART_TYPE_SHIRT_FRONT

			switch (m_desWinMode)
			{
			case ClubInfoDesignSelectWindow.Mode.EMBLEM:
			case ClubInfoDesignSelectWindow.Mode.SECRETARY:
				break;
			// For example, GK_UNIFORM_PANTS gives model 1 and part 2, so only items whose ItemData
			// has player type 1 and part type 2 are kept; items with no ItemData are dropped.
			case ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SHIRT: isAllSend = false; model = 0; parts = 1; break;
			case ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_PANTS: isAllSend = false; model = 0; parts = 2; break;
			case ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SOCKS: isAllSend = false; model = 0; parts = 3; break;
			case ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SHIRT: isAllSend = false; model = 1; parts = 1; break;
			case ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_PANTS: isAllSend = false; model = 1; parts = 2; break;
			case ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SOCKS: isAllSend = false; model = 1; parts = 3; break;
			}

			if (isAllSend)
			{
				m_itemStack = msg.mItems;
			}
			else
			{
				//ユニフォームのモデルとパーツでフィルタ
				m_itemStack = new List<ItemStack>();
				foreach(ItemStack itemStack in msg.mItems)
				{
					ItemData itemData = ItemDataManager.Get(itemStack.item_id);
					if (itemData != null && model == (int)itemData.avatar_player_type && parts == (int)itemData.avatar_part_type)
					{
						m_itemStack.Add(itemStack);
					}
				}
			}

			// The window is not opened here; the next Update does it in
			// stateEmblemUniformSettingWindowOpen.
			m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_OPEN;
			return true;
		}
		else
		{
			// On failure the state goes back to NORMAL so the buttons accept taps again.
			m_state = State.NORMAL;
			return false;
		}
	}

	/// <summary>
	/// Runs for a single frame: hides the previewers, fills the window with the chosen mode and
	/// stacks, registers it for the back button, and moves to WAIT.
	/// </summary>
	private void stateEmblemUniformSettingWindowOpen()
	{
		e_PreviewerFieldPlayer.SetActive(false);
		e_PreviewerGK.SetActive(false);
		e_DesignSelectWindow.Init(m_desWinMode, m_itemStack);
		e_DesignSelectWindow.SetActive(true);
		BackButtonManager.Instance.AddList(e_DesignSelectWindow.gameObject, false);
		m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_WAIT;
	}

	private void stateEmblemUniformSettingWindowWait()
	{
		// Each frame, the back-button handling for the window is given
		// OnClickCloseEmblemUniformWindow as its callback.
		BackButtonManager.Instance.BackButtonProc(e_DesignSelectWindow.gameObject, new BackButtonManager.Callback(OnClickCloseEmblemUniformWindow));

		// The window may become inactive through the close handler or through its own code; either
		// way it is unregistered, the panels are refreshed to show the new choice, and NORMAL
		// resumes.
		if (e_DesignSelectWindow.gameObject.activeSelf == false)
		{
			BackButtonManager.Instance.DeleteList(e_DesignSelectWindow.gameObject);
			updateClubInfoArea();
			m_state = State.NORMAL;
		}
	}

	private void setVisible(bool is_visible)
	{
		e_ClubInfoWindow.SetActive(is_visible);
	}
}
