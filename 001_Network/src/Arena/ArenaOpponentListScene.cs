/*
 * Shows the arena opponent list for league, ranking or practice matches, using the opponent list
 * cached in ArenaDataManager. init creates the texture caches and builds the UI through initUI. In
 * practice mode it then reruns the last search held in the practice history, either by ranking id
 * or by custom search values. afterInit opens the search dialog when no ranking is open and no
 * history exists. Every search callback clears and rewrites the history, updates the list title
 * and calls initUI again. Leaving sends a delete-opponents request and changes to the league scene
 * on success, while picking an opponent confirms, sends the selection and starts the match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using A;
using MessageBase = Network.MessageBase;

namespace Arena
{
	public class ArenaOpponentListScene : SceneBaseInMenuCommon
	{
		[SerializeField]
		private	UnityEngine.UI.Text			e_titleText;

		/////////////////////////////////////////////////
		// Search.
		/////////////////////////////////////////////////

		[SerializeField]
		private	GameObject					e_searchUI;

		[SerializeField]
		private	UnityEngine.UI.Text			e_searchRankingButtonText;
		[SerializeField]
		private	UnityEngine.UI.Text			e_searchNextRankingButtonText;
		[SerializeField]
		private	UnityEngine.UI.Text			e_searchCustomButtonText;

		/// <summary>
		/// initSearchUI locks this button, and the next one, whenever the matching ranking id from
		/// the arena info is zero or negative.
		/// </summary>
		[SerializeField]
		private	LockButton					e_lockSearchRankingButton;
		[SerializeField]
		private	LockButton					e_lockSearchNextRankingButton;

		/////////////////////////////////////////////////
		// Opponent List.
		/////////////////////////////////////////////////

		[SerializeField]
		private	UnityEngine.UI.Text			e_listTitleText;

		[SerializeField]
		private	GameObject					e_scrollView;
		[SerializeField]
		private	UnityEngine.UI.ScrollRect	e_scrollRect;
		[SerializeField]
		private	Transform					e_scrollT;
		[SerializeField]
		private	ArenaOpponentItem			e_opponentItemBase;
		/// <summary>
		/// Pool of row clones. initOpponentList only grows it and hides surplus rows, and exit
		/// destroys it.
		/// </summary>
		private	List<ArenaOpponentItem>		m_opponentItemList;

		[SerializeField]
		private	GameObject					e_notFound;
		[SerializeField]
		private	UnityEngine.UI.Text			e_notFoundText;

		/// <summary>
		/// Created fresh in init before initUI runs, because each row and the confirm dialog
		/// receive these caches.
		/// </summary>
		private ArenaOpponentItem.TextureDictParam	m_opponentTextureDictParam;
		private ArenaFootballerItem.TextureDictParam m_footballerTextureDictParam;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake()
		{
			// Registers with SceneChanger and starts deactivated, so the scene changer decides
			// when this screen appears.
			SceneChanger.Instance.SetSceneObject( SceneChanger.SceneName.ARENA_OPPONENT_LIST, this );
			ActivateScene( false, false );
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update()
		{
			// Runs every frame so the device back button reaches OnClickButtonBack through
			// BackButtonManager.
			BackButtonManager.Instance.BackButtonProc( gameObject , new BackButtonManager.Callback( OnClickButtonBack ) );
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void init()
		{
			base.init();

			MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );

			// Must come before initUI, because initOpponentList hands m_opponentTextureDictParam
			// to every row it fills.
			m_opponentTextureDictParam = new ArenaOpponentItem.TextureDictParam();
			m_opponentTextureDictParam.Init();
			m_footballerTextureDictParam = new ArenaFootballerItem.TextureDictParam();
			m_footballerTextureDictParam.Init();

			initUI();

			if( isPracticeMatch() )
			{
				initListTitleText();

				// With a saved history, a positive cached ranking id reruns the ranking search,
				// and the return skips the custom rerun. Otherwise the saved custom values are
				// searched again. Both calls are asynchronous, so the list drawn by initUI is
				// rebuilt when the reply arrives.
				if( ArenaDataManager.Instance.mPracticeMatchOpponentsHistory != null )
				{
					if( ArenaDataManager.GetCachedArenaRankingID () > 0 )
					{
						getArenaPracticeMatchOpponents( ArenaDataManager.GetCachedArenaRankingID() );
						return;
					}
					getArenaPracticeMatchOpponents( ArenaDataManager.Instance.mPracticeMatchOpponentsHistory.m_SearchResultSelectedValues );
				}
				else
				{
					// With no history, only the cached ranking id is recorded and no new search is
					// sent.
					if( ArenaDataManager.GetCachedArenaRankingID () > 0 )
					{
						ArenaDataManager.SetPracticeMatchOpponentsHistoryArenaRankingId ( ArenaDataManager.GetCachedArenaRankingID () );
					}
				}
			}
		}

		/// <summary>
		/// 初期化の終わり
		/// </summary>
		protected override void afterInit()
		{
			base.afterInit();

			if( e_scrollRect != null )
			{
				// A normalized vertical position of 1.0 puts the scroll view at its top.
				e_scrollRect.verticalNormalizedPosition = 1.0f;
			}

			// 検索のポップアップ.
			if( isPracticeMatch()
				&& ArenaDataManager.HasArenaInfo()
				&& ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentRankingId <= 0
				&& ArenaDataManager.Instance.mResponseArenaInfo.m_NextRankingId <= 0
				&& ArenaDataManager.Instance.mPracticeMatchOpponentsHistory == null
				&& !DialogManager.mInstance.IsExistDialogAll )
			{
				callSearchDialog();
			}
		}

		/// <summary>
		/// 終了。
		/// </summary>
		protected override void exit()
		{
			// Frees every row's textures and GameObject before base.exit. Nulling the list makes
			// the next init clone fresh rows from the template.
			if( m_opponentItemList != null )
			{
				foreach(  ArenaOpponentItem item in m_opponentItemList )
				{
					if( item == null )
					{
						continue;
					}
					item.DestroyTexture();
					if( item.gameObject != null )
					{
						GameObject.Destroy( item.CachedG );
					}
				}
				m_opponentItemList.Clear();
				m_opponentItemList = null;
			}

			base.exit();
		}

		/// <summary>
		/// UIの初期化。
		/// </summary>
		private void initUI()
		{
			MenuCommon.Instance.SetOnButtonClickReturnCallback( () => { clickReturn(); } );

			// The template stays hidden so it never shows as a row, and its inactive clones become
			// visible only after SetUserData succeeds.
			if( e_opponentItemBase != null && e_opponentItemBase.CachedG.activeSelf )
			{
				e_opponentItemBase.CachedG.SetActive( false );
			}

			string title_text = string.Empty;

			// A match type outside these three cases leaves the title empty.
			switch( ArenaDataManager.GetCachedLeagueType() )
			{
				case GameStateManager.ArenaMatchType.League:
					title_text = TextDataManager.Change ( "MSG_ARENA_T_OPPONENT_LIST_LEAGUE" );
					break;
				case GameStateManager.ArenaMatchType.Ranking:
					title_text = TextDataManager.Change ( "MSG_ARENA_T_OPPONENT_LIST_RANKING" );
					break;
				case GameStateManager.ArenaMatchType.Practice:
					title_text = TextDataManager.Change ( "MSG_ARENA_T_OPPONENT_LIST_PRACTICE" );
					break;
			}

			if( e_titleText != null )
			{
				e_titleText.text = title_text;
			}

			if( e_searchUI != null )
			{
				if( isPracticeMatch() )
				{
					e_searchUI.SetActive( true );
				}
				else
				if( e_searchUI.activeSelf )
				{
					e_searchUI.SetActive( false );
				}
			}

			if( e_searchRankingButtonText != null )
			{
				e_searchRankingButtonText.text = TextDataManager.Change ( "MSG_ARENA_B_SEARCH_RANKING" );
			}
			if( e_searchNextRankingButtonText != null )
			{
				e_searchNextRankingButtonText.text = TextDataManager.Change ( "MSG_ARENA_B_SEARCH_NEXT_RANKING" );
			}
			if( e_searchCustomButtonText != null )
			{
				e_searchCustomButtonText.text = TextDataManager.Change ( "MSG_ARENA_B_SEARCH_CUSTOM" );
			}

			initSearchUI();

			// In practice mode the list title comes from initListTitleText instead.
			if( e_listTitleText != null
				&& !isPracticeMatch() )
			{
				e_listTitleText.text = TextDataManager.Change ( "MSG_ARENA_T_OPPONENT_LIST" );
			}

			if( e_notFound != null )
			{
				e_notFound.SetActive( false );
			}
			if( e_notFoundText != null )
			{
				e_notFoundText.text = string.Empty;
			}
			// initOpponentList returns false only when the template or the scroll parent is
			// missing. An empty opponent list still returns true, so the scroll view stays visible
			// next to the not-found panel.
			bool is_found = initOpponentList();
			if( is_found )
			{
				if( e_scrollView != null
					&& !e_scrollView.activeSelf )
				{
					e_scrollView.SetActive( true );
				}
			}
			else
			{
				if( e_scrollView != null
					&& e_scrollView.activeSelf )
				{
					e_scrollView.SetActive( false );
				}
			}
		}

		/// <summary>
		/// リストタイトルテキストの初期化。
		/// </summary>
		private void initListTitleText()
		{
			if( !isPracticeMatch() )
			{
				return;
			}

			if( e_listTitleText == null )
			{
				return;
			}

			if( !ArenaDataManager.HasArenaInfo() )
			{
				return;
			}

			string title_text = string.Empty;

			// ランキングID取得.
			int ranking_id = ArenaDataManager.GetCachedArenaRankingID();

			// A positive ranking id gives a title only when it equals the current or the next
			// ranking id. Any other id, or a missing schedule entry, leaves the title empty.
			if( ranking_id > 0 )
			{
				ArenaRankingScheduleData ranking = ArenaRankingScheduleDataManager.Get ( ranking_id );
				if( ranking != null  )
				{
				if( ranking_id == ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_CurrentRankingId )
					{
					title_text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_RANKING_NAME_TITLE" ) ,
							new object[]{ ranking.name } );
					}
				else
				if( ranking_id == ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_NextRankingId )
					{
					title_text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_NEXT_RANKING_NAME_TITLE" ) ,
							new object[]{ ranking.name } );
					}
				}
			}
			else
			if(ArenaDataManager.Instance.mPracticeMatchOpponentsHistory != null)
			{
				initListTitleText( ArenaDataManager.Instance.mPracticeMatchOpponentsHistory.m_SearchResultSelectedValues );
				return;
			}

			e_listTitleText.text = title_text;
		}

		/// <summary>
		/// リストタイトルテキストの初期化。
		/// </summary>
		private void initListTitleText( ArenaOpponentSearchDialog.ResultSelectedValues result_selected_values )
		{
			if( e_listTitleText == null )
			{
				return;
			}

			// Each limit prints as its number when positive and as the hyphen text otherwise. For
			// example, max rarity 5, total rarity 0 and weight 120 give "5", the hyphen text and
			// "120".
			e_listTitleText.text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_CUSTOM_SEARCH_TITLE" ), new object[]{
				( result_selected_values.mMaxRarity > 0 ) ? result_selected_values.mMaxRarity.ToString () : TextDataManager.Change ( "MST_ARENA_T_HYPHEN" ),
				( result_selected_values.mMaxTotalRarity > 0 ) ? result_selected_values.mMaxTotalRarity.ToString () : TextDataManager.Change ( "MST_ARENA_T_HYPHEN" ),
				( result_selected_values.mMaxTotalWeight > 0 ) ? result_selected_values.mMaxTotalWeight.ToString () : TextDataManager.Change ( "MST_ARENA_T_HYPHEN" ) } );
		}

		/// <summary>
		/// 検索UIの初期化。
		/// </summary>
		private void initSearchUI()
		{
			if( !isPracticeMatch() )
			{
				return;
			}

			if( !ArenaDataManager.HasArenaInfo() )
			{
				return;
			}

			if( e_lockSearchRankingButton != null )
			{
				if( ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentRankingId <= 0 )
				{
					e_lockSearchRankingButton.mLocked = true;
				}
				else
				{
					e_lockSearchRankingButton.mLocked = false;
				}
			}

			if( e_lockSearchNextRankingButton != null )
			{
				if( ArenaDataManager.Instance.mResponseArenaInfo.m_NextRankingId <= 0 )
				{
					e_lockSearchNextRankingButton.mLocked = true;
				}
				else
				{
					e_lockSearchNextRankingButton.mLocked = false;
				}
			}
		}

		/// <summary>
		/// 対戦相手リストの初期化。
		/// </summary>
		/// <returns><c>true</c>, if opponent list was inited, <c>false</c> otherwise.</returns>
		private bool initOpponentList()
		{
			if( e_opponentItemBase == null )
			{
				return false;
			}
			if( e_opponentItemBase.CachedG.activeSelf )
			{
				e_opponentItemBase.CachedG.SetActive( false );
			}

			if( e_scrollT == null )
			{
				return false;
			}

			// Without a cached list an empty one is used, so every row is hidden and the not-found
			// message appears.
			List<ArenaOpponent> opponent_list = null;
			if( ArenaDataManager.HasCachedOpponentList() )
			{
				opponent_list = ArenaDataManager.Instance.mCachedOpponentList.arena_opponents;
			}
			else
			{
				opponent_list = new List<ArenaOpponent>();
			}

			if( m_opponentItemList == null )
			{
				m_opponentItemList = new List<ArenaOpponentItem>();
			}

			int opponent_list_count = opponent_list.Count;

			// Clones only the missing rows. With 3 pooled rows and 5 opponents, indexes 3 and 4
			// are created. Passing false to SetParent keeps each clone's local layout values.
			for (int i = m_opponentItemList.Count; i < opponent_list_count; i++)
			{
				ArenaOpponentItem trainingCardItem = Instantiate (e_opponentItemBase);
				trainingCardItem.CachedT.SetParent (e_scrollT, false);

				m_opponentItemList.Add (trainingCardItem);
			}

			// Rows past the opponent count are hidden rather than destroyed. With 5 rows and 2
			// opponents, rows 2 to 4 are hidden.
			for (int i = 0; i < m_opponentItemList.Count; i++)
			{
				if (i >= opponent_list_count)
				{
					if (m_opponentItemList [i].CachedG.activeSelf)
					{
						m_opponentItemList [i].CachedG.SetActive (false);
					}
					continue;
				}

				ArenaOpponent opponent = opponent_list[i];
				if( opponent == null
					|| opponent.opponent == null )
				{
					if( m_opponentItemList[ i ].CachedG.activeSelf )
					{
						m_opponentItemList[ i ].CachedG.SetActive ( false );
					}
					continue;
				}

				// SelectOpponent becomes the row's tap callback, and a row that SetUserData
				// rejects stays hidden.
				bool is_initialized = m_opponentItemList[ i ].SetUserData( opponent , m_opponentTextureDictParam , SelectOpponent );
				if( is_initialized )
				{
					if( ! m_opponentItemList[ i ].CachedG.activeSelf )
					{
						m_opponentItemList[ i ].CachedG.SetActive ( true );
					}
				}
				else
				{
					if( m_opponentItemList[ i ].CachedG.activeSelf )
					{
						m_opponentItemList[ i ].CachedG.SetActive ( false );
					}
				}
			}

			if( e_notFound != null
				&& e_notFoundText != null )
			{
				// The not-found panel is updated only when both its object and its text are
				// assigned.
				if( opponent_list.Count <= 0 )
				{
					e_notFoundText.text = TextDataManager.Change ( "MSG_ARENA_T_OPPONENTS_NO_DATA" );
					e_notFound.SetActive( true );
				}
				else
				{
					e_notFound.SetActive( false );
				}
			}

			if( e_scrollRect != null )
			{
				e_scrollRect.verticalNormalizedPosition = 1.0f;
			}

			return true;
		}

		/// <summary>
		/// 前の画面に戻る。
		/// </summary>
		private bool clickReturn()
		{
			// Returns false while blocked, so OnClickButtonBack plays no sound. It returns true
			// even when only a confirmation dialog was opened.
			if( DialogManager.mInstance.IsExistDialogAll
				|| SceneChanger.Instance.IsSceneChanging )
			{
				return false;
			}

			bool is_confirm = false;
			// A confirmation is asked only when the cached opponent list has a cost above zero.
			if( ArenaDataManager.HasCachedOpponentList() )
			{
				is_confirm = ( ArenaDataManager.Instance.mCachedOpponentList.cost > 0 )
					&& true;
			}
			else
			{
				is_confirm = false;
			}
			if( is_confirm )
			{
				// Result 1 is the confirming button. Any other result keeps the player on this
				// screen.
				DialogManager.mInstance.CallWarningDialog ( TextDataManager.Change ( "MSG_ARENA_D_OPPONENT_LIST_RETURN_CONFIRM" ) , ( Dialog dialog , int result ) => {
					if( result == 1 )
					{
						cancelSelectOpponent();
					}
				} );
			}
			else
			{
				cancelSelectOpponent();
			}

			return true;
		}

		/// <summary>
		/// 前の画面に戻る。
		/// </summary>
		public void OnClickButtonBack()
		{
			bool result = clickReturn();

			if( result )
			{
				Sound.PlayDecideSE();
			}
		}

		/// <summary>
		/// 今期の対戦相手予選を開始する。
		/// </summary>
		public void OnClickButtonSearchRanking() 
		{
			// The decide sound plays before the arena-info check, so the tap is heard even when
			// nothing is searched.
			if( !canProcess() )
			{
				return;
			}

			Sound.PlayDecideSE();

			if( !ArenaDataManager.HasArenaInfo() )
			{
				return;
			}

			confirmSearch( ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentRankingId );
		}

		/// <summary>
		/// 次期の対戦相手予選を開始する。
		/// </summary>
		public void OnClickButtonSearchNextRanking() 
		{
			if( !canProcess() )
			{
				return;
			}

			Sound.PlayDecideSE();

			if( !ArenaDataManager.HasArenaInfo() )
			{
				return;
			}

			confirmSearch( ArenaDataManager.Instance.mResponseArenaInfo.m_NextRankingId );
		}

		/// <summary>
		/// 条件を指定して対戦相手予選を開始する。
		/// </summary>
		public void OnClickButtonSearchCustom() 
		{
			if( !canProcess() )
			{
				return;
			}

			Sound.PlayDecideSE();

			callSearchDialog();
		}

		/// <summary>
		/// 確認して対戦相手予選を開始する。
		/// </summary>
		private void confirmSearch( int arena_ranking_id )
		{
			if( !ArenaDataManager.HasArenaInfo() )
			{
				return;
			}

			// Ids of zero or less mean no such ranking exists, which is the same case that locks
			// the search buttons.
			if( arena_ranking_id <= 0 )
			{
				return;
			}

			ArenaRankingScheduleData ranking = ArenaRankingScheduleDataManager.Get ( arena_ranking_id );
			if( ranking == null )
			{
				return;
			}

			string arena_ranking_type_text = string.Empty;

			// The ranking-type text stays empty when the id matches neither the current nor the
			// next ranking.
			if( arena_ranking_id == ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_CurrentRankingId )
			{
				arena_ranking_type_text = TextDataManager.Change ( "MSG_ARENA_T_RANKING_TYPE_THIS" );
			}
			else
			if( arena_ranking_id == ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_NextRankingId )
			{
				arena_ranking_type_text = TextDataManager.Change ( "MSG_ARENA_T_RANKING_TYPE_NEXT" );
			}

			// The limits use the same positive-number-or-hyphen rule as the custom-search title.
			string message = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_D_CONFIRM_SEARCH_OPPONENTS" ), new object[]{
				arena_ranking_type_text,
				ranking.name,
				( ranking.pitch_limit_rarity_max > 0 ) ? ranking.pitch_limit_rarity_max.ToString () : TextDataManager.Change ( "MST_ARENA_T_HYPHEN" ),
				( ranking.pitch_limit_total_rarity_max > 0 ) ? ranking.pitch_limit_total_rarity_max.ToString () : TextDataManager.Change ( "MST_ARENA_T_HYPHEN" ),
				( ranking.pitch_limit_total_weight_max > 0 ) ? ranking.pitch_limit_total_weight_max.ToString () : TextDataManager.Change ( "MST_ARENA_T_HYPHEN" ) } );
			// Only the yes result (1) sends the search request.
			DialogManager.mInstance.CallAppliDialogBase ( message , BaseDialog.ButtonType.YesNo, ( Dialog dialog , int result ) => {
				if( result == 1 )
				{
					getArenaPracticeMatchOpponents( arena_ranking_id );
				}
			} , true , null , false , TextAnchor.UpperCenter );
		}

		/// <summary>
		/// 練習試合の対戦相手を引く。
		/// </summary>
		private void getArenaPracticeMatchOpponents( int arena_ranking_id )
		{
			// On success the history is cleared and then given the cached ranking id, not the
			// argument. Next the title is set and the whole UI is rebuilt from the new cached
			// list.
			ArenaUtility.CallGetArenaPracticeMatchOpponents ( arena_ranking_id , () => {
				ArenaDataManager.ClearPracticeMatchOpponentsHistory();
				ArenaDataManager.SetPracticeMatchOpponentsHistoryArenaRankingId ( ArenaDataManager.GetCachedArenaRankingID () );
				initListTitleText();
				callbackAfterSearch();
			} );
		}

		/// <summary>
		/// 練習試合の対戦相手を引く。
		/// </summary>
		private void getArenaPracticeMatchOpponents( ArenaOpponentSearchDialog.ResultSelectedValues result_selected_values )
		{
			// On success the history is replaced by these search values, so the next init can
			// rerun the same custom search.
			ArenaUtility.CallGetArenaPracticeMatchOpponents ( result_selected_values , () => {
				ArenaDataManager.ClearPracticeMatchOpponentsHistory();
				ArenaDataManager.SetPracticeMatchOpponentsHistorySearchResultSelectedValues ( result_selected_values );
				initListTitleText( result_selected_values );
				callbackAfterSearch();
			} );
		}

		/// <summary>
		/// 検索後のコールバック。
		/// </summary>
		private void callbackAfterSearch()
		{
			initUI();
		}

		/// <summary>
		/// 練習試合か？
		/// </summary>
		private bool isPracticeMatch()
		{
			if( ArenaDataManager.GetCachedLeagueType() == GameStateManager.ArenaMatchType.Practice )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 検索ダイアログを呼ぶ。
		/// </summary>
		private void callSearchDialog()
		{
			// Only result 1 starts a search, using the values the player picked in the dialog.
			DialogManager.mInstance.CallArenaOpponentSearchDialog ( ( Dialog dialog , int result ) =>
				{
					switch( result )
					{
						case 1:
							{
								ArenaOpponentSearchDialog opponent_search_dialog = (ArenaOpponentSearchDialog)dialog;
								if( opponent_search_dialog == null )
								{
									return;
								}
								getArenaPracticeMatchOpponents ( opponent_search_dialog.mResultSelectedValues );
							}
							break;
					}
				} );
		}

		/// <summary>
		/// 選択をキャンセルする。
		/// </summary>
		private void cancelSelectOpponent()
		{
			// The scene change waits for the server reply; see callbackDeleteArenaOpponents.
			new Network.MessageDeleteArenaOpponents( callbackDeleteArenaOpponents ).Run();
		}

		/// <summary>
		/// 対戦相手レコードを削除する通信のコールバック。
		/// </summary>
		private bool callbackDeleteArenaOpponents( MessageBase msg )
		{
			// Returns true only for a DELETE_RESULT reply with no error, and only after starting
			// the change to the league scene.
			bool result = false;

			if( msg == null )
			{
				return result;
			}

			if( msg.msgId != Network.MSG_SERVER_TO_CLIENT_PROTOCOL.DELETE_RESULT )
			{
				return result;
			}

			if( msg.isNoError )
			{
				ArenaUtility.SceneChangeArenaLeague ();
				result = true;
			}

			return result;
		}

		/// <summary>
		/// 対戦相手を選択する。
		/// </summary>
		public void SelectOpponent( ArenaOpponent arena_opponent )
		{
			// Taps are ignored while a dialog is open or a scene change is running, and for
			// opponents that IsEnableArenaOpponent rejects.
			if( DialogManager.mInstance.IsExistDialogAll
				|| SceneChanger.Instance.IsSceneChanging )
			{
				return;
			}

			if( ! ArenaDataManager.IsEnableArenaOpponent ( arena_opponent ) )
			{
				return;
			}

			DialogManager.mInstance.CallArenaMatchOpponentConfirmDialog ( arena_opponent.opponent , m_footballerTextureDictParam , ( Dialog dialog , int result ) =>
			{
				// Here result 0 confirms, unlike the search and return dialogs, which use 1.
				if( result == 0 )
				{
					// The first callback starts the match when the reply has no error. The second
					// callback reloads this scene for the two status codes below and does nothing
					// for any other code.
					ArenaDataManager.Instance.mMessenger.SelectArenaMatchOpponent ( arena_opponent.opponent_type , arena_opponent.opponent_id , ( Network.Message msg ) =>
					{
						if( ! msg.isNoError )
						{
							return;
						}

						ArenaUtility.SceneChangeMatch ( arena_opponent.opponent , ArenaDataManager.GetCachedLeagueType () );
					} , ( Network.Message msg ) =>
					{
						switch( msg.statusCode )
						{
							case Network.StatusCode.ARENA_UPDATED_USER_TEAM_SHADOW:
							case Network.StatusCode.ARENA_RANKING_MATCH_EXPIRED_SWITCH_LEAGUE:
								SceneChanger.Instance.SceneChange( SceneChanger.SceneName.ARENA_OPPONENT_LIST , true );
								break;
						}
					} );
				}
			} );
		}

		/// <summary>
		/// 処理可能か。
		/// </summary>
		private bool canProcess()
		{
			// Also blocks input while the arena messenger reports an open connection, so two
			// requests cannot overlap.
			if( DialogManager.mInstance.IsExistDialogAll
				|| SceneChanger.Instance.IsSceneChanging
				|| ArenaDataManager.Instance.mMessenger.IsConnect()
				)
			{
				return false;
			}
			return true;
		}
	}
}
