/*
 * Keeps a working copy of one team deck so it can be edited and then compared with the stored deck
 * that GameStateManager returns for the same deck number. Choosing a deck, by number or by
 * SelectType, reloads it. Reset clones the stored TeamData and clears the editing flag. SetReserve
 * then rebuilds mReserves from the owned footballers that are not placed in that clone. While
 * m_isEditing is set, deck changes are ignored, so callers must Reset or clear the flag before
 * switching. The current-team property reloads lazily whenever no copy is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class EditTeamData
{
	/**
	 * 編集フラグ.
	 * */
	private bool m_isEditing = false;

	/**
	 * 編集時のデータ.
	 * */
	private TeamData m_editTeam = null;

	/**
	 * 現在編集中のデッキ番号.
	 * */
	private int m_currentEditDeckNum = 1;

	/**
	 * エントリーの種類
	 * */
	public int mEntryCupType = 0;
	
	/**
	 * エントリーしている回（レギュレーションデッキのみ）
	 * */
	public int? mEntryScheduleValue = null;

	/**
	 * 予備選手.
	 * */
	public long[] mReserves = new long[0];

	/// <summary>
	/// ALL has no case in ChangeCurrentDeck, so passing it leaves the current deck unchanged.
	/// </summary>
	public enum SelectType
	{
		MAIN = 0,
		CUP_ENTRY,
		REGULATION_ENTRY,
		ARENA,
		UNION_CUP,

		ALL,
	}

	/**
	 * 編集中かどうかを返す.
	 * @return 編集中かどうか
	 * */
	public bool m_IsEditing
	{
		get{
			return m_isEditing;
		}
		set{
			m_isEditing = value;
		}
	}
	
	/**
	 * 現在編集中のデッキフォーメーションを返す.
	 * @return 現在編集中のデッキフォーメーション
	 * */
	public TeamData m_CurrentTeamData {
		get {
			// If GameStateManager has no deck for this number, createEditTeam leaves m_editTeam
			// null, so this returns null and tries to reload again on the next access.
			if (m_editTeam == null) {
				Reload ();
			}
			return m_editTeam;
		}
	}
	
	/**
	 * 編集中でないデッキフォーメーションを返す.
	 * @return 編集中でないデッキフォーメーション
	 * */
	public TeamData m_OriginTeamData {
		get {
			if (m_editTeam == null) {
				Reload ();
			}
			// Returns the stored deck looked up by number, not the edit copy; the reload above
			// only makes sure a copy exists.
			return GameStateManager.GetTeamData (m_currentEditDeckNum);
		}
	}

	//オリジナルチーム情報と同じかを判定
	public bool IsEqualsOriginalTeamData()
	{
		return TeamData.Equals (this.m_CurrentTeamData, this.m_OriginTeamData);
	}

	//現在編集中のデッキ番号を取得
	public int GetCurrentEditDeckNum()
	{
		return this.m_currentEditDeckNum;
	}
	
	/**
	 * 現在編集中のデッキをリロードする.
	 * */
	public void Reload ()	{
		Reset ();
		
		//初期状態では予備選手を設定する
		SetReserve ();
	}
	
	/**
	 * 編集するデッキ情報を変更する.
	 * @param select_type 選択の種類
	 * */
	public void ChangeCurrentDeck (SelectType select_type)	{
		switch( select_type )
		{
		case SelectType.MAIN:
			int main_deck = GameStateManager.GetCurrentMainDeckNum();
			ChangeCurrentDeck(main_deck);
			break;
		case SelectType.CUP_ENTRY:
		case SelectType.REGULATION_ENTRY:
			// Both entry types resolve a deck-type constant, use the deck of that type if one
			// exists, and otherwise fall back to the main deck.
			int deck_num = -1;
			if( select_type == SelectType.CUP_ENTRY )
				deck_num = GameConstantDataManager.Get("DECK_TYPE_CUP").intValue;
			else
				deck_num = GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue;
			TeamData ctd = GameStateManager.SearchTeamData(deck_num);
			
			if( ctd != null ) {
				ChangeCurrentDeck(ctd.deck_num);
			} else {
				ChangeCurrentDeck(SelectType.MAIN);
			}
			break;
		case SelectType.ARENA:
			int arena_main_deck = GameStateManager.GetCurrentArenaMainDeckNum();
			ChangeCurrentDeck (arena_main_deck);
			break;
			
		case SelectType.UNION_CUP:
			int union_main_deck = GameStateManager.GetCurrentUnionMainDeckNum();
			ChangeCurrentDeck (union_main_deck);
			break;
		}
	}
	
	/**
	 * 編集するデッキ情報を変更する.
	 * @param deck_num デッキ番号
	 * */
	public void ChangeCurrentDeck (int deck_num)	{
		//編集中の場合は実施しない
		if (m_isEditing) {
			return;
		}
		
		m_currentEditDeckNum = deck_num;
		Reload ();
	}

	/**
	 * デッキ名を設定する.
	 * @param deck_name デッキ名
	 * */
	public void SetDeckName (string deck_name)	{
		// Requires a loaded copy in m_editTeam; a null name is ignored and does not mark the deck
		// as being edited.
		if (deck_name != null) {
			m_editTeam.deck_name = deck_name;
			m_isEditing = true;
		}
	}


	/**
	 * 予備選手を設定する.
	 * @param trade_out トレードに出す選手を含める
	 * */
	public void SetReserve (bool trade_out = false, bool update_current_team = false)	{
		// The result is every owned footballer not found among fieldPlayers, goalKeeper or
		// subPlayers; when trade_out is true, players with other_trade > 0 are also left out. For
		// example, owned ids 1–5, starters {1,2}, keeper 3 and subs {4} give {5}. With no copy or
		// no owned data the list becomes empty.
		List<long> reserves_ = new List<long> ();
		
		if (m_editTeam != null && GameStateManager.mOwnedFootballerData.mValue != null) {
			foreach (OwnedFootballerData ofd in GameStateManager.mOwnedFootballerData.mValue.Values) {
				long id = ofd.id;
				//先発に含まれている場合は対象としない
				if (System.Array.IndexOf (m_editTeam.fieldPlayers, id) >= 0) {
					continue;
				}
				
				//ゴールキーパーに含まれている場合は対象としない
				if (m_editTeam.goalKeeper == id) {
					continue;
				}
				
				//控え選手に含まれている場合は対象としない
				if (System.Array.IndexOf (m_editTeam.subPlayers, id) >= 0) {
					continue;
				}
				
				if (ofd.other_trade > 0 && trade_out) {
					continue;
				}
				reserves_.Add (id);
			}
		}
		mReserves = reserves_.ToArray ();

		if (update_current_team) {
			updateCurrentTeamReserve(); 
		}
	}
	
	private void updateCurrentTeamReserve(){
		// Keeps the team's existing reserve order but drops any id missing from the freshly built
		// mReserves; it never adds new ids. For example, reserves {7,5,9} with mReserves {5,7}
		// become {7,5}.
		List<long> reserves_ = new List<long> (m_CurrentTeamData.reserves);

		// 予備リストに無いデータは除外(トレード売却した場合を考慮)
		reserves_.RemoveAll( x =>{ return !mReserves.Contains(x); } );

		m_CurrentTeamData.reserves = reserves_.ToArray ();
	}

	/**
	 * 予備選手を控えに加える
	 * */
	public void AddBenchInTutorial()
	{
		// The copy, its bench and its reserves must all exist, and there must be at least one
		// reserve to move.
		if (m_editTeam == null || m_editTeam.subPlayers == null || m_editTeam.reserves == null) {
			return;
		}

		if (m_editTeam.reserves.Length <= 0) {
			return;
		}

		List<long> tmp_sub_player = new List<long> ();

		// Zero entries count as empty slots and are dropped, so the rebuilt bench is compacted.
		for (int i=0; i<m_editTeam.subPlayers.Length; i++) {
			if (m_editTeam.subPlayers[i] != 0)
			{
				tmp_sub_player.Add(m_editTeam.subPlayers[i]);
			}
		}

		// Fills a bench of 7 from the front of the reserves. For example, 4 subs and reserves
		// [8,9,10,11] leave 3 slots, so 8, 9 and 10 move and the reserves become [11]. With only 2
		// reserves, both move.
		if (tmp_sub_player.Count < 7) {
			int current_sub_num = tmp_sub_player.Count;
			int reserve_num = m_editTeam.reserves.Length;

			int sub_player_full_num = 7;
			int empty_sub_player_num = sub_player_full_num - current_sub_num;

			List<long> tmp_reserves = new List<long> ();
			for (int i = 0; i<reserve_num; i++) {
				tmp_reserves.Add(m_editTeam.reserves[i]);
			}

			List<long> tmp_sub_members = new List<long> ();

			if (empty_sub_player_num <= reserve_num) {
				tmp_sub_members.AddRange (tmp_reserves.GetRange (0, empty_sub_player_num));
				tmp_reserves.RemoveRange (0, empty_sub_player_num);
			} else {
				tmp_sub_members.AddRange (tmp_reserves);
				tmp_reserves.Clear ();
			}

			m_editTeam.reserves = tmp_reserves.ToArray();

			tmp_sub_player.AddRange (tmp_sub_members);
			// The new bench array is only as long as the players it holds; it is not padded with
			// zeros to 7.
			m_editTeam.subPlayers = tmp_sub_player.ToArray();
		}
	}
	
	/**
	 * 現在のデッキフォーメーションをリセットする.
	 * */
	public void Reset ()	{
		// Recloning from the stored deck throws away any unsaved edits.
		TeamData td = GameStateManager.GetTeamData (m_currentEditDeckNum);
		createEditTeam (td);
		
		//編集状態をOFFにする
		m_isEditing = false;
	}
	
	/**
	 * 保存時以外に行うチーム情報の作成を行う.
	 * */
	public void AfterSetup ()	{
		// Goes through the lazy property, so it may reload the deck first if no copy is held.
		m_CurrentTeamData.AfterSetup ();
	}
	
	/**
	 * ユーザー情報のデッキ情報を更新する.
	 * */
	public void UpdateUserDeckFlag()	{
		//投稿元のDeckData情報から、編集中のDeckDataと同内容のFlagをセットする
		m_CurrentTeamData.SetDeckFlag (m_OriginTeamData);
	}
	
	/**
	 * エントリー中のチームを編集可能かどうか
	 * @return false:更新できない true:更新できる
	 * */
	public static bool IsEntryFlag ()	{
		// Cup and regulation cups count as editable when a deck of their type exists. Any cup type
		// also counts when the shared edit instance's mEntryCupType matches it.
		bool ret = false;
		
		switch(GameStateManager.mCurrentCupData.cup_type)
		{
		case CupType.Cup:
			ret = (null != GameStateManager.SearchTeamData(GameConstantDataManager.Get("DECK_TYPE_CUP").intValue));
			break;
		case CupType.REGULATION:
			ret = (null != GameStateManager.SearchTeamData(GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue));
			break;
		default:
			break;
		}
		
		if (!ret && TeamManager.mInstance.mEditTeam.mEntryCupType == (int)GameStateManager.mCurrentCupData.cup_type) {
			ret = true;
		}

		return ret;
	}
	
	/**
	 * デッキ番号に対応するデフォルトのデッキ名を返す.
	 * @param deck_num デッキ番号
	 * @return デッキ名
	 * */
	public static string GetDefaultDeckName (int deck_num)	{
		// Numbers 1–5 map to the normal deck names and 101–105 to the arena names; any other
		// number returns an empty string.
		string name = string.Empty;
		switch (deck_num) {
		case 1:
			//基本デッキ
			name = TextDataManager.Change ("MSG_FORMATION_T_DEFAULT_NAME_01");
			break;
		case 2:
			//バランス型 
			name = TextDataManager.Change ("MSG_FORMATION_T_DEFAULT_NAME_02");
			break;
		case 3:
			//圧倒型
			name = TextDataManager.Change ("MSG_FORMATION_T_DEFAULT_NAME_03");
			break;
		case 4:
			//攻撃型 
			name = TextDataManager.Change ("MSG_FORMATION_T_DEFAULT_NAME_04");
			break;
		case 5:
			//防御型 
			name = TextDataManager.Change ("MSG_FORMATION_T_DEFAULT_NAME_05");
			break;
		case 101:
			name = TextDataManager.Change ("MSG_ARENA_T_FORMATION_DEFAULT_NAME_01");
			break;
		case 102:
			name = TextDataManager.Change ("MSG_ARENA_T_FORMATION_DEFAULT_NAME_02");
			break;
		case 103:
			name = TextDataManager.Change ("MSG_ARENA_T_FORMATION_DEFAULT_NAME_03");
			break;
		case 104:
			name = TextDataManager.Change ("MSG_ARENA_T_FORMATION_DEFAULT_NAME_04");
			break;
		case 105:
			name = TextDataManager.Change ("MSG_ARENA_T_FORMATION_DEFAULT_NAME_05");
			break;
		}
		return name;
	}
	
	private void createEditTeam (TeamData origin_team)	{
		// The copy is cleared first so that a missing stored deck leaves no stale copy behind. The
		// "as" cast yields null if Clone returns another type.
		m_editTeam = null;
		
		
		if (origin_team != null) {
			m_editTeam = origin_team.Clone () as TeamData;
		}
		
		
	}
	
}
