/*
 * Sends arena requests to the server and keeps their latest responses. Each public request method
 * stores the caller's callbacks, records mCommand, sets m_connect and posts a Network message with
 * a success-path handler and an error handler. The success-path handler clears m_connect, copies
 * message.result into mStatusCode and checks that the message id matches the request. On success
 * it stores the response and, for the info, opponent and practice requests, pushes tickets or
 * cached opponents into ArenaDataManager. It then calls the caller's callback once and empties
 * that slot. Each request kind has one callback slot, so a second call made before the response
 * arrives replaces the first caller's callback.
 */
using System;
using Protocol = Network;

namespace Arena
{
	[Serializable]
	public class Messenger
	{
		// ========================================
		// １：ランキング情報取得

		[Serializable]
		public class ResponseArenaInfo
		{
			public RankingAwards m_LastRankingAwards = null;   // 最後に終了したランキング要報酬リスト
			public int m_LastEntryAwardRankingId;              // 前期ランキング報酬ID
			public RankingAwards m_LastEntryAwards = null;     // 前期出場報酬リスト
			public int m_CurrentRankingId;                     // 今のランキング要報酬リストID
			public int m_NextRankingId;                        // 次のランキング要報酬リストID
			public int m_AfterNextRankingId;                   // 次の次のランキング要報酬リストID
			public int m_NextRankingEntryPeriodFlag;           // 今のランキングに出場できるか
			public int m_ArenaGachaSheduleId;                  // ガチャスケジュールID（０はオフ状態）
			public int m_Class;                                // クラス
			public int m_CurrentRank;                          // みんなの順位 (投稿直後は前期自分の順位)
			public int m_LeaguePoint;                          // リーグポイント (投稿直後は空)
			public int m_CanEntryRanking;                      // ランキング参加資格
			public int m_CanEntryPromotion;                    // 昇級資格
			public int m_ArenaTicket;                              // アリーナのチケット (空の場合に入る)
			public MatchResult m_TodayMatchResult;             // 本日の対戦結果
			public MatchResult m_CurrentClassMatchResult;      // 対戦結果
			public System.Collections.Generic.List<int> m_CurrentRankingTodayMatchResults;		// 今ランキング本日の対戦結果
			public RankingMatchResult m_CurrentRankingMatchResult;				// 今ランキング対戦結果

			public CachedOpponentData m_CachedOpponentData;			// ランキング情報、対戦相手の配列
			public int m_ScoutBadgeCount;				// 新着スカウトバッジ数
		}

		// ２：ランキング対戦相手取得
		[Serializable]
		public class ResponseArenaMatchOpponents
		{
			public CachedOpponentData m_CachedOpponentData;			// ランキング情報、対戦相手の配列
			/// <summary>
			/// Pushed into ArenaDataManager by callbackGetArenaMatchOpponents, the same way the
			/// info response's ticket is.
			/// </summary>
			public int m_ArenaTicket;
		}

		[Serializable]
		public class ResponseArenaPracticeMatchOpponents
		{
			/// <summary>
			/// Read by both callbackGetArenaPracticeMatchOpponents and
			/// DummyCallbackGetArenaPracticeMatchOpponents and passed to ArenaDataManager.
			/// </summary>
			public CachedOpponentData m_cachedOpponentData;			// ランキング情報、対戦相手の配列
		}

		// 既読にする種類（SaveArenaInfoAlreadyRead の already_read_type）
		public enum ResponseArenaInfoAwardsHolderType
		{
			LAST_RANKING_AWARDS = 1,	// 最後に終了したランキング報酬
			LAST_ENTRY_AWARDS = 2,		// 前期出場報酬
		}

		// ３：ランキング対戦相手確定
		[Serializable]
		public class ResponseArenaMatchOpponent
		{
			public CachedOpponentData m_CachedOpponentData;			// ランキング情報、対戦相手の配列
		}

		/// <summary>
		/// Several success-path handlers pass the message to this callback even when resultFlag is
		/// false, so a callback should check message.resultFlag or mStatusCode itself.
		/// </summary>
		public delegate void CallbackAfterMessage(Protocol.Message message);
		public int m_arenaScoutScheduleId = -1;

		// ========================================

		// アリーナ通信関係のコマンド
		public Protocol.Command mCommand { get; private set; }

		// サーバからの戻り値
		[UnityEngine.SerializeField]
		private Network.StatusCode m_statusCode;
		/// <summary>
		/// Starts as BEFORE_SEND and is overwritten only by success-path handlers, after the null
		/// check. Error handlers never update it, so it can still hold the status of an earlier
		/// response.
		/// </summary>
		public Network.StatusCode mStatusCode
		{
			get { return m_statusCode; }
			private set { m_statusCode = value; }
		}

		// 通信中かどうか
		[UnityEngine.SerializeField]
		private bool m_connect;
		/// <summary>
		/// Only clears the connecting flag. Stored callbacks and responses are left as they are, so
		/// a response that arrives later still runs its handler.
		/// </summary>
		public void Reset()
		{
			m_connect = false;
		}
		/// <summary>
		/// A caller polling this to wait for a response stops waiting once an error dialog is up,
		/// because the flag is cleared here as soon as DialogManager reports one.
		/// </summary>
		public bool IsConnect()
		{
			if (m_connect)
			{
				if (DialogManager.mInstance.IsExistErrorDialog)
				{
					m_connect = false;
					
				}
			}
			return m_connect;
		}


		// アリーナ情報取得レスポンス
		[UnityEngine.SerializeField]
		private ResponseArenaInfo m_responseArenaInfo;
		/// <summary>
		/// Null from init until the first successful GetArenaInfo. A failed response leaves the
		/// previous value in place.
		/// </summary>
		public ResponseArenaInfo mResponseArenaInfo
		{
			get { return m_responseArenaInfo; }
			private set { m_responseArenaInfo = value; }
		}

		// アリーナ対戦相手取得レスポンス
		[UnityEngine.SerializeField]
		private ResponseArenaMatchOpponents m_responseArenaMatchOpponents;
		public ResponseArenaMatchOpponents mResponseArenaMatchOpponents
		{
			get { return m_responseArenaMatchOpponents; }
			private set { m_responseArenaMatchOpponents = value; }
		}

		// アリーナ対戦相手確定レスポンス
		[UnityEngine.SerializeField]
		private ResponseArenaMatchOpponent m_responseArenaMatchOpponent;
		public ResponseArenaMatchOpponent mResponseArenaMatchOpponent
		{
			get { return m_responseArenaMatchOpponent; }
			private set { m_responseArenaMatchOpponent = value; }
		}

		// アリーナ順位リストレスポンス
		[UnityEngine.SerializeField]
		private ArenaRankingData m_arenaRankingData;
		public ArenaRankingData mArenaRankingData
		{
			get { return m_arenaRankingData; }
			private set { m_arenaRankingData = value; }
		}

		// アリーナ練習モード対戦相手取得レスポンス
		[UnityEngine.SerializeField]
		private ResponseArenaPracticeMatchOpponents m_responseArenaPracticeMatchOpponents;
		public ResponseArenaPracticeMatchOpponents mResponseArenaPracticeMatchOpponents
		{
			get { return m_responseArenaPracticeMatchOpponents; }
			private set { m_responseArenaPracticeMatchOpponents = value; }
		}

		// ガチャ情報
		[UnityEngine.SerializeField]
		private ArenaGachaInfoData m_gachaInfoData = null;
		public ArenaGachaInfoData mGachaInfoData
		{
			get { return m_gachaInfoData; }
			private set { m_gachaInfoData = value; }
		}

		// ガチャ実行結果
		[UnityEngine.SerializeField]
		private ArenaPlayGachaData m_playGachaData = null;
		public ArenaPlayGachaData mPlayGachaData
		{
			get { return m_playGachaData; }
			private set { m_playGachaData = value; }
		}

		// 対戦履歴情報
		[UnityEngine.SerializeField]
		private ArenaMatchResultHistories m_matchResultHistories = null;
		public ArenaMatchResultHistories mMatchResultHistories
		{
			get { return m_matchResultHistories; }
			private set { m_matchResultHistories = value; }
		}

		// コールバック
		private CallbackAfterMessage m_callbackAfterGetArenaInfo;
		private CallbackAfterMessage m_callbackAfterGetArenaMatchOpponents;
		private CallbackAfterMessage m_callbackAfterSelectArenaMatchOpponent;
		private CallbackAfterMessage m_callbackErrorDialogAfterGetArenaMatchOpponents;
		private CallbackAfterMessage m_callbackAfterGetArenaRanking;
		private CallbackAfterMessage m_callbackAfterSaveArenaInfoAlreadyRead;
		private CallbackAfterMessage m_callbackAfterGetArenaPracticeMatchOpponents;
		private CallbackAfterMessage m_callbackAfterGetArenaGachaInfo;
		/// <summary>
		/// The gacha and history error slots are not reset by init and start as the default null.
		/// </summary>
		CallbackAfterMessage m_callbackErrorDialogAfterGetArenaGachaInfo;
		private CallbackAfterMessage m_callbackAfterPlayArenaGacha;
		CallbackAfterMessage m_callbackErrorDialogAfterPlayArenaGacha;
		private CallbackAfterMessage m_callbackAfterGetArenaMatchResultHistories;
		CallbackAfterMessage m_callbackErrorDialogAfterGetArenaMatchResultHistories;

		public Messenger()
		{
			this.mStatusCode	= Network.StatusCode.BEFORE_SEND;
			this.m_connect		= false;

			init();
		}

		// 初期化
		private void init()
		{
			// Resets the arena-info response and the callback slots used by requests 1 to 6. The
			// gacha and history fields keep their field defaults.
			mResponseArenaInfo		= null;

			m_callbackAfterGetArenaInfo					= null;
			m_callbackAfterGetArenaMatchOpponents		= null;
			m_callbackAfterSelectArenaMatchOpponent		= null;
			m_callbackErrorDialogAfterGetArenaMatchOpponents = null;
			m_callbackAfterGetArenaRanking				= null;
			m_callbackAfterSaveArenaInfoAlreadyRead		= null;
			m_callbackAfterGetArenaPracticeMatchOpponents = null;
		}
		
		// ==============================
		// ▼１．アリーナ情報取得
		//
		// アリーナ情報を取得する。
		// アリーナシーンが開始直後に呼ばれる
		//
		public void GetArenaInfo(CallbackAfterMessage callback_after_message = null)
		{
			m_callbackAfterGetArenaInfo	= callback_after_message;

			mCommand	= Protocol.Command.ID9501_ARENA_GET_ARENA_INFO;
			m_connect		= true;
			new Network.MessageGetArenaInfo(
				callbackGetArenaInfo,
				callbackErrorDialogGetArenaInfo, SceneDefine.m_MasterCheckList[99]).Post();
		}
		/// <summary>
		/// Returns true only when status is ARENA_MAINTENANCE and the TOP scene is active; every
		/// other status returns false. The caller's callback is not called on this path and stays
		/// stored.
		/// </summary>
		bool callbackErrorDialogGetArenaInfo(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;
			if (status == Network.StatusCode.ARENA_MAINTENANCE)
			{
				if (SceneChanger.Instance.IsActive(SceneChanger.SceneName.TOP))
				{
					return true;
				}
			}
			return false;
		}
		bool callbackGetArenaInfo(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;
		
			// A null message returns false without updating mStatusCode or calling the callback.
			if (message == null)
			{
				return result;
			}

			mStatusCode = message.result;

			// On an id mismatch, the status has already been recorded, but the callback is skipped
			// and stays in its slot.
			if (message.id != Protocol.Command.ID9501_ARENA_GET_ARENA_INFO)
			{
				return result;
			}
		
			// This cast depends on the id check above to match the message type.
			Network.MessageGetArenaInfo response = (Network.MessageGetArenaInfo)message;
			
			if (message.resultFlag == true)
			{
				mResponseArenaInfo	= response.m_ArenaInfo;
				// Writing the ticket and cached opponents into the shared ArenaDataManager lets
				// code that does not hold this Messenger read them.
				ArenaDataManager.Instance.SetArenaTicket(response.m_ArenaInfo.m_ArenaTicket);
				ArenaDataManager.Instance.SetCachedOpponentData(response.m_ArenaInfo.m_CachedOpponentData);
				result = true;
			}
		
			// Runs whether resultFlag was true or false; only the stored response and the return
			// value depend on it.
			if (m_callbackAfterGetArenaInfo != null)
			{
				m_callbackAfterGetArenaInfo(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterGetArenaInfo = null;
			}

			return result;
		}
		//
		// ▲１、ここまで
		// ==============================
	
		
		// ==============================
		// ▼２．アリーナ対戦相手取得
		//
		// 初めて対戦される場合はサーバでランダムに選ぶ処理後ランキング３が実行され
		// マッチングが成立
		//
		public void GetArenaMatchOpponents(int league_type, int arena_ranking_schedules_id, CallbackAfterMessage callback_after_message = null)
		{
			m_callbackAfterGetArenaMatchOpponents	= callback_after_message;

			mCommand	= Protocol.Command.ID9504_ARENA_GET_RANKING_MATCH_OPPONENTS;
			m_connect		= true;
			// On its first match, the server picks opponents at random and then runs request 3, so
			// this response can already carry a confirmed opponent.
			new Network.MessageGetArenaMatchOpponents(
				callbackGetArenaMatchOpponents,
				callbackErrorDialogGetArenaMatchOpponents,
				league_type, arena_ranking_schedules_id).Post();
		}
		bool callbackGetArenaMatchOpponents(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;

			if (message == null)
			{
				return result;
			}

			mStatusCode = message.result;
			
			if (message.id != Protocol.Command.ID9504_ARENA_GET_RANKING_MATCH_OPPONENTS)
			{
				return result;
			}

			Network.MessageGetArenaMatchOpponents response = (Network.MessageGetArenaMatchOpponents)message;
			
			if (message.resultFlag == true)
			{
				mResponseArenaMatchOpponents	= response.m_ArenaMatchOpponents;
				ArenaDataManager.Instance.SetArenaTicket(response.m_ArenaMatchOpponents.m_ArenaTicket);
				ArenaDataManager.Instance.SetCachedOpponentData(response.m_ArenaMatchOpponents.m_CachedOpponentData);
				result = true;
			}
		
			if (m_callbackAfterGetArenaMatchOpponents != null)
			{
				m_callbackAfterGetArenaMatchOpponents(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterGetArenaMatchOpponents = null;
			}

			return result;
		}
		bool callbackErrorDialogGetArenaMatchOpponents(Protocol.Message message, Network.StatusCode status) 
		{
			m_connect = false;

			// Branches on mStatusCode, the value last stored by a success-path handler, not on the
			// status parameter. When that value is ARENA_RANKING_MATCH_EXPIRED, it moves to the
			// arena league scene.
			switch (mStatusCode) {
				case Network.StatusCode.ARENA_RANKING_MATCH_EXPIRED:	// ランキング期間外
					ArenaUtility.SceneChangeArenaLeague();
					break;
			}

			return false;
		}

		// アリーナ対戦相手取得（練習用）
		public bool DummyCallbackGetArenaPracticeMatchOpponents(Protocol.Message message)
		{		
			Network.MessageGetArenaPracticeMatchOpponents response = (Network.MessageGetArenaPracticeMatchOpponents)message;
			
			response.resultFlag = true;

			mResponseArenaPracticeMatchOpponents = response.m_ArenaMatchOpponents;
			ArenaDataManager.Instance.SetCachedOpponentData(response.m_ArenaMatchOpponents.m_cachedOpponentData);

			m_connect = false;

			// 各シーンへプロセスを移行
			if (m_callbackAfterGetArenaPracticeMatchOpponents != null)
			{
				m_callbackAfterGetArenaPracticeMatchOpponents(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterGetArenaPracticeMatchOpponents = null;
			}

			return true;
		}
		//
		// ▲2、ここまで
		// ==============================
		
	
		
		// ==============================
		// ▼３．アリーナ対戦相手確定
		//
		// 対戦する相手を確定しバトルデータを割り出し、
		// バトルシーンに移行する。
		//
		public void SelectArenaMatchOpponent(int opponent_type, int opponent_id, CallbackAfterMessage callback_after_message = null, CallbackAfterMessage callback_after_message_error_dialog = null)
		{
			m_callbackAfterSelectArenaMatchOpponent	= callback_after_message;
			// The error callback goes into the slot named for the opponent-list request, and only
			// this request's error handler fires it.
			m_callbackErrorDialogAfterGetArenaMatchOpponents = callback_after_message_error_dialog;

			mCommand	= Protocol.Command.ID9505_ARENA_SELECT_ARENA_MATCH_OPPONENT;
			m_connect		= true;
			// League type and ranking id come from ArenaDataManager's cache, not from parameters,
			// so they reflect whatever was cached last.
			new Network.MessageSelectArenaMatchOpponent(
				callbackSelectArenaMatchOpponent,
				callbackErrorDialogSelectArenaMatchOpponent,
				(int)ArenaDataManager.GetCachedLeagueType(),
				ArenaDataManager.GetCachedArenaRankingID(),
				opponent_type,
				opponent_id).Post();
		}
		bool callbackSelectArenaMatchOpponent(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;
		
			if (message == null)
			{
				return result;
			}

			mStatusCode = message.result;
		
			if (message.id != Protocol.Command.ID9505_ARENA_SELECT_ARENA_MATCH_OPPONENT)
			{
				return result;
			}

			Network.MessageSelectArenaMatchOpponent response = (Network.MessageSelectArenaMatchOpponent)message;
			
			if (message.resultFlag == true)
			{
				mResponseArenaMatchOpponent	= response.m_ArenaMatchOpponent;
				ArenaDataManager.Instance.SetCachedOpponentData(response.m_ArenaMatchOpponent.m_CachedOpponentData);
				result = true;
			}
			else
			{
				// Two failure statuses still carry opponent data. For those, the cache is
				// replaced, or set to null when the response has none, so older opponents are not
				// left in it. Other failure statuses leave the cache and
				// mResponseArenaMatchOpponent untouched.
				switch (mStatusCode)
				{
				case Network.StatusCode.ARENA_UPDATED_USER_TEAM_SHADOW:					// 更新されたあなた編成データ取得
				case Network.StatusCode.ARENA_RANKING_MATCH_EXPIRED_SWITCH_LEAGUE:		// 期間外／リーグが変わったが本日対戦があった場合
					mResponseArenaMatchOpponent	= response.m_ArenaMatchOpponent;
					if (response.m_ArenaMatchOpponent != null)
					{
						ArenaDataManager.Instance.SetCachedOpponentData(response.m_ArenaMatchOpponent.m_CachedOpponentData);
					}
					else
					{
						ArenaDataManager.Instance.SetCachedOpponentData(null);
					}
					break;
				}
				
			}
			// Runs for every matching message, including the failure statuses above; result stays
			// false for them.
			if (m_callbackAfterSelectArenaMatchOpponent != null)
			{
				m_callbackAfterSelectArenaMatchOpponent(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterSelectArenaMatchOpponent = null;
			}

			return result;
		}
		/// <summary>
		/// Forwards the failed message to the caller's error callback once, then empties that slot.
		/// </summary>
		bool callbackErrorDialogSelectArenaMatchOpponent(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;
			
			// エラー処理
			if (m_callbackErrorDialogAfterGetArenaMatchOpponents != null)
			{
				m_callbackErrorDialogAfterGetArenaMatchOpponents(message);
				m_callbackErrorDialogAfterGetArenaMatchOpponents = null;
			}
			
			return false;
		}
		//
		// ▲３、ここまで
		// ==============================

		// ==============================
		// ▼４．アリーナランキング情報取得
		//
		public void GetArenaRanking(CallbackAfterMessage callback_after_message = null)
		{
			m_callbackAfterGetArenaRanking	= callback_after_message;

			mCommand	= Protocol.Command.ID9508_ARENA_GET_RANKING;
			m_connect		= true;
			new Network.MessageGetArenaRanking(
				callbackGetArenaRanking,
				callbackErrorDialogGetArenaRanking).Post();
		}
		bool callbackGetArenaRanking(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;
		
			if (message == null)
			{
				return result;
			}

			mStatusCode = message.result;

			if (message.id != Protocol.Command.ID9508_ARENA_GET_RANKING)
			{
				return result;
			}
		
			Network.MessageGetArenaRanking response = (Network.MessageGetArenaRanking)message;
			
			if (message.resultFlag == true)
			{
				// Replaced only on success, so after a failure the previous ranking data stays
				// readable.
				mArenaRankingData = response.m_ArenaRankingData;

				result = true;
			}
		
			if (m_callbackAfterGetArenaRanking != null)
			{
				m_callbackAfterGetArenaRanking(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterGetArenaRanking = null;
			}

			return result;
		}
		/// <summary>
		/// Only clears the flag. The caller's success callback is not called and stays stored until
		/// the next ranking request replaces it.
		/// </summary>
		bool callbackErrorDialogGetArenaRanking(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;

			return false;
		}
		//
		// ▲４、ここまで
		// ==============================
		
		// ==============================
		// ▼５．アリーナ情報フラグセーブ
		//
		public void SaveArenaInfoAlreadyRead(int already_read_type, int target_id, CallbackAfterMessage callback_after_message = null)
		{
			m_callbackAfterSaveArenaInfoAlreadyRead	= callback_after_message;

			mCommand	= Protocol.Command.ID9509_ARENA_SAVE_ARENA_INFO_ALREADY_READ;
			m_connect		= true;
			new Network.MessageSaveArenaInfoAlreadyRead(
				callbackSaveArenaInfoAlreadyRead,
				callbackErrorDialogSaveArenaInfoAlreadyRead,
				already_read_type,
			    target_id).Post();
		}
		bool callbackSaveArenaInfoAlreadyRead(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;
		
			if (message == null)
			{
				return result;
			}

			mStatusCode = message.result;
		
			if (message.id != Protocol.Command.ID9509_ARENA_SAVE_ARENA_INFO_ALREADY_READ)
			{
				return result;
			}
			
			// Nothing from the response is stored; the return value only reports resultFlag.
			if (message.resultFlag == true)
			{
				result = true;
			}
			
			if (m_callbackAfterSaveArenaInfoAlreadyRead != null)
			{
				m_callbackAfterSaveArenaInfoAlreadyRead(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterSaveArenaInfoAlreadyRead = null;
			}

			return result;
		}
		bool callbackErrorDialogSaveArenaInfoAlreadyRead(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;

			return false;
		}
		//
		// ▲５、ここまで
		// ==============================

		// ==============================
		// ▼６．アリーナ対戦相手練習用取得
		//
		// それぞれの条件を元に、ランダムでフレンドから取得
		//
		public void GetArenaPracticeMatchOpponents(int arena_ranking_schedules_id, 
			int max_rarity, 
			int max_total_rarity, 
			int max_total_weight, 
			CallbackAfterMessage callback_after_message = null)
		{
			m_callbackAfterGetArenaPracticeMatchOpponents = callback_after_message;

			mCommand	= Protocol.Command.ID9513_ARENA_GET_PRACTICE_MATCH_OPPONENTS;
			m_connect		= true;

			new Network.MessageGetArenaPracticeMatchOpponents(
				callbackGetArenaPracticeMatchOpponents,
				callbackErrorDialogGetArenaPracticeMatchOpponents,
				arena_ranking_schedules_id, 
				max_rarity, 
				max_total_rarity, 
				max_total_weight).Post();
		}
		/// <summary>
		/// Shares its response field and callback slot with
		/// DummyCallbackGetArenaPracticeMatchOpponents, so whichever runs first consumes the stored
		/// callback.
		/// </summary>
		bool callbackGetArenaPracticeMatchOpponents(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;
		
			if (message == null) {
				return result;
			}

			mStatusCode = message.result;

			if (message.id != Protocol.Command.ID9513_ARENA_GET_PRACTICE_MATCH_OPPONENTS) {
				return result;
			}
		
			Network.MessageGetArenaPracticeMatchOpponents response = (Network.MessageGetArenaPracticeMatchOpponents)message;
			
			if (message.resultFlag == true) {
				mResponseArenaPracticeMatchOpponents	= response.m_ArenaMatchOpponents;
				ArenaDataManager.Instance.SetCachedOpponentData(response.m_ArenaMatchOpponents.m_cachedOpponentData);
				result = true;
			}
		
			if (m_callbackAfterGetArenaPracticeMatchOpponents != null)
			{
				m_callbackAfterGetArenaPracticeMatchOpponents(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterGetArenaPracticeMatchOpponents = null;
			}

			return result;
		}
		bool callbackErrorDialogGetArenaPracticeMatchOpponents(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;

			return false;
		}
		//
		// ▲６、ここまで
		// ==============================

		// ==============================
		// ▼７．アリーナガチャ情報取得
		//
		public void GetArenaGachaInfo(int gacha_id, CallbackAfterMessage callback_after_message = null, CallbackAfterMessage callback_after_error_message = null )
		{
			m_callbackAfterGetArenaGachaInfo = callback_after_message;
			m_callbackErrorDialogAfterGetArenaGachaInfo = callback_after_error_message;

			mCommand = Protocol.Command.ID9524_GACHA_GET_ARENA_GACHA_INFO;
			m_connect = true;
			// Cleared before posting, so readers see null while the request is pending and after
			// most failures.
			mGachaInfoData = null;
			new Network.MessageGetArenaGachaInfo(
				callbackGetArenaGachaInfo,
				callbackErrorGetArenaGachaInfo,
				gacha_id).Post();
		}
		bool callbackGetArenaGachaInfo(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;

			if (message == null)
			{
				return result;
			}

			mStatusCode = message.result;

			if (message.id != Protocol.Command.ID9524_GACHA_GET_ARENA_GACHA_INFO)
			{
				return result;
			}

			Network.MessageGetArenaGachaInfo response = (Network.MessageGetArenaGachaInfo)message;

			if (message.resultFlag == true)
			{
				mGachaInfoData = response.mGachaInfo;
				result = true;
			}
            else
            {
                // ARENA_GACHA_SCHEDULE_ID_NOT_MATCH still returns gacha info. It is stored with
                // mNewFlag forced to 1, and the callback runs while result stays false. Any other
                // failure status returns false before the callback, which then stays stored.
                switch (mStatusCode)
                {
                    case Network.StatusCode.ARENA_GACHA_SCHEDULE_ID_NOT_MATCH:
                        if (response.mGachaInfo != null)
                        {
                            mGachaInfoData = response.mGachaInfo;
                            mGachaInfoData.mNewFlag = 1;
                        }
                        break;
                    default:
                        return false;
                }
            }

			if (m_callbackAfterGetArenaGachaInfo != null)
			{
				m_callbackAfterGetArenaGachaInfo(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterGetArenaGachaInfo = null;
			}

			return result;
		}
		/// <summary>
		/// Forwards the failed message to the caller's error callback once. The success callback
		/// stays in its slot.
		/// </summary>
		bool callbackErrorGetArenaGachaInfo(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;

			// 各シーンへプロセスを移行
			if (m_callbackErrorDialogAfterGetArenaGachaInfo != null)
			{
				m_callbackErrorDialogAfterGetArenaGachaInfo(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackErrorDialogAfterGetArenaGachaInfo = null;
			}
			return false;
		}
		//
		// ▲７、ここまで
		// ==============================

		// ==============================
		// ▼８．ガチャを引く
		//
		public void PlayArenaGacha(int gacha_id, int is_more_than_once, CallbackAfterMessage callback_after_message = null, CallbackAfterMessage callback_after_error_message = null)
		{
			m_callbackAfterPlayArenaGacha = callback_after_message;
			m_callbackErrorDialogAfterPlayArenaGacha = callback_after_error_message;

			mCommand = Protocol.Command.ID9525_GACHA_PLAY_ARENA_GACHA;
			// Cleared before posting so that a result from an earlier draw cannot be read as this
			// one's.
			mPlayGachaData = null;
			m_connect = true;
			new Network.MessagePlayArenaGacha(
				callbackPlayArenaGacha,
				callbackErrorPlayArenaGacha,
				gacha_id,
				is_more_than_once).Post();
		}
		bool callbackPlayArenaGacha(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;

			if (message == null)
			{
				return result;
			}

			mStatusCode = message.result;

			if (message.id != Protocol.Command.ID9525_GACHA_PLAY_ARENA_GACHA)
			{
				return result;
			}

			Network.MessagePlayArenaGacha response = (Network.MessagePlayArenaGacha)message;

			if (message.resultFlag == true)
			{
				mPlayGachaData = response.m_playGachaResult;
				result = true;
			}
			else
			{
				// On a schedule mismatch, any returned draw result is kept and the loaded gacha
				// info, if present, is marked new. ARENA_GACHA_EXPIRED keeps mPlayGachaData null
				// but still runs the callback. Any other status returns false without it.
				switch (mStatusCode)
				{
					case Network.StatusCode.ARENA_GACHA_SCHEDULE_ID_NOT_MATCH: 
                        if (response.m_playGachaResult != null)
                        {
                            mPlayGachaData = response.m_playGachaResult;
                            if (mGachaInfoData != null)
                            {
                                mGachaInfoData.mNewFlag = 1;
                            }
                        }
                        break;
					case Network.StatusCode.ARENA_GACHA_EXPIRED:
						break;
					default: 
						return false;
				}
			}

			if (m_callbackAfterPlayArenaGacha != null)
			{
				m_callbackAfterPlayArenaGacha(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterPlayArenaGacha = null;
			}
			return result;
		}
		bool callbackErrorPlayArenaGacha(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;
			// 各シーンへプロセスを移行
			if (m_callbackErrorDialogAfterPlayArenaGacha != null)
			{
				m_callbackErrorDialogAfterPlayArenaGacha(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackErrorDialogAfterPlayArenaGacha = null;
			}
			return false;
		}
		//
		// ▲８、ここまで
		// ==============================

		// ==============================
		// ▼９．アリーナ対戦結果履歴取得
		//
		public void GetArenaMatchResultHistories(CallbackAfterMessage callback_after_message = null, CallbackAfterMessage callback_after_error_message = null)
		{
			m_callbackAfterGetArenaMatchResultHistories = callback_after_message;
			m_callbackErrorDialogAfterGetArenaMatchResultHistories = callback_after_error_message;

			mCommand = Protocol.Command.ID9528_ARENA_GET_MATCH_RESULT_HISTORIES;
			m_connect = true;
			// Cleared before posting, so mMatchResultHistories is non-null only after a successful
			// response to this request.
			mMatchResultHistories = null;
			new Network.MessageGetArenaMatchResultHistories(
				callbackGetArenaMatchResultHistories, 
				callbackErrorGetArenaMatchResultHistories).Post();
		}
		bool callbackGetArenaMatchResultHistories(Protocol.Message message)
		{
			m_connect = false;
			bool result = false;

			if (message == null) {
				return result;
			}

			mStatusCode = message.result;

			if (message.id != Protocol.Command.ID9528_ARENA_GET_MATCH_RESULT_HISTORIES) {
				return result;
			}

			Network.MessageGetArenaMatchResultHistories response = (Network.MessageGetArenaMatchResultHistories)message;

			if (message.resultFlag == true) {
				mMatchResultHistories = response.mMatchResultHistories;
				result = true;
			} else {
				// The switch has only a default case, so every failure returns false without
				// calling the caller's callback.
				switch (mStatusCode) {
					default: 
						return false;
				}
			}

			if (m_callbackAfterGetArenaMatchResultHistories != null) {
				m_callbackAfterGetArenaMatchResultHistories(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackAfterGetArenaMatchResultHistories = null;
			}

			return result;
		}
		/// <summary>
		/// Forwards the failed message to the caller's error callback once and always returns
		/// false.
		/// </summary>
		bool callbackErrorGetArenaMatchResultHistories(Protocol.Message message, Network.StatusCode status)
		{
			m_connect = false;

			// 各シーンへプロセスを移行
			if (m_callbackErrorDialogAfterGetArenaMatchResultHistories != null) {
				m_callbackErrorDialogAfterGetArenaMatchResultHistories(message);
				//delegate内のイベントから切り離されるように、Invokeの直後に解除
				m_callbackErrorDialogAfterGetArenaMatchResultHistories = null;
			}
			return false;
		}
		//
		// ▲９、ここまで
		// ==============================
	}
}
