/*
 * Drives the player list screen. Init loads a copy of the saved sort setting and starts
 * GetInitList. That coroutine waits for team data, sorts the players, requests clubhouse stock
 * counts from the server and fills the panel manager. The sort button opens a sort screen; a
 * confirmed result is saved and re-sorts the panels. The screen never changes scene itself:
 * buttons and the back button only set mNextScene for the caller to read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerList : MonoBehaviour
{
	[System.Serializable]
	public class TextObject
	{
		public GameObject e_Object;
		public Text e_Text;
	}

	public Text eTotalPlayer;

	public PlayerListPanelManager ePanelManager;
	public GameObject eListTitle;
	public TextObject e_TextSearchNotFind;
	public GameObject e_SortFilteringObj;
	/// <summary>
	/// This is set true only when the clubhouse stock request fails. GetClubList resets it to false
	/// before sending.
	/// </summary>
	public bool m_gotClubNum;

	private PlayerSort.SettingData m_sortSetting;

	// プレイヤー移送処理用リンク.
	public LongShortSelectionManager eSelManager;

	public LabelToggle eClubHouseToggle;
	public LabelToggle ePlayerListToggle;

	/// <summary>
	/// A value of -1 means stay on this screen. BackToScene sets 0, OnValueChangePlayerList sets 1
	/// and OnClickFormationBtn sets 2.
	/// </summary>
	private int m_nextScene = -1;
	public int mNextScene
	{
		get
		{
			return m_nextScene;
		}
	}

	/// <summary>
	/// SetFormation.csから呼び出し初期化処理を処理する.
	/// </summary>
	public void Init()
	{
		Sound.Play(Sound.BGM.ID_004, true);
		m_nextScene = -1;
		// The screen works on a copy of the saved setting. ClickSortBtn writes changes back to the
		// save data.
		SaveDataManager.Data.m_PlayerSortSettingPlayerList.Copy(out m_sortSetting);

		if (eListTitle != null)
		{
			eListTitle.SetActive(true);
		}

		// トグルを「選手名で表示」に戻す.
		if (ePlayerListToggle != null)
		{
			Toggle myToggle = ePlayerListToggle.gameObject.GetComponent<Toggle>();
			myToggle.isOn = true;

			this.UpdateToggle();
		}

		e_TextSearchNotFind.e_Text.text = TextDataManager.Change("MSG_SORT_NOT_FOUND_02"); // 結果が見つかりませんでした
		e_TextSearchNotFind.e_Object.SetActive(false);

		e_SortFilteringObj.SetActive(m_sortSetting.IsFiltering());

		StartCoroutine(GetInitList());
		BackButtonManager.Instance.AddList(this.gameObject, false);

        // 共通メニュー
		MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
    }

	private void UpdateToggle()
	{
		if(eClubHouseToggle)
		{
			this.eClubHouseToggle.UpdateView();
		}
		if(ePlayerListToggle)
		{
			this.ePlayerListToggle.UpdateView();
		}
	}

	System.Collections.IEnumerator GetInitList()
	{
		TeamManager teamManager = TeamManager.mInstance;

		// まだ選手データができてないかも.
		while (teamManager.mPlayerTeam.TeamSetUp == false)
		{
			// Polls once per frame until the team is set up. Parameters are then reloaded before
			// sorting.
			yield return 0;
		}

		teamManager.ReloadPlayerTeamParameter();

		// 初期ソートリストを取得.
		List<Player> sortList = GetInitSortList();

		// クラブハウス状態を取る.
		GetClubList();

		// クラブハウスの選手数が確定しない場合は見つからない.
		if(m_gotClubNum == false)
		{
			// When the flag is still false this waits a single frame only, and does not wait for
			// the request to finish.
			yield return null;
		}

		// プレイヤー一覧の作成.
		yield return StartCoroutine(ePanelManager.SetListData(sortList));
	}

	// プレイヤー一覧の作成.
	public void MakePlayerList()
	{
		// プレイヤー一覧の作成.
		StartCoroutine(GetInitList());
	}

	// ソートに従った初期リストを取得.
	List<Player> GetInitSortList()
	{
		List<GameObject> gridList = GetSortList();

		List<Player> ret = new List<Player>();
		// Grid entries without a Player component are dropped from the panel data, and so are
		// helper players.
		foreach (GameObject go in gridList)
		{
			Player player = go.GetComponent<Player>();
			if (player != null)
			{
				// 助っ人は除く.
				if(player.IsHelper)
					continue;

				ret.Add(player);
			}
		}

		return ret;
	}

	// ソートに従ったリストを取得.
	List<GameObject> GetSortList()
	{
		List<GameObject> result = TeamManager.mInstance.Sort(m_sortSetting, false);

		var num = result.Count;
		// The not-found text and player count use the full sorted result, before GetInitSortList
		// removes helpers.
		e_TextSearchNotFind.e_Object.SetActive(num == 0);

		updatePlayerNum(num);

		return result;
	}

    /**
	 * 選手人数の更新
	 */
	private void updatePlayerNum(int num)
	{
		var playerLength = GameStateManager.mOwnedFootballerData.mValue.Count;
        UserData userData = GameStateManager.mUserData.mValue;
        ClubLevelData dat = ClubLevelDataManager.Get(userData.level);
		var filtering = m_sortSetting.IsFiltering();
		// The denominator is the owned footballer count while filtering, and the club level's
		// footballer_cnt_max otherwise. For example, 25 results with no filter at a level allowing
		// 40 show 25 and 40 in white; with a filter the owned count is shown and the text is
		// yellow.
		var length = filtering ? playerLength : dat.footballer_cnt_max;

		string nameFoward = TextDataManager.Change("MSG_COMMON_T_PLAYERNUMBER");
		eTotalPlayer.text = A.CommonUtil.Format(nameFoward, num.ToString(), length.ToString());
		eTotalPlayer.color = (filtering) ? Color.yellow : Color.white;
	}

	public void Update()
	{
		// The back button is handled only while no dialog is open.
		if (!DialogManager.mInstance.IsExistDialogAll)
		{
			BackButtonManager.Instance.BackButtonProc(this.gameObject);
		}
	}

	public void BackToScene()
	{
		BackButtonManager.Instance.DeleteList(this.gameObject);
		m_nextScene = 0;
    }

    // ソートボタンを押したときの処理.
    public void OnClickSortBtn()
    {
        StartCoroutine(ClickSortBtn());
    }

    // ソートボタンを押した時のコルーチン処理.
    public System.Collections.IEnumerator ClickSortBtn()
    {
		// ローディング開始.
        GameStateManager.GetInstance().SetLoadingCircle(true, true);

        // 初期化含め2フレーム待つ
        yield return 0;

		// ソート開始 上記の処理用にソート画面生成.
		var sortManager = PlayerSort.SortManager.InstantiateSort();
		// A null result leaves the settings unchanged. Otherwise the setting is saved and the
		// panels are re-sorted without helpers. The sort screen is destroyed in both cases.
		sortManager.Init(m_sortSetting, (PlayerSort.SettingData _data) => 
		{
			if (_data != null)
			{
				// 保留中のデータを保存する.
				m_sortSetting.CopyFrom(_data);
				SaveDataManager.Data.m_PlayerSortSettingPlayerList.CopyFrom(m_sortSetting);
				SaveDataManager.Save();

				ePanelManager.SetSortList(GetSortList().FindAll(p => p.GetComponent<Player>() != null && !p.GetComponent<Player>().IsHelper).ToArray());
				e_SortFilteringObj.SetActive(m_sortSetting.IsFiltering());
			}

			// ソート画面を消す.
			Object.Destroy(sortManager.gameObject);
		});

		yield return 0;
	}

	private void GetClubList()
	{
		m_gotClubNum = false;

		// The request carries the current setting's position, keeper, filter and sort values. On
		// success the clubhouse link is set up from the max stock, the current stock total and the
		// max send constant. On failure only m_gotClubNum is raised.
		new Network.MessageGetUserFootballerStocks(
			(A.ap message) => {
				Network.MessageGetUserFootballerStocks	code	= message as Network.MessageGetUserFootballerStocks;
        		if (code != null && message.IsSuccess()) {
					int maxStockNum = GameConstantDataManager.Get("MAX_FOOTBALLER_STOCK").intValue;
					int nowStockNum = code.mTotalCount;
					int maxCarryOverNum = GameConstantDataManager.Get("MAX_SEND_FOOTBALLER_TO_CLUBHOUSE_NUMBER").intValue;
					this.eSelManager.InitLink(maxStockNum, nowStockNum, maxCarryOverNum);
					return true;
				}
				else {
					m_gotClubNum = true;
					return false;
				}
			},
			(int?)0,	// オーダー.
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.CenterBack),  //センターバック
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideBack), //左サイドバック
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightSideBack), //右サイドバック
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.DeffensiveHalf),  //ディフェンシブハーフ
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.CenterHalf),  //センターハーフ
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.OffensiveHalf),  //オフェンシブハーフ
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.ShadowStriker),  //シャドウストライカー
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftMidFielder),  //左ミッドフィルダー
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightMidFielder),  //右ミッドフィルダー
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideHalf),  //左サイドハーフ
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightSideHalf),  //右サイドハーフ
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideAttacker),  //左サイドアタッカー
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightSideAttacker),  //右サイドアタッカー
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.Forward),  //フォワード
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftWing),  //左ウィング
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightWing),  //右ウィング
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.CenterForward),  //センターフォワード
			m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.Striker),  //ストライカー
			m_sortSetting.GetKeeperFilterForMessage(),	// ゴールキーパータイプ.
			m_sortSetting.GetFilterTypeForMessage(),	// フィルタータイプ.
			m_sortSetting.GetFilterValueForMessage(),	// フィルター数値.
			m_sortSetting.GetSortRoleForMessage(),	// ソートタイプ.
			m_sortSetting.GetSortTypeForMessage(),		// オーダータイプ
            0			// ポジションプレイヤータイプ
			).Send();
	}

	// フォーメーションボタンを押した時の処理.
	public void OnClickFormationBtn()
	{
		Sound.PlayDecideSE();
		BackButtonManager.Instance.DeleteList(this.gameObject);
		m_nextScene = 2;
	}

	public void OnValueChangePlayerList(bool _isOn)
	{
		if (_isOn)
		{
			Sound.PlayDecideSE();
			BackButtonManager.Instance.DeleteList(this.gameObject);
			// Only a change to on leaves the screen; switching the toggle off does nothing.
			m_nextScene = 1;
            this.UpdateToggle();
		}
	}
}
