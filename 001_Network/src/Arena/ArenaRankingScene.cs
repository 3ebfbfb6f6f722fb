/*
 * Shows the arena ranking screen, where the player switches between a top list and a rival list
 * for the current, previous or overall league ranking. Every state change stores the new list or
 * ranking type and calls initUI again, which rebuilds the title, the reward button, both toggle
 * groups and the pooled row items from the ranking that matches the current ranking type. Row
 * items are cloned once from a hidden template and reused on later rebuilds. Toggle handlers do
 * nothing until the first initUI has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using System;


namespace Arena
{
	/// <summary>
	/// アリーナランキングシーン.
	/// </summary>
	public class ArenaRankingScene : SceneBaseInMenuCommon
	{
		#region enum

		/// <summary>
		/// リストの種類.
		/// </summary>
		public enum ListType
		{
			Top,   // トップ10.
			Rival, // ライバル.
			/// <summary>
			/// NUM is not a list; it is the count of real members and sizes the toggle arrays
			/// below.
			/// </summary>
			NUM
		}

		/// <summary>
		/// ランキングの種類.
		/// </summary>
		public enum RankingType
		{
			Ranking,
			LastRanking,
			LeagueRanking,
			/// <summary>
			/// NUM gives the toggle array length here too, so real members must stay before it.
			/// </summary>
			NUM
		}

		#endregion // enum

		#region インスペクター設定項目

		[SerializeField] private Text e_titleText;                   // タイトルテキスト.
		[SerializeField] private Text e_listTitleText;               // リストタイトルテキスト.
		[SerializeField] private GameObject e_scrollView;            // スクロールビュー.
		[SerializeField] private ScrollRect e_scrollRect;            // スクロールレクト.
		[SerializeField] private Transform e_scrollT;                // スクロールビュー.
		[SerializeField] private ArenaRankingItem e_rankingItemBase; // アリーナランキングアイテム.
		[SerializeField] private GameObject e_notFound;              // 情報なし.
		[SerializeField] private Text e_notFoundText;                // 情報なしテキスト.
		[SerializeField] private GameObject e_rewardListButton;      // ランキング報酬一覧ボタン.
		[SerializeField] private Text e_rewardListButtonText;        // ランキング報酬一覧ボタンテキスト.
		[SerializeField] private LockButton e_lockRewardListButton;  // ロックするボタン.

		#endregion // インスペクター設定項目

		#region フィールド

		// List部分.

		[SerializeField] private UnityEngine.UI.Toggle[] e_listTypeToggle = new Toggle[(int)ListType.NUM]; // リスト部分のトグルボタン.
		/// <summary>
		/// Both arrays are indexed by the enum value, so element order in the inspector must follow
		/// the enum order.
		/// </summary>
		[SerializeField] private LabelToggle[] e_listTypeToggleText = new LabelToggle[(int)ListType.NUM]; // リスト部分のトグルボタンのテキスト.

		// RankingType部分.

		[SerializeField] private UnityEngine.UI.Toggle[] e_rankingTypeToggle = new Toggle[(int)RankingType.NUM]; // ランキング部分のトグルボタン.
		[SerializeField] private LabelToggle[] e_rankingTypeToggleText = new LabelToggle[(int)RankingType.NUM]; // ランキング部分のトグルボタンのテキスト.

		/// <summary>
		/// Set at the end of initUI; the toggle handlers return early while it is false.
		/// </summary>
		private bool m_isInit = false; // 初期化済みフラグ.

		private ListType m_listType; // リストの種類.
		private RankingType m_rankingType; // ランキングの種類.

		/// <summary>
		/// Pool of cloned rows that only grows: a rebuild with fewer entries hides the surplus rows
		/// instead of destroying them.
		/// </summary>
		private List<ArenaRankingItem> m_rankingItemList; // ランキングアイテムリスト.

		/// <summary>
		/// Created once in init and passed to every row on every rebuild, so toggling the list or
		/// ranking type reuses it.
		/// </summary>
		private ArenaRankingItem.TextureDictParam m_textureDictParam; // ランキングアイテムのテクスチャ辞書のパラメーター.

		#endregion // フィールド

		#region メソッド

		/// <summary>
		/// Registers the scene with the scene changer and starts it inactive.
		/// </summary>
		private void Awake()
		{
			SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ARENA_RANKING, this);
			ActivateScene(false,false);

		}

		/// <summary>
		/// Checked every frame so the device back button goes through the same path as the
		/// on-screen back button.
		/// </summary>
		void Update()
		{
			BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClickButtonBack);
		}

		/// <summary>
		/// シーンの初期化処理.
		/// </summary>
		protected override void init()
		{
			base.init();

			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			
			// トグルの初期化.

			m_listType = ListType.Top;
			// Defaults to the current ranking, but the previous ranking is shown first while the
			// next ranking entry period is active.
			m_rankingType = RankingType.Ranking;
			// 表示期間中なら「前回のランキング」がデフォルトになる.
			if( ArenaDataManager.IsNextRankingEntryPeriod() == true )
			{
				m_rankingType = RankingType.LastRanking;
			}

			// Must exist before initUI, because initRankingList hands it to each row.
			m_textureDictParam = new ArenaRankingItem.TextureDictParam();
			m_textureDictParam.Init();

			// UIの初期化.
			initUI();
		}
		/// <summary>
		/// A normalized vertical position of 1 scrolls the list to its top.
		/// </summary>
		protected override void afterInit()
		{
			base.afterInit();

			if(e_scrollRect != null){
				e_scrollRect.verticalNormalizedPosition = 1f;
			}
		}

		/// <summary>
		/// UIの初期化処理.
		/// </summary>
		private void initUI()
		{
			// Routes the shared menu's return button through clickReturn, so it follows the same
			// dialog and scene-change checks.
			MenuCommon.Instance.SetOnButtonClickReturnCallback (() => 
				{
					clickReturn();
				});

			/////////////////
			// 基本部分.

			// アイテムはアクティブだったら非アクティブにしておく.

			if (e_rankingItemBase != null && e_rankingItemBase.CachedG.activeSelf == true) {
				// The template row stays hidden; only its clones are shown.
				e_rankingItemBase.CachedG.SetActive(false);
			}

			// タイトル.

			if(e_titleText != null){
				// ランキングの名前を取得.
				string ranking_name = this.getRankingName(m_rankingType);
				// A non-empty schedule name is inserted into the title format; otherwise a fixed
				// title for the ranking type is used.
				if(!string.IsNullOrEmpty(ranking_name)) {
					e_titleText.text = string.Format (TextDataManager.Change ("MSG_ARENA_T_RANKING_TITLE"), ranking_name);
				}else{
					// 名前が見つからなかった場合はランキングタイプから名前の設定を決定する.
					switch (m_rankingType) {
					case RankingType.Ranking:
						e_titleText.text = TextDataManager.Change ("MSG_ARENA_T_RANKING_TITLE_THIS");
						break;
					case RankingType.LastRanking:
						e_titleText.text = TextDataManager.Change ("MSG_ARENA_T_RANKING_TITLE_LAST");
						break;
					case RankingType.LeagueRanking:
						e_titleText.text = TextDataManager.Change ("MSG_ARENA_T_RANKING_TITLE_OVERALL");
						break;
					}
				}
			}

			// リストのタイトル.
			if(e_listTitleText != null){
				switch(m_listType){
				case ListType.Top:
					// The top list title and the Top toggle label take their count from the
					// SEARCH_ARENA_RANKING_LIST_NUMBER constant.
					e_listTitleText.text = string.Format (TextDataManager.Change ("MSG_ARENA_T_RANKING_LIST_TITLE_TOP"), GameConstantDataManager.Get("SEARCH_ARENA_RANKING_LIST_NUMBER").intValue);
					break;
				case ListType.Rival:
					e_listTitleText.text = TextDataManager.Change ("MSG_ARENA_T_RANKING_LIST_TITLE_RIVAL");
					break;
				}
			}

			// スクロールビュー.
			// ※ 要素が 0 個の時は非活性にする.

			// 見つからなかった時にはいったん非表示にしておく.

			if (e_notFound != null) {
				// Hidden here and shown again by initRankingList only when the chosen list is
				// empty.
				e_notFound.SetActive(false);
			}
			if (e_notFoundText != null) {
				e_notFoundText.text = string.Empty;
			}

			////////////////
			// 「各ランキング報酬一覧」ボタン.

			initRewardListButton();

			/////////////////
			// List部分.

			// テキスト設定.

			if (e_listTypeToggleText != null && e_listTypeToggleText.Length >= (int)ListType.NUM) {
				// Labels are only written when the array has at least one entry per enum member,
				// so indexing by enum value stays in range.
				e_listTypeToggleText [(int)ListType.Top].view.text = string.Format(TextDataManager.Change("MSG_ARENA_B_RANKING_TOP"), GameConstantDataManager.Get("SEARCH_ARENA_RANKING_LIST_NUMBER").intValue);
				e_listTypeToggleText [(int)ListType.Rival].view.text = TextDataManager.Change("MSG_ARENA_B_RANKING_RIVAL");
			}

			// Marks the current list type as selected and locks it.
			setListTypeToggle(m_listType);

			////////////////
			// RankingType 部分.

			// テキスト設定.

			if (e_rankingTypeToggleText != null && e_rankingTypeToggleText.Length >= (int)RankingType.NUM) {
				e_rankingTypeToggleText [(int)RankingType.Ranking].view.text = TextDataManager.Change ("MSG_ARENA_B_RANKING_THIS");
				e_rankingTypeToggleText [(int)RankingType.LastRanking].view.text = TextDataManager.Change ("MSG_ARENA_B_RANKING_LAST");
				e_rankingTypeToggleText [(int)RankingType.LeagueRanking].view.text = TextDataManager.Change ("MSG_ARENA_B_RANKING_OVERALL");
			}

			// Marks the current ranking type as selected and locks it, after its labels have been
			// set.
			setRankingTypeToggle(m_rankingType);

			/////////////////
			// Scroll View部分.

			// リストの初期化.
			bool success_init = this.initRankingList();

			// スクロールビューをアクティブにするかどうか.

			if (success_init == true) {
				// initRankingList returns false only when the template or the scroll content
				// transform is missing; an empty list still counts as success and keeps the view
				// active.
				if(e_scrollView != null && !e_scrollView.activeSelf) {
					e_scrollView.SetActive(true);
				}
			}else{
				if(e_scrollView != null && e_scrollView.activeSelf) {
					e_scrollView.SetActive(false);
				}
			}

			// From here on, toggle presses are handled.
			m_isInit = true;
		}

		/// <summary>
		/// ランキングリストの初期化.
		/// </summary>
		/// <returns>初期化できたら true.</returns>
		private bool initRankingList()
		{
			// Without a template no rows can be cloned, so the scroll view is left hidden.
			if (e_rankingItemBase == null) {
				return false;
			}

			// ベースのアイテムは非アクティブにしておく.
			if (e_rankingItemBase.CachedG.activeSelf == true) {
				e_rankingItemBase.CachedG.SetActive(false);
			}

			if (e_scrollT == null) {
				return false;
			}

			// When there is no ranking data, an empty ranking stands in so the code below runs
			// with an empty list and shows the no-data text.
			ArenaRanking arena_ranking = this.getArenaRanking();
			if (arena_ranking == null) {
				arena_ranking = new ArenaRanking();
			}

			// 表示するランキング情報を取得.
			List<ArenaRankingValues> values_list = null;
			switch (m_listType) {
			case ListType.Top:
				values_list = arena_ranking.top;
				break;
			case ListType.Rival:
				values_list = arena_ranking.rival;
				break;
			}
			// A missing list is treated as empty.
			if (values_list == null) {
				values_list = new List<ArenaRankingValues>();
			}

			if (m_rankingItemList == null) {
				m_rankingItemList = new List<ArenaRankingItem>();
			}

			// 足りない分のアイテムを生成.
			int values_count = values_list.Count;
			// Only clones the shortfall: with 4 pooled rows and 10 entries, 6 rows are cloned;
			// with 10 pooled rows and 3 entries, none are.
			for (int index = m_rankingItemList.Count; index < values_count; ++index) {
				ArenaRankingItem item = UnityEngine.Object.Instantiate<ArenaRankingItem>(e_rankingItemBase);
				item.CachedT.SetParent(e_scrollT, false);
				m_rankingItemList.Add(item);
			}

			// アイテムの設定.
			for (int index = 0; index < m_rankingItemList.Count; ++index) {
				ArenaRankingItem item = m_rankingItemList [index];

				// Rows past the entry count stay in the pool but are hidden; with 10 rows and 3
				// entries, rows 3 to 9 are hidden.
				if (index >= values_count) {
					// 余ったアイテムは非表示.
					if (item.CachedG.activeSelf == true) {
						item.CachedG.SetActive(false);
					}
					continue;
				}

				ArenaRankingValues values = values_list [index];
				// Entries with no user data keep their row hidden, but they still count toward the
				// emptiness check below.
				if (values == null || values.other_user == null) {
					if (item.CachedG.activeSelf == true) {
						item.CachedG.SetActive(false);
					}
					continue;
				}

				// A row is shown only when it accepts the data; a failed set hides it.
				bool success_set = item.SetUserData(values, m_textureDictParam);
				if (success_set == true) {
					if (!item.CachedG.activeSelf) {
						item.CachedG.SetActive(true);
					}
				} else {
					if (item.CachedG.activeSelf == true) {
						item.CachedG.SetActive(false);
					}
				}
			}

			// 情報がない時の表示.
			if (e_notFound != null && e_notFoundText != null) {
				// The message is only shown when both the container and its text exist, and it
				// depends on the raw entry count rather than on how many rows are visible.
				if (values_list.Count <= 0) {
					// Messages are checked in order: the previous ranking while results are being
					// counted, then an empty rival list when the top list has entries and the
					// player's rank is above zero, and otherwise plain no data.
					if (m_rankingType == RankingType.LastRanking && ArenaDataManager.GetArenaRankingStatus() == ArenaDataManager.ArenaRankingStatus.COUNTING) {
						// 集計中.
						e_notFoundText.text = TextDataManager.Change ("MSG_ARENA_T_RANKING_RESULT_COUNTING");
					} else if (m_listType == ListType.Rival && arena_ranking.top != null && arena_ranking.top.Count > 0 && arena_ranking.rank > 0) {
						// ランク外.
						e_notFoundText.text = TextDataManager.Change ("MSG_ARENA_T_RANKING_RESULT_OUTSIDE_RANK");
					} else {
						// データなし.
						e_notFoundText.text = TextDataManager.Change ("MSG_ARENA_T_RANKING_RESULT_NO_DATA");
					}
					e_notFound.SetActive(true);
				} else {
					e_notFound.SetActive(false);
				}
			}

			// Each rebuild scrolls back to the top so a newly chosen list starts at its first row.
			if (e_scrollRect != null) {
				e_scrollRect.verticalNormalizedPosition = 1f;
			}

			return true;
		}

		/// <summary>
		/// 「ランキング一覧」ボタンの初期化.
		/// </summary>
		private void initRewardListButton()
		{
			// The reward list button is shown for the current and previous rankings and hidden for
			// the overall league ranking.
			if (e_rewardListButton != null) {
				switch (m_rankingType) {
				case RankingType.Ranking:
				case RankingType.LastRanking:
					e_rewardListButton.SetActive(true);
					break;
				default:
					e_rewardListButton.SetActive(false);
					break;
				}
			}

			if (e_rewardListButtonText != null) {
				e_rewardListButtonText.text = TextDataManager.Change ("MSG_ARENA_B_RANKING_REWARD_LIST");
			}

			ArenaRanking arena_ranking = this.getArenaRanking();

			if (e_lockRewardListButton != null) {
				// Locked when there is no ranking for the current type or its schedule id is zero
				// or less, which matches the early returns in OnClickButtonRewardList.
				if(arena_ranking == null || arena_ranking.schedule_id <= 0) {
					e_lockRewardListButton.mLocked = true;
				} else {
					e_lockRewardListButton.mLocked = false;
				}
			}
		}

		/// <summary>
		/// 戻るボタンを押した時の処理.
		/// </summary>
		/// <returns>The return.</returns>
		private bool clickReturn()
		{
			// Refuses to leave while any dialog is open or a scene change is already in progress;
			// the caller uses the result to decide whether to play a sound.
			if ( DialogManager.mInstance.IsExistDialogAll || SceneChanger.Instance.IsSceneChanging )
				return false;

			// On success, moves to the arena league scene.
			ArenaUtility.SceneChangeArenaLeague();

			return true;
		}

		/// <summary>
		/// 戻るボタンを押した時の処理.
		/// </summary>
		public void OnClickButtonBack()
		{
			// The decide sound plays only when the return was actually started.
			bool is_send = this.clickReturn();
			if( is_send == true )
			{
				Sound.PlayDecideSE();
			}
		}

		/// <summary>
		/// Listの「トップ10」ラベルトグルボタン押下の処理.
		/// </summary>
		public void OnClickButtonTopTen()
		{
			// Every toggle handler has the same two guards: nothing before the first initUI, and
			// nothing when its own toggle is off, so only a toggle being turned on triggers a
			// rebuild.
			if (!m_isInit) {
				return;
			}

			// 同じ値のトグルは無視.

			if (e_listTypeToggle[(int)ListType.Top].isOn == false) {
				return;
			}

			// The decide sound plays before the list is rebuilt.
			Sound.PlayDecideSE();

			this.changeListType (ListType.Top);
		}

		/// <summary>
		/// Listの「ライバル」ラベルトグルボタン押下の処理.
		/// </summary>
		public void OnClickButtonRival()
		{
			if (!m_isInit) {
				return;
			}

			// 同じ値のトグルは無視.

			if (e_listTypeToggle[(int)ListType.Rival].isOn == false) {
				return;
			}

			Sound.PlayDecideSE();

			this.changeListType (ListType.Rival);
		}

		/// <summary>
		/// 「各ランキング報酬一覧」ボタン押下時の処理.
		/// </summary>
		public void OnClickButtonRewardList()
		{
			// Unlike the toggle handlers, this handler does not check the init flag.
			if (DialogManager.mInstance.IsExistDialogAll) {
				return;
			}

			// The sound plays before the data checks, so it is heard even when no dialog opens.
			Sound.PlayDecideSE();

			if (ArenaDataManager.HasArenaRankingData() == false) {
				return;
			}

			ArenaRanking arena_ranking = this.getArenaRanking();
			if(arena_ranking == null) {
				return;
			}

			// スケジュール0の場合は報酬が無いので処理を無視する.
			if(arena_ranking.schedule_id <= 0) {
				return;
			}

			// The dialog's result callback does nothing.
			ArenaUtility.ShowRankingRewardDialog(arena_ranking.schedule_id, (dialog, result)=>{});
		}

		/// <summary>
		/// RankingTypeの「今回」ラベルトグルボタン押下の処理.
		/// </summary>
		public void OnClickButtonRanking()
		{
			if (!m_isInit) {
				return;
			}

			// 同じ値のトグルは無視.

			if (e_rankingTypeToggle[(int)RankingType.Ranking].isOn == false) {
				return;
			}

			Sound.PlayDecideSE();

			this.changeRankingType (RankingType.Ranking);
		}

		/// <summary>
		/// RankingTypeの「先週」ラベルトグルボタン押下の処理.
		/// </summary>
		public void OnClickButtonLastRanking()
		{
			if (!m_isInit) {
				return;
			}

			// 同じ値のトグルは無視.

			if (e_rankingTypeToggle[(int)RankingType.LastRanking].isOn == false) {
				return;
			}

			Sound.PlayDecideSE();

			this.changeRankingType (RankingType.LastRanking);
		}

		/// <summary>
		/// RankingTypeの「総合」ラベルトグルボタン押下の処理.
		/// </summary>
		public void OnClickButtonLeagueRanking()
		{
			if (!m_isInit) {
				return;
			}

			// 同じ値のトグルは無視.

			if (e_rankingTypeToggle[(int)RankingType.LeagueRanking].isOn == false) {
				return;
			}

			Sound.PlayDecideSE();

			this.changeRankingType (RankingType.LeagueRanking);
		}

		/// <summary>
		/// リストの種類を変えた時の処理.
		/// </summary>
		/// <param name="list_type">リストの種類.</param>
		private void changeListType(ListType list_type)
		{
			// The rebuild reads this field, so it must be set before initUI runs.
			m_listType = list_type;

			// 再初期化.

			this.initUI();
		}

		/// <summary>
		/// ランキングの種類を変えた時の処理.
		/// </summary>
		/// <param name="ranking_type">ランキングの種類.</param>
		private void changeRankingType(RankingType ranking_type)
		{
			// The title, reward button and row data all come from the ranking picked by this
			// field.
			m_rankingType = ranking_type;

			// 再初期化.

			this.initUI();
		}

		/// <summary>
		/// リスト種類の切替.
		/// </summary>
		private void setListTypeToggle(ListType list_type)
		{
			// Entries whose toggle or label is null, or that have no matching label, are skipped
			// without stopping the loop.
			if (e_listTypeToggle == null || e_listTypeToggleText == null) {
				return;
			}

			for (int index = 0; index < e_listTypeToggle.Length; ++index) {
				if (e_listTypeToggle [index] == null || e_listTypeToggleText.Length <= index || e_listTypeToggleText [index] == null) {
					continue;
				}

				if (index == (int)list_type) {
					// ONにして、interactableをoffにする.
					e_listTypeToggle [index].isOn = true;
					// The selected toggle cannot be pressed again, while the other toggles stay
					// pressable.
					e_listTypeToggle [index].interactable = false;
				} else {
					e_listTypeToggle [index].isOn = false;
					e_listTypeToggle [index].interactable = true;
				}

				// テキスト色を再設定.
				e_listTypeToggleText [index].UpdateView ();
			}
		}

		/// <summary>
		/// ランキング種類の切替.
		/// </summary>
		private void setRankingTypeToggle(RankingType ranking_type)
		{
			if (e_rankingTypeToggle == null || e_rankingTypeToggleText == null) {
				return;
			}

			// The same selection and lock rules apply here as in setListTypeToggle, with
			// UpdateView refreshing each label's color after isOn changes.
			for (int index = 0; index < e_rankingTypeToggle.Length; ++index) {
				if (e_rankingTypeToggle [index] == null || e_rankingTypeToggleText.Length <= index || e_rankingTypeToggleText [index] == null) {
					continue;
				}

				if (index == (int)ranking_type) {
					// ONにして、interactableをoffにする.
					e_rankingTypeToggle [index].isOn = true;
					e_rankingTypeToggle [index].interactable = false;
				} else {
					e_rankingTypeToggle [index].isOn = false;
					e_rankingTypeToggle [index].interactable = true;
				}

				// テキスト色を再設定.
				e_rankingTypeToggleText [index].UpdateView ();
			}
		}

		/// <summary>
		/// ランキング情報.
		/// </summary>
		/// <returns>アリーナランキング.</returns>
		private ArenaRanking getArenaRanking()
		{
			// Returns null when no ranking data has been received, and callers treat that as an
			// empty or locked state.
			if (ArenaDataManager.HasArenaRankingData () == false) {
				return null;
			}

			// Maps the ranking type to the current, previous or overall league ranking in the
			// received ranking data.
			switch (m_rankingType) {
			case RankingType.Ranking:
				return ArenaDataManager.Instance.mMessenger.mArenaRankingData.current_ranking;

			case RankingType.LastRanking:
				return ArenaDataManager.Instance.mMessenger.mArenaRankingData.before_ranking;

			case RankingType.LeagueRanking:
				return ArenaDataManager.Instance.mMessenger.mArenaRankingData.total_league_ranking;
			}

			return null;
		}

		/// <summary>
		/// ランキングの名前を取得する（マスタテーブルの情報から）
		/// </summary>
		/// <returns>ランキングの名前.</returns>
		private string getRankingName(RankingType ranking_type)
		{
			// Reads the scene's current ranking type. It returns empty for the league ranking, for
			// a missing ranking, for a schedule id of zero or less, or when the schedule table has
			// no entry, and otherwise returns the schedule's name.
			if (m_rankingType == RankingType.LeagueRanking) {
				return string.Empty;
			}

			ArenaRanking arena_ranking = this.getArenaRanking();
			if (arena_ranking == null) {
				return string.Empty;
			}

			if (arena_ranking.schedule_id <= 0) {
				return string.Empty;
			}

			ArenaRankingScheduleData data = ArenaRankingScheduleDataManager.Get (arena_ranking.schedule_id);
			if (data == null) {
				return string.Empty;
			}

			return data.name;
		}

		#endregion // メソッド
	}
}
