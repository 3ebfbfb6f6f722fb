/*
 * Runs the player-sell list screen. Init loads the saved sell-list sort settings into
 * m_sortSetting, resets the sell box and starts a coroutine that sorts the team, drops helper
 * players and hands the rest to the panel manager. Every sort also refreshes the player-count
 * label and the not-found text. New settings from the sort screen are saved and re-applied, and a
 * successful sale rebuilds the list. The owning scene polls mNextScene, so BackToScene and the
 * club-house toggle only set it to ask for a transition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerSellList : MonoBehaviour
{
	/// <summary>
	/// Pairs a GameObject that is shown or hidden with its Text, so the message can be set once and
	/// then toggled.
	/// </summary>
	[System.Serializable]
	public class TextObject
	{
		public GameObject e_Object;
		public Text e_Text;
	}

	// プレイヤー枚数テキスト.
	public Text eTotalPlayer;

	public GameObject eReleaseParts;

	public PlayerSellListPanelManager ePanelManager;
	public SellListManager eSellManager;

	// クラブハウス画面へ遷移するトグル.
	public LabelToggle eClubHouseToggle;
	// その他選手一覧へ遷移するトグル.
	public LabelToggle ePlayerListToggle;

	public TextObject e_TextSearchNotFind;

	/// <summary>
	/// Holds a PlayerSellListScene.Next value cast to int. INVALID (-1) means stay on this screen,
	/// and Init resets it to that value.
	/// </summary>
	private int m_nextScene = -1;

	public int mNextScene { get { return m_nextScene; } }

	/// <summary>
	/// Working sort settings; they are written back to save data only inside the sort-screen
	/// callback.
	/// </summary>
	private PlayerSort.SettingData m_sortSetting;

	public PlayerSellSelectionManager eSelManager;
	//============================================================================

	protected virtual void OnDestroy()
	{
		eTotalPlayer = null;
		eReleaseParts = null;
		ePanelManager = null;
		eSellManager = null;

		eClubHouseToggle = null;
		ePlayerListToggle = null;

		e_TextSearchNotFind = null;
		m_sortSetting = null;

	}

	// 初期化.
	public void Init()
	{
		Sound.Play(Sound.BGM.ID_004);

		m_nextScene = (int)PlayerSellListScene.Next.INVALID;

		SaveDataManager.Data.m_PlayerSortSettingSellList.Copy(out m_sortSetting);

		eSellManager.Reset();

		ePanelManager.UpdateSortFiltering(m_sortSetting.IsFiltering());

		// Turns the player-list tab on and redraws both tabs; skipped when no toggle is assigned.
		if (ePlayerListToggle != null)
		{
			Toggle buf_toggle = ePlayerListToggle.gameObject.GetComponent<Toggle>();
			buf_toggle.isOn = true;

			UpdateToggle();
		}

		e_TextSearchNotFind.e_Text.text = TextDataManager.Change("MSG_SORT_NOT_FOUND_02");
		e_TextSearchNotFind.e_Object.SetActive( false );
		
		// Sorting and panel creation run as a coroutine so that panels can be revealed one per
		// frame.
		StartCoroutine(GetInitList());

		// バックボタンの管理リストに追加.
		BackButtonManager.Instance.AddList(gameObject, false);
		// システムモーダルウィンドウビューの「戻る」ボタンの挙動を制御する.
		MenuCommon.Instance.SetOnButtonClickReturnCallback( BackToScene );

		// 最大値と最小値を同時に指定する
		int max = GameConstantDataManager.Get("MAX_PLAYSELL_SELECTION_NUM").intValue;
		eSelManager.InitLink( max, 0, max );
	}

	private System.Collections.IEnumerator GetInitList()
	{
		// Team parameters are reloaded before TeamManager.Sort reads them.
		TeamManager.mInstance.ReloadPlayerTeamParameter();

		List<Player> list = GetInitSortList();
		yield return StartCoroutine(ePanelManager.SetListData(list));
	}

	/// <summary>
	/// Keeps only objects that have a Player whose IsHelper is false. E.g. five sorted objects, one
	/// of them a helper and one with no Player, give three. The count shown by updatePlayerNum is
	/// taken before this filter.
	/// </summary>
	private List<Player> GetInitSortList()
	{
		List<GameObject> result = GetSortList();
		List<Player> list = new List<Player>();
		foreach(GameObject results in result)
		{
			Player get_player = results.GetComponent<Player>();
			if(get_player != null)
			{
				if(get_player.IsHelper)
				{
					continue;
				}
				list.Add(get_player);
			}
		}
		return list;
	}

	/// <summary>
	/// Shows num against a maximum: while filtering, the maximum is the owned-player count and the
	/// text is yellow; otherwise it is the club level's footballer_cnt_max and the text is white.
	/// </summary>
	private void updatePlayerNum(int num)
	{
		int ownedNum = GameStateManager.mOwnedFootballerData.mValue.Count;
		UserData user_data = GameStateManager.mUserData.mValue;
		ClubLevelData club_lv_data = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(user_data.level);

		bool is_filtering = m_sortSetting.IsFiltering();

		int max = is_filtering ? ownedNum : club_lv_data.footballer_cnt_max;

		string text = TextDataManager.Change("MSG_COMMON_T_PLAYERNUMBER");
		eTotalPlayer.text = TextFormatter.Format(text, num.ToString(), max.ToString());

		Color color = is_filtering ? Color.yellow : Color.white;
		eTotalPlayer.color = color;
	}

	private List<GameObject> GetSortList()
	{
		List<GameObject> panels = TeamManager.mInstance.Sort(m_sortSetting);

		int num = panels.Count;
		// The not-found message is visible exactly when the sort returns no objects.
		e_TextSearchNotFind.e_Object.SetActive( num == 0 );

		updatePlayerNum(num);

		return panels;
	}

	public void Update ()
	{
		// The back button is processed only while no dialog is open.
		if(!DialogManager.mInstance.IsExistDialogAll)
		{
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}
	}

	/// <summary>
	/// Also registered in Init as the system modal's return callback. It leaves back-button
	/// handling before requesting the default transition.
	/// </summary>
	public void BackToScene()
	{
		BackButtonManager.Instance.DeleteList(gameObject);
		// シーン遷移する.
		m_nextScene = (int)PlayerSellListScene.Next.DEFAULT;
	}

	public void OnClickSortBtn()
	{
		StartCoroutine( ClickSortBtn() );
	}

	public System.Collections.IEnumerator ClickSortBtn()
	{
		// Shows the loading circle and waits a frame before creating the sort screen.
		GameStateManager.GetInstance().SetLoadingCircle(true);
		yield return 0;

		PlayerSort.SortManager sortManager = PlayerSort.SortManager.InstantiateSort();
		// 初期化 + ソート設定データの変更コールバック関数をセット.
		sortManager.Init(
			m_sortSetting,
			( PlayerSort.SettingData _data ) =>
			{
				// A null result skips saving and re-sorting; the sort screen is destroyed either
				// way.
				if( _data != null )
				{
					m_sortSetting.CopyFrom( _data );

					// ソートを保存
					SaveDataManager.Data.m_PlayerSortSettingSellList.CopyFrom( m_sortSetting );
					SaveDataManager.Save();

					// Same helper filter as GetInitSortList, applied to the sorted GameObjects.
					ePanelManager.SetSortList(GetSortList().FindAll(p => p.GetComponent<Player>() != null && !p.GetComponent<Player>().IsHelper).ToArray());

					ePanelManager.UpdateSortFiltering(m_sortSetting.IsFiltering());
				}

				// ソート画面を破棄
				GameObject.Destroy(sortManager.gameObject);
			}
		);
		yield return 0;
	}

	public void OnClickSellBtn()
	{
		Sound.PlayDecideSE();
		// The sell manager reports the outcome through this callback, and the team, reserves,
		// selections and list are rebuilt only when it is true.
		eSellManager.OnClickSellBtn(
			result =>
			{
				if(result)
				{
					// 選手リストを更新
					TeamManager instance = TeamManager.mInstance;
					instance.mEditTeam.Reload();
					// プレイヤーが予備選手に含まれている場合は、それを削除
					instance.RemovePlayerReserves(instance.mEditTeam.mReserves, true);

					ePanelManager.SetListData(GetInitSortList());
					eSellManager.Reset();
					eSelManager.ClearPanels();
					// リスト表示
					StartCoroutine(GetInitList());
				}
			}
		);
	}

	// クラブハウスへ遷移.
	public void OnValueChangeClubHouse(bool _isOn)
	{
		// Only switching the toggle on has an effect; it also empties the sell box before
		// requesting the club-house transition.
		if(_isOn == true)
		{
			Sound.PlayDecideSE();
			// バックボタンの管理リストから削除.
			BackButtonManager.Instance.DeleteList(gameObject);
			eSellManager.Reset();
			m_nextScene = (int)PlayerSellListScene.Next.SELL_CLUB_HOUSE;

			//色更新.
			UpdateToggle();
		}
	}

	private void UpdateToggle()
	{
		// Unity object truthiness skips toggles that are not assigned.
		if( eClubHouseToggle )
		{
			eClubHouseToggle.UpdateView();
		}
		if( ePlayerListToggle )
		{
			ePlayerListToggle.UpdateView();
		}
	}
}
