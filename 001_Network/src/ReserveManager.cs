/*
 * Fills the reserve scroll list with PlayerPanels and keeps the member count label and the empty
 * message in step with deletions, sorting and filtering. Players beyond the scroll's panel limit
 * are kept as data only. A sort change made while this object is inactive leaves m_sortChange set,
 * so OnEnable refreshes the panels later.
 */
using UnityEngine;

using UnityEngine.UI;

public class ReserveManager : PlayerPanelManager
{
	public Text		eMemberNumText;
	/// <summary>
	/// Decremented by DeletePlayer and overwritten by SetMemberNum; it is the number shown in the
	/// label.
	/// </summary>
	public int m_count;
	private bool m_is_filtering;
	private bool m_sortChange;
	public Text e_EmptyText; //選手が0の時、もしくは検索結果に該当選手がいないときに
	public GameObject eLockerRoomBtn;
	public GameObject e_SortFilteringObj;

	/**
	 * OnDestroy
	 */
	protected override void OnDestroy()
	{
		eMemberNumText = null;
		// Playerオブジェクト破棄はスクロールパネルで処理

		e_EmptyText = null;

		eLockerRoomBtn = null;

		base.OnDestroy();
	}

	void OnEnable()
	{
		// Catches up on a panel refresh that SetSortList skipped while this object was inactive.
		if(this.m_sortChange)
		{
			this.ScrollUpdate();
		}
	}



	/**
	 * 選手のセット
	 */
	override public void SetPlayer( Player _player )
	{
		// 登録キャパがオーバー
		if( eScroll.IsPanelLimitOver() )
		{
			// オブジェクト生成しないでデータのみ保持しとく
			eScroll.AddPlayer( _player );
		}
		else
		{
			// Each new panel is cleared, set up as a Reserve panel and filled before the scroll
			// takes it.
			GameObject obj = GameObject.Instantiate( ePlayerPanel ) as GameObject;
			PlayerPanel panel = obj.GetComponent<PlayerPanel>();
			panel.ResetImage();
			panel.SetPlayer( _player, PlayerPanelBase.Category.Reserve );
			panel.UpdateParam();

			eScroll.AddPanel( panel );
		}
	}


	/**
	 * ソート用リスト設定
	 */
	public override void SetSortList( GameObject[] _list )
	{
		if(_list == null)
		{
			return;
		}

		// Set before sorting and cleared only when the panels could be refreshed at once.
		this.m_sortChange = true;
		base.SetSortList( _list );
		checkEmptyMsg();

		if(this.gameObject.activeSelf)
		{
			this.ScrollUpdate();
			this.m_sortChange = false;
		}
	}

	public override void DeletePlayer( GameObject _panel )
	{
		// The count drops before the base delete, and the label is redrawn with the current filter
		// state.
		this.m_count--;

		base.DeletePlayer( _panel );

		checkEmptyMsg();

		this.SetMemberNum( this.m_count, this.m_is_filtering );
	}




	/**
	 * 移動
	 */
	public void MovePlayer( Player _player )
	{
		if( _player == null )
		{
			return;
		}

		this.eScroll.DeletePlayer(_player);

		// 一人も無ければ このメッセージを表示
		checkEmptyMsg();
	}

	// empty メッセージ表示チェック：こんにちわ
	public void CheckEmpty()
	{
		checkEmptyMsg();
	}

	// このマネージャーの選手が0人なら empty 表示
	private void checkEmptyMsg()
	{
		if( e_EmptyText != null )
		{
			// 所持人数が 18 より大きいなら もしかしたら検索結果0で empty 表示したいのかもしれない
			int player_num = GameStateManager.mOwnedFootballerData.mValue.Count;
			// The empty text shows only when the owned count exceeds TeamManager.eTeamSlot.End and
			// the list has no players; at or below that count it stays hidden even for an empty
			// list.
			bool temp_flg = (player_num <= (int)TeamManager.eTeamSlot.End) && true;

			bool empty_flg = (temp_flg == false) && (base.PlayerCount == 0) && true;

			e_EmptyText.gameObject.SetActive( empty_flg );
		}
	}

	// 人数表示
	public void SetMemberNum( int _count, bool is_filtering )
	{
		this.m_count = _count;
		this.m_is_filtering = is_filtering;

		// 今フィルタリングのリストを表示してるのか
		int member_num = GameStateManager.mOwnedFootballerData.mValue.Count;
		UserData userData = GameStateManager.mUserData.mValue;
		ClubLevelData data = ClubLevelDataManager.Get( userData.level );	// クラブレベル取ってこい
		int max
		= (this.m_is_filtering
			? member_num
			: data.footballer_cnt_max	// 所持選手数上限は footballer_cnt_max
		);

		string msg = TextDataManager.Change( "MSG_COMMON_T_PLAYERNUMBER" );
		eMemberNumText.text = TextFormatter.Format( msg, this.m_count.ToString(), max.ToString());

		Color temp_color = this.m_is_filtering ? Color.yellow : Color.white;
		eMemberNumText.color = temp_color;
	}

	private void ScrollUpdate()
	{
		// Only the first eLimitCount slots are refreshed, and slots with no PlayerPanel are
		// skipped.
		for( int i = 0; i < eScroll.eLimitCount; ++i )
		{
			PlayerPanel panel = eScroll.GetPlayerPanel( i ) as PlayerPanel;
			if( panel != null )
			{
				panel.UpdateParam();

			}
		}
	}

	public void ResetScrollPosition()
	{
		eScroll.ResetPosition();
	}

	public void UpdateSortFiltering(bool is_filtering)
	{
		this.e_SortFilteringObj.SetActive(is_filtering);
	}

	/**
	 * マスク描画更新
	 * @param _isClubhouse	クラブハウス時：TRUE
	 */
	public void UpdateMaskAll(bool _isClubhouse) {
		// スクロールにはもう表示すべき人しかいないので全員ループで大丈夫
		for(int i = 0, size = eScroll.mLength; i < size; i++) {
			Player player = eScroll.GetPlayer (i);
			bool studyAbroad = TeamManager.IsStudyingAbroad (player);

			// 海外遠征中はマスク表記
			if (studyAbroad == true) {
				PlayerPanel panel = (PlayerPanel) eScroll.GetPlayerPanel (i);
				if (panel != null) {
					panel.UpdateMask (_isClubhouse);
				}
			}
		}
	}

	// 選手リストのパラメータを差し替え
	public void UpdateParam() {
		if (eScroll != null) {
			this.ScrollUpdate ();
		}
	}
}
