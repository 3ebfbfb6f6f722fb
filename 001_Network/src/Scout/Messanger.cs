/*
 * Runs the scout screen's gacha requests to the server: master version check, gacha list, drawing,
 * cancelling a retry, resetting a box, paging the history and selling a drawn result. Each public
 * request method refuses while a request is in flight, records the command in mCommand and calls a
 * play method. The play method clears the flags and sends a message whose callback applies the
 * reply only if mCommand still matches, then sets mSuccess and clears mConnect. The scene polls
 * these properties. Gacha lists pass through tutorial and limit filters and a sort, and drawn
 * results are filtered and copied for display. A stopwatch with a parsed limit time gives the
 * remaining countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Network;

namespace Scout
{
	public class Messanger
	{
		/// <summary>
		/// Names the request in flight. Each callback applies its reply only when this still equals
		/// the command it was sent for. Status code, error flags and mConnect are updated in any
		/// case.
		/// </summary>
		private NetworkCommand m_command;

		private Network.StatusCode m_statusCode;
		/// <summary>
		/// Set by every play method before sending and cleared by its callback, or by Reset. While
		/// it is set, every public request method returns false, so only one request runs at a
		/// time.
		/// </summary>
		private bool m_connect;
		/// <summary>
		/// False from the moment of sending. It becomes true only when a callback receives a
		/// successful reply for the matching command and has applied it.
		/// </summary>
		private bool m_success;

		/// <summary>
		/// Set when a reply carries master versions that CheckUpdate reports as newer and SetupAll
		/// has been started. MasterDownload polls this.
		/// </summary>
		private bool m_masterDownload;
		/// <summary>
		/// Makes MasterDownload show its dialog once per download. Both flags are cleared when the
		/// user answers the dialog with result 0.
		/// </summary>
		private bool m_masterDownloadDialog;

		/// <summary>
		/// Cleared at send and at the start of each callback. It is set by the GetPlayGachas error
		/// callback, or when callErrorDialogDayFree finds no table entry for a failed draw.
		/// </summary>
		private bool m_errDialog;
		/// <summary>
		/// Set once the error dialog path has finished: directly in the GetPlayGachas error
		/// callback, or later through CallBackErrorDialog.
		/// </summary>
		private bool m_errDialogClose;

		// guchaを保持する
		private List<UserGacha> m_originalUserGachas;

		// 表示用
		private List<UserGacha> m_userGachas;
		private List<UserTicket> m_userTickets;
		private List<GachaResult> m_originalGachaResults;
		private List<GachaResult> m_gachaResults;
		// サーバー順の結果（除外・ソート前）
		private List<GachaResult> m_serverGachaResults;
		/// <summary>
		/// Retry state from the gacha list reply. While it is non-null, the list callback restores
		/// the transaction key, results and retry count from it.
		/// </summary>
		private RetryGachaStatus m_retryGachaStatus;
		/// <summary>
		/// Sent with PlayGacha and CancelRetryGacha. It is cleared before each gacha list request
		/// and after a successful cancel, then replaced by each successful draw reply.
		/// </summary>
		private string m_transactionKey;
		private int m_retryNum;
		private string m_retryEndTime;

		/// <summary>
		/// Recorded by playPlayGacha. sortUserGachas also uses it to find the new list position of
		/// the schedule last drawn.
		/// </summary>
		public int mScheduleId;
		public int mStepId;
		public int mUsePriorityTicket;
		/// <summary>
		/// Index of the last entry in mOriginalGachaResults, or 0 when that list is empty.
		/// </summary>
		private int m_originalGachaResultLastIndex;

		// ガチャ履歴　ページ処理で使用する
		private int m_nowPage;
		/// <summary>
		/// 0 when the history has no pages, otherwise 1. It is set from the reply's max page.
		/// </summary>
		private int m_minPage;
		private int m_maxPage;
		/// <summary>
		/// Entries per page. It holds ScoutScene.GachaHistoryNumber until a reply gives the
		/// server's count.
		/// </summary>
		private int m_maxPageCnt;
		private List<GachaHistory> m_gachaHistories;

		// ステップアップ残り時間
		private StopWatchTimer m_timer;
		/// <summary>
		/// Span from the time-zone-adjusted current time to a parsed limit time.
		/// TimerGetElapsedLimit subtracts the stopwatch's elapsed time from it to get the time
		/// still left.
		/// </summary>
		private TimeSpan m_limitTime;

		/// <summary>
		/// Read by callErrorDialogDayFree when a draw fails. Each entry pairs a status code with a
		/// text key, a dialog button type and whether the code is formatted into the text.
		/// </summary>
		private readonly ErrorData[] errorDataTableDayFree = new []
		{
			new ErrorData(Network.StatusCode.GACHA_NOT_TO_USE_PAY,  "MSG_ERROR_131", BaseDialog.ButtonType.YesNoClose, false),
			new ErrorData(Network.StatusCode.GACHA_NOT_TO_USE_FREE, "MSG_ERROR_132", BaseDialog.ButtonType.Ok,		false),
		};

		private ScoutScene m_scout;
		/// <summary>
		/// Copied from the scene's flag when the gacha list is requested. If set, the list callback
		/// keeps the current mGachaResults when the reply has no retry status, and then clears the
		/// flag.
		/// </summary>
		private bool m_stepupLimitOver;

		/// <summary>
		/// Returned by updateGachaId when no entry has the schedule id.
		/// </summary>
		private readonly int INVALID_GACHA_ID = -1;

		/// <summary>
		/// Starts with BEFORE_SEND status, empty display lists, no timer and a zero limit. It also
		/// replaces the static campaign id list with an empty one.
		/// </summary>
		public Messanger()
		{
			mStatusCode = Network.StatusCode.BEFORE_SEND;
			mErrDialog = false;
			mErrDialogClose = false;

			// 表示用
			mUserGachas = new List<UserGacha>();
			mUserTickets = new List<UserTicket>();
			mGachaResults = new List<GachaResult>();
			mRetryGachaStatus = null;
			mTransactionKey = null;
			mRetryEndTime = null;

			mScheduleId = 0;
			mStepId = 0;
			mUsePriorityTicket = 0;

			mGachaHistories = new List<GachaHistory>();

			mTimer = null;

			m_limitTime = new TimeSpan(0);

			m_CampaignScheduleIDs = new List<int>();

			m_isDayFree = false;
		}

		/// <summary>
		/// Static, so it is shared by all instances and reset by each constructor call.
		/// GetGachaCampaignScheduleIDs fills it, and playPlayGacha sends it with each draw.
		/// </summary>
		public static List<int> m_CampaignScheduleIDs = null;
		#region PUBLIC_PROPERTY

		public NetworkCommand mCommand
		{
			get { return m_command; }
			private set { m_command = value; }
		}

		public Network.StatusCode mStatusCode
		{
			get { return m_statusCode; }
			private set { m_statusCode = value; }
		}

		public bool mConnect
		{
			get { return m_connect; }
			private set { m_connect = value; }
		}

		public bool mSuccess
		{
			get { return m_success; }
			private set { m_success = value; }
		}

		public bool mMasterDownload
		{
			get { return m_masterDownload; }
			private set { m_masterDownload = value; }
		}

		public bool mMasterDownloadDialog
		{
			get { return m_masterDownloadDialog; }
			private set { m_masterDownloadDialog = value; }
		}

		public bool mErrDialog
		{
			get { return m_errDialog; }
			private set { m_errDialog = value; }
		}

		public bool mErrDialogClose
		{
			get { return m_errDialogClose; }
			private set { m_errDialogClose = value; }
		}

		public List<UserGacha> mOriginalUserGachas
		{
			get { return m_originalUserGachas; }
			private set { m_originalUserGachas = value; }
		}
		public List<UserGacha> mUserGachas
		{
			get { return m_userGachas; }
			private set { m_userGachas = value; }
		}

		public List<UserTicket> mUserTickets
		{
			get { return m_userTickets; }
			private set { m_userTickets = value; }
		}

		public List<GachaResult> mOriginalGachaResults
		{
			get { return m_originalGachaResults; }
			private set { m_originalGachaResults = value; }
		}

		public int mOriginalGachaResultLastIndex
		{
			get { return m_originalGachaResultLastIndex; }
			private set { m_originalGachaResultLastIndex = value; }
		}

		public List<GachaResult> mGachaResults
		{
			get { return m_gachaResults; }
			private set { m_gachaResults = value; }
		}

		public RetryGachaStatus mRetryGachaStatus
		{
			get { return m_retryGachaStatus; }
			private set { m_retryGachaStatus = value; }
		}

		public string mTransactionKey
		{
			get { return m_transactionKey; }
			private set { m_transactionKey = value; }
		}

		public int mRetryNum
		{
			get { return m_retryNum; }
			private set { m_retryNum = value; }
		}

		public string mRetryEndTime
		{
			get { return m_retryEndTime; }
			private set { m_retryEndTime = value; }
		}

		public int mNowPage
		{
			get { return m_nowPage; }
			private set { m_nowPage = value; }
		}

		public int mMinPage
		{
			get { return m_minPage; }
			private set { m_minPage = value; }
		}

		public int mMaxPage
		{
			get { return m_maxPage; }
			private set { m_maxPage = value; }
		}

		public int mMaxPageCnt
		{
			get { return m_maxPageCnt; }
			private set { m_maxPageCnt = value; }
		}

		public List<GachaHistory> mGachaHistories
		{
			get { return m_gachaHistories; }
			private set { m_gachaHistories = value; }
		}

		public StopWatchTimer mTimer
		{
			get { return m_timer; }
			private set { m_timer = value; }
		}

		private bool m_isDayFree;

		public bool mIsDayFree
		{
			get { return m_isDayFree; }
			private set { m_isDayFree = value; }
		}
		#endregion


		struct Masters
		{
			#region VARIABLE
			public string	data_name;
			public int		version;
			#endregion

			#region FUNCTION
			public Masters(string name, int v)
			{
				data_name = name;
				version = v;
			}
			#endregion
		}
		/// <summary>
		/// One row of errorDataTableDayFree. If disp is true, the status code is formatted into the
		/// text.
		/// </summary>
		private class ErrorData
		{
			public Network.StatusCode code;
			public string text;
			public BaseDialog.ButtonType type;
			public bool disp;

			public ErrorData(Network.StatusCode _code, string _text, BaseDialog.ButtonType _type, bool _disp)
			{
				code = _code;
				text = _text;
				type = _type;
				disp = _disp;
			}
		}

		/// <summary>
		/// Leaves mConnect false whatever its state, so the next request can start. A reply that is
		/// still pending is applied if its command still matches mCommand.
		/// </summary>
		public void				Reset()
		{
			if (mConnect && DialogManager.mInstance.IsExistErrorDialog)
			{
				mConnect = false;
			}
			mConnect = false;
		}

		/// <summary>
		/// Returns false without sending while another request is in flight. Otherwise it starts
		/// the request and returns true; the outcome is read later from mSuccess.
		/// </summary>
		public bool				GetMasterVersions()
		{
			if (IsConnect())
			{
				return false;
			}

			mCommand = NetworkCommand.MASTERVERSIONS;

			playGetMasterVersions();

			return true;
		}

		private void				playGetMasterVersions()
		{
			mConnect = true;
			mSuccess = false;

			mErrDialog = false;
			mErrDialogClose = false;

			// Only a success callback is given here, unlike the gacha list request, which also
			// passes an error callback.
			new MessageGetVersions(new NetworkMessage.Callback(callbackGetMasterVersions), SceneDefine.m_MasterCheckList[12], false).Send();
		}

		/// <summary>
		/// A null message returns false and leaves mConnect set. A successful reply may start a
		/// master setup; mSuccess is true either way.
		/// </summary>
		private bool				callbackGetMasterVersions(NetworkMessage message)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (mCommand == NetworkCommand.MASTERVERSIONS)
			{
				MessageGetVersions recv = (MessageGetVersions)message;
				if (message.mSuccess)
				{
					if (recv.mVersionsList != null && GameTotalDataManager.mInstance.CheckUpdate(recv.mVersionsList))
					{
						GameTotalDataManager.mInstance.SetupAll(recv.mVersionsList, true);

						mMasterDownload = true;
						mMasterDownloadDialog = false;
					}

					mSuccess = true;
					ret = true;
				}
				else
				{
					mSuccess = false;
				}
			}

			mConnect = false;

			return ret;
		}

		/// <summary>
		/// Reads the gacha campaign schedule ids from the campaign master into the shared static
		/// list that later draws send.
		/// </summary>
		public void GetGachaCampaignScheduleIDs()
		{
			m_CampaignScheduleIDs = null;
			m_CampaignScheduleIDs = CampaignSchedulesDataManager.GetGachaCampaignScheduleIDs();
		}

		public bool				GetPlayGachas()
		{
			if (IsConnect())
			{
				return false;
			}

			mCommand = NetworkCommand.GET_PLAY_GACHAS;

			playGetPlayGachas();

			return true;
		}

		/// <summary>
		/// Clears the gacha, ticket, retry and transaction state so that only the coming reply
		/// fills them. Previous draw results are kept only while the scene reports that its step-up
		/// limit is over.
		/// </summary>
		private void				playGetPlayGachas()
		{
			mConnect = true;
			mSuccess = false;

			mErrDialog = false;
			mErrDialogClose = false;

			mUserGachas = null;
			mUserTickets = null;
			mRetryGachaStatus = null;
			mTransactionKey = null;
			if (m_scout != null && m_scout.mStepupLimitOver)
			{
				m_stepupLimitOver = true;
			}
			else
			{
				mGachaResults = null;
				m_stepupLimitOver = false;
			}
			mRetryEndTime = null;

			new Network.MessageGetPlayGachas(
				new NetworkMessage.Callback(callbackGetPlayGachas),
				SceneDefine.m_MasterCheckList[12],
				new NetworkMessage.ErrorCallback(callbackErrorDialogGetPlayGachas)
			).Send();
		}

		/// <summary>
		/// Applies the list reply in this order: gacha lists, tickets, retry state, result
		/// filtering and copying, then any master update. Empty or null lists in the reply leave
		/// the cleared fields null.
		/// </summary>
		private bool				callbackGetPlayGachas(NetworkMessage message)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (mCommand == NetworkCommand.GET_PLAY_GACHAS)
			{
				Network.MessageGetPlayGachas recv = (Network.MessageGetPlayGachas)message;
				if (message.mSuccess)
				{
					// mOriginalUserGachas keeps the reply list in server order. Each filter
					// assigns a new list to mUserGachas, and the sort reorders only that filtered
					// list. With no scene registered, the tutorial filter keeps no entries.
					if (recv.mUserGachas != null && recv.mUserGachas.Count > 0)
					{
						mUserGachas = recv.mUserGachas;
						mOriginalUserGachas = mUserGachas;
						applyTutorialUserGachas();
						applyLimitUserGachas();
						sortUserGachas();
					}

					if (recv.mUserTickets != null && recv.mUserTickets.Count > 0)
					{
						mUserTickets = recv.mUserTickets;
					}

					if (recv.mRetryGachaStatus != null)
					{
						mRetryGachaStatus = recv.mRetryGachaStatus;
					}

					// A pending retry restores the transaction key, end time and count. Its
					// results are kept twice: for display, and as a server-order copy that a later
					// cancel merges into.
					if (mRetryGachaStatus != null)
					{
						mTransactionKey = recv.mRetryGachaStatus.transaction_key;
						if (recv.mRetryGachaStatus.gacha_results != null && recv.mRetryGachaStatus.gacha_results.Count > 0)
						{
							mGachaResults = recv.mRetryGachaStatus.gacha_results;
							m_serverGachaResults = new List<GachaResult>(mGachaResults);
						}
						mRetryEndTime = recv.mRetryGachaStatus.retry_end_time;
						mRetryNum = recv.mRetryGachaStatus.retry_num;
					}
					else
					{
						// Without a retry status, results survive only for the step-up limit case,
						// and the flag is used up here.
						if(m_stepupLimitOver)
						{
							// ステップアップストップ時なにもしない
							m_stepupLimitOver = false;
						}
						else
						{
							mGachaResults = null;
						}
						mRetryNum = 0;
					}

					// Filtering must come before the copy, so that mOriginalGachaResults and its
					// last index never include the removed result kinds.
					removeAdditionGachaResult();

					duplicateGachaResults();

					if (recv.mMasterVersions != null && GameTotalDataManager.mInstance.CheckUpdate(recv.mMasterVersions))
					{
						GameTotalDataManager.mInstance.SetupAll(recv.mMasterVersions, true);

						mMasterDownload = true;
						mMasterDownloadDialog = false;
					}

					mSuccess = true;
					ret = true;
				}
				else
				{
					mSuccess = false;
				}
			}

			mConnect = false;

			return ret;
		}

		/// <summary>
		/// Any status other than SUCCESS sets both error flags, marks the request failed and
		/// returns true; SUCCESS returns false.
		/// </summary>
		private bool				callbackErrorDialogGetPlayGachas(NetworkMessage message, Network.StatusCode status)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (message.mStatusCode != Network.StatusCode.SUCCESS)
			{
				mErrDialog = true;
				mErrDialogClose = true;
				mSuccess = false;
				ret = true;
			}

			mConnect = false;

			return ret;
		}

		/// <summary>
		/// priorityTicket defaults to 1. The scene's review flag is reset before the draw is sent.
		/// </summary>
		public bool				PlayGacha(int id, int step, bool is_day_free, int priorityTicket = 1)
		{
			if (IsConnect())
			{
				return false;
			}

			mCommand = NetworkCommand.PLAY_GACHA;

			if (m_scout != null)
			{
				m_scout.ResetReviewFlag();
			}
			
			playPlayGacha(id, step, is_day_free, priorityTicket);

			return true;
		}

		private void				playPlayGacha(int id, int step, bool is_day_free, int priorityTicket)
		{
			mScheduleId = id;
			mStepId = step;
			mUsePriorityTicket = priorityTicket;

			mConnect = true;
			mSuccess = false;

			mErrDialog = false;
			mErrDialogClose = false;

			// 引く時の猶予対策
			var masterList = new List<MasterVersion>()
			{
				new MasterVersion(GachaSchedulesDataManager.GetDatabaseName(), GachaSchedulesDataManager.GetMasterVersion()),
				new MasterVersion(GachaStepsDataManager.GetDatabaseName(), GachaStepsDataManager.GetMasterVersion()),
				new MasterVersion(GachaUnitsDataManager.GetDatabaseName(), GachaUnitsDataManager.GetMasterVersion()),
				new MasterVersion(CampaignSchedulesDataManager.GetDatabaseName(), CampaignSchedulesDataManager.GetMasterVersion()),
			};

			m_isDayFree = is_day_free;
			new Network.MessagePlayGacha(
				callbackPlayGacha,
				mTransactionKey,
				mScheduleId,
				mStepId,
				mUsePriorityTicket,
				masterList,
				m_CampaignScheduleIDs,
				m_isDayFree
			).Send();
		}

		/// <summary>
		/// On success, results, transaction key, retry data, gacha lists, tickets, teams and
		/// footballers are all taken from the reply. A failed reply goes to callErrorDialogDayFree,
		/// whose result becomes the return value.
		/// </summary>
		private bool				callbackPlayGacha(NetworkMessage message)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (mCommand == NetworkCommand.PLAY_GACHA)
			{
				Network.MessagePlayGacha recv = (Network.MessagePlayGacha)message;
				if (message.mSuccess)
				{
					// An empty or null result list leaves the previous mGachaResults in place.
					// Those results are still filtered and copied again below.
					if (recv.mGachaResults != null && recv.mGachaResults.Count > 0)
					{
						mGachaResults = recv.mGachaResults;
						m_serverGachaResults = new List<GachaResult>(mGachaResults);
					}

					removeAdditionGachaResult();

					duplicateGachaResults();

					mTransactionKey = recv.mTransactionKey;
					mRetryEndTime = recv.mRetryEndTime;
					mRetryNum = recv.mRetryNum;
					if (recv.mUserGachas != null && recv.mUserGachas.Count > 0)
					{
						mUserGachas = recv.mUserGachas;
						mOriginalUserGachas = mUserGachas;
						applyTutorialUserGachas();
						applyLimitUserGachas();
						sortUserGachas();
					}

					if (recv.mUserTickets != null && recv.mUserTickets.Count > 0)
					{
						mUserTickets = recv.mUserTickets;
					}

					if(recv.mUserTeams != null)
					{
						setTeamData(ref recv.mUserTeams, false);
					}

					if (recv.mUserFootballers != null)
					{
						// ガチャ選手反映
						List<OwnedFootballerData> footballers = recv.mUserFootballers;
						// ToDictionary throws if two footballers in the reply share an id. The
						// same footballers are also added to the team reserves.
						GameStateManager.OwnedFootballerDataReSetup(footballers.ToDictionary(data => data.id, data => data));
						TeamManager.mInstance.AddPlayerReserves(recv.mUserFootballers.ToList());
					}

					mSuccess = true;
					ret = true;
				}
				else
				{
					ret = callErrorDialogDayFree(message);
					mSuccess = false;
				}
			}

			mConnect = false;

			return ret;
		}

		/// <summary>
		/// id is sent with the stored transaction key. The callback merges the reply into the
		/// results kept from the draw.
		/// </summary>
		public bool				CancelRetryGacha(int id)
		{
			if (IsConnect())
			{
				return false;
			}

			mCommand = NetworkCommand.CANCEL_RETRY_GACHA;

			playCancelRetryGacha(id);

			return true;
		}

		private void				playCancelRetryGacha(int id)
		{
			mConnect = true;
			mSuccess = false;

			mErrDialog = false;
			mErrDialogClose = false;

			new Network.MessageCancelRetryGacha(
				new NetworkMessage.Callback(callbackCancelRetryGacha),
				mTransactionKey,
				id
			).Send();
		}

		/// <summary>
		/// A successful cancel clears the transaction key. It then merges the reply results by
		/// position, refilters and recopies them, and sorts the display list by rarity. Gacha,
		/// ticket, team and footballer data are then updated as in a draw.
		/// </summary>
		private bool				callbackCancelRetryGacha(NetworkMessage message)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (mCommand == NetworkCommand.CANCEL_RETRY_GACHA)
			{
				Network.MessageCancelRetryGacha recv = (Network.MessageCancelRetryGacha)message;
				if (message.mSuccess)
				{
					mTransactionKey = null;
					if ( recv.mGachaResults != null			&&
						 recv.mGachaResults.Count > 0		&&
						 mGachaResults != null				&&
						 mGachaResults.Count > 0			&&
						 m_serverGachaResults != null
						)
					{
						// Results are merged by position: entry i of the reply overwrites the
						// fields of entry i of the server-order list kept at draw time. Those
						// entries are the same objects shown in mGachaResults, so the display
						// list is updated whatever its order. Extra reply entries beyond the
						// local count are ignored.
						for(int i = 0; i < m_serverGachaResults.Count; i++)
						{
							if( recv.mGachaResults.Count > i		&&
								recv.mGachaResults[i] != null		&&
								m_serverGachaResults[i] != null
							)
							{
								m_serverGachaResults[i].gacha_result = recv.mGachaResults[i].gacha_result;
								m_serverGachaResults[i].target_type = recv.mGachaResults[i].target_type;
								m_serverGachaResults[i].target_value = recv.mGachaResults[i].target_value;
								m_serverGachaResults[i].cnt = recv.mGachaResults[i].cnt;
								m_serverGachaResults[i].user_box_id = recv.mGachaResults[i].user_box_id;
							}
						}

						// The merge can change gacha_result, so results that now belong to the
						// hidden kinds are removed before the copy and the sort.
						removeAdditionGachaResult();

						duplicateGachaResults();

						GachaResultSort();
					}

					if (recv.mUserGachas != null && recv.mUserGachas.Count > 0)
					{
						mUserGachas = recv.mUserGachas;
						mOriginalUserGachas = mUserGachas;
						applyTutorialUserGachas();
						applyLimitUserGachas();
						sortUserGachas();
					}

					if (recv.mUserTickets != null && recv.mUserTickets.Count > 0)
					{
						mUserTickets = recv.mUserTickets;
					}

					if (recv.mUserTeams != null)
					{
						setTeamData(ref recv.mUserTeams, false);
					}

					if (recv.mUserFootballers != null)
					{
						// ガチャ選手反映
						List<OwnedFootballerData> footballers = recv.mUserFootballers;
						GameStateManager.OwnedFootballerDataReSetup(footballers.ToDictionary(data => data.id, data => data));
						TeamManager.mInstance.AddPlayerReserves(recv.mUserFootballers.ToList());
					}

					mSuccess = true;
					ret = true;
				}
				else
				{
					mSuccess = false;
				}
			}

			mConnect = false;

			return ret;
		}

		/// <summary>
		/// id is passed to the reset request. A successful reply refreshes and refilters only the
		/// gacha list.
		/// </summary>
		public bool				ResetBoxGacha(int id)
		{
			if (IsConnect())
			{
				return false;
			}

			mCommand = NetworkCommand.RESET_BOX_GACHA;

			playResetBoxGacha(id);

			return true;
		}

		private void				playResetBoxGacha(int id)
		{
			mConnect = true;
			mSuccess = false;

			mErrDialog = false;
			mErrDialogClose = false;

			new Network.MessageResetBoxGacha(
				new NetworkMessage.Callback(callbackResetBoxGacha),
				id
			).Send();
		}

		private bool				callbackResetBoxGacha(NetworkMessage message)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (mCommand == NetworkCommand.RESET_BOX_GACHA)
			{
				Network.MessageResetBoxGacha recv = (Network.MessageResetBoxGacha)message;
				if (message.mSuccess)
				{
					if (recv.mUserGachas != null && recv.mUserGachas.Count > 0)
					{
						mUserGachas = recv.mUserGachas;
						mOriginalUserGachas = mUserGachas;
						applyTutorialUserGachas();
						applyLimitUserGachas();
						sortUserGachas();
					}

					mSuccess = true;
					ret = true;
				}
				else
				{
					mSuccess = false;
				}
			}

			mConnect = false;

			return ret;
		}

		/// <summary>
		/// page defaults to 1. The callback fills the paging fields and the history list.
		/// </summary>
		public bool				GachaFootballerHistories(int page = 1)
		{
			if (IsConnect())
			{
				return false;
			}

			mCommand = NetworkCommand.GET_GACHA_HISTORIES;

			playGachaFootballerHistories(page);

			return true;
		}

		/// <summary>
		/// Paging fields go back to zero, and the history list to null, until the reply arrives. A
		/// failed reply leaves them that way.
		/// </summary>
		private void				playGachaFootballerHistories(int page)
		{
			mConnect = true;
			mSuccess = false;

			mNowPage = 0;
			mMinPage = 0;
			mMaxPage = 0;
			mMaxPageCnt = ScoutScene.GachaHistoryNumber;
			mGachaHistories = null;

			mErrDialog = false;
			mErrDialogClose = false;

			new Network.MessageGetGachaHistories(
				callbackGetGachaFootballerHistories,
				page
			).Send();
		}

		private bool callbackGetGachaFootballerHistories(Message message)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (mCommand == NetworkCommand.GET_GACHA_HISTORIES)
			{
				Network.MessageGetGachaHistories recv = (Network.MessageGetGachaHistories)message;
				if (message.mSuccess)
				{
					mNowPage = recv.mNowPage;
					// For example, a reply with max page 3 gives min 1 and max 3, while a reply
					// with max page 0 gives 0 and 0.
					mMinPage = (recv.mMaxPage == 0) ? 0 : 1;
					mMaxPage = recv.mMaxPage;
					mMaxPageCnt = recv.mCountPerPage;
					if (recv.mGachaHistories != null && recv.mGachaHistories.Count > 0)
					{
						// An empty page leaves mGachaHistories null, not an empty list.
						mGachaHistories = recv.mGachaHistories;
					}

					mSuccess = true;
					ret = true;
				}
				else
				{
					mSuccess = false;
				}
			}

			mConnect = false;

			return ret;
		}

		public bool				SellItem(ref GachaResult result)
		{
			if (IsConnect())
			{
				return false;
			}

			mCommand = NetworkCommand.SELL_ITEM;

			playSellItem(ref result);

			return true;
		}

		/// <summary>
		/// The request depends on gacha_result. Footballers added directly are sold one at a time
		/// by target_value. Box entries are sold by user_box_id. Stacked items are sold by
		/// target_value with cnt units. Any other kind sends nothing.
		/// </summary>
		private void				playSellItem(ref GachaResult result)
		{
			mConnect = true;
			mSuccess = false;
			var sells = new List<SellItem>();

			mErrDialog = false;
			mErrDialogClose = false;

			// ガチャ結果からアイテムの種類を取得
			if(result.gacha_result == ScoutScene.AddFootballerToUserFootballer ||
			   result.gacha_result == ScoutScene.AddFootballerToClubHouse)
			{
				SellItem sellItem = null;

				// 選手1体1売却
				sellItem = new SellItem(2, result.target_value, 1);

				// 売却リストに入れる
				sells.Add(sellItem);
				new Network.MessageSellItem(
					callbackSellItem,
					// IDとアイテムの構造体の配列を渡す
					sells
				).Send();
			}
			else if (result.gacha_result == ScoutScene.AddFootballerToBox ||
				result.gacha_result == ScoutScene.AddFootballerToBox2 ||
				result.gacha_result == ScoutScene.AddItemToBox1
				)
			{
				if ( result.user_box_id == null )
				{
					///@memo result からだと chg と new の区別がないので、UI で user_box_id をセットしている前提で処理する

					Debug.BreakOrThrow( "result.user_box_id is null. result.gacha_result( " + result.gacha_result + " )" );
				}
				else
				{
					new Network.MessageSellUserBoxItem(
						callbackSellItem,
						result.user_box_id.Value
					).Send();
				}
			}
			else if (result.gacha_result == ScoutScene.AddItemToStacks)
			{
				SellItem sellItem = null;

				// ポーション類の場合　アイテムの売却金額＊売却個数計算
				sellItem = new SellItem(1, result.target_value, result.cnt);
				// 売却リストに入れる
				sells.Add(sellItem);
				new Network.MessageSellItem(
					callbackSellItem,
					// IDとアイテムの構造体の配列を渡す
					sells
				).Send();
			}
			else
			{
				mConnect = false;
				mSuccess = false;
				return;
			}
		}

		/// <summary>
		/// Both sell messages report here. On success, it refreshes footballers and teams, and
		/// removes the edit team's reserves. A LOGIN command only records success or failure.
		/// </summary>
		private bool				callbackSellItem(NetworkMessage message)
		{
			bool ret = false;

			if (message == null)
			{
				return ret;
			}

			mErrDialog = false;
			mErrDialogClose = false;

			mStatusCode = message.mStatusCode;

			if (mCommand == NetworkCommand.SELL_ITEM)
			{
				Network.MessageSellItem recv = (Network.MessageSellItem)message;
				if (message.mSuccess)
				{
					if (recv.mUserFootballers != null)
					{
						// ガチャ選手反映
						List<OwnedFootballerData> footballers = recv.mUserFootballers;
						GameStateManager.OwnedFootballerDataReSetup(footballers.ToDictionary(data => data.id, data => data));
					}

					if (recv.mUserTeams != null)
					{
						setTeamData(ref recv.mUserTeams, true);
					}

					mSuccess = true;
					ret = true;
				}
				else
				{
					mSuccess = false;
				}
			}
			else if (mCommand == NetworkCommand.LOGIN)
			{
				if (message.mSuccess)
				{
					mSuccess = true;
					ret = true;
				}
				else
				{
					mSuccess = false;
				}
			}

			mConnect = false;

			return ret;
		}

		/// <summary>
		/// Reports whether a request is in flight. Every public request method checks it before
		/// sending.
		/// </summary>
		public bool				IsConnect()
		{
			bool ret = false;
			ret = mConnect;

			return ret;
		}

		/// <summary>
		/// Rebuilds mOriginalGachaResults as a new list of the same result objects, skipping nulls.
		/// For example, 10 results with one null give 9 entries and a last index of 8. Null
		/// mGachaResults gives an empty list and index 0.
		/// </summary>
		private void				duplicateGachaResults()
		{
			mOriginalGachaResults = new List<GachaResult>();
			mOriginalGachaResultLastIndex = 0;
			if (mOriginalGachaResults != null)
			{
				if (mGachaResults != null)
				{
					for (int i = 0; i < mGachaResults.Count; i++)
					{
						GachaResult original = mGachaResults[i];
						if (original != null)
						{
							mOriginalGachaResults.Add(original);
						}
					}
				}

				if (mOriginalGachaResults.Count > 0)
				{
					mOriginalGachaResultLastIndex = mOriginalGachaResults.Count - 1;
				}
			}
		}

		/// <summary>
		/// Drops results whose gacha_result is AddFootballerToBox3 or AddItemToBox2. Stepping i
		/// back after a removal keeps the next entry from being skipped when the list shifts. For
		/// example, with kinds [A, Box3, Box3, B], both middle entries are removed, leaving [A, B].
		/// </summary>
		private void removeAdditionGachaResult()
		{
			if (mGachaResults != null)
			{
				for (int i = 0; i < mGachaResults.Count; i++)
				{
					GachaResult original = mGachaResults[i];
					if (original != null)
					{
						// ポーションを選手に変換したものを表示しない
						if(original.gacha_result == ScoutScene.AddFootballerToBox3 ||
							original.gacha_result == ScoutScene.AddItemToBox2
						  )
						{
							mGachaResults.Remove(original);
							--i;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reorders only mGachaResults. m_serverGachaResults keeps server order, so the cancel
		/// merge still pairs entries correctly.
		/// </summary>
		public void				GachaResultSort()
		{
			if (mGachaResults != null)
			{
				mGachaResults.Sort(new GachaResultRearitySort());
			}
		}

		/// <summary>
		/// Ignores an index past the end or a null entry.
		/// </summary>
		public void GachaResultRemoveAt(int index)
		{
			if (mGachaResults != null && index < mGachaResults.Count && mGachaResults[index] != null)
			{
				mGachaResults.RemoveAt(index);
			}
		}

		/// <summary>
		/// Replaces any earlier stopwatch with a new running one.
		/// </summary>
		public void TimerStart()
		{
			mTimer = new StopWatchTimer();
			mTimer.Start();
		}

		/// <summary>
		/// The limit becomes the parsed time minus the current time for that time zone type. For
		/// example, an end time of 12:30 with 12:00 now gives 30 minutes. A null or unparsable
		/// string gives zero.
		/// </summary>
		public void TimerSetLimitRetry(string time, int time_zone_type)
		{
			DateTime dateTime_limit;
			if (time != null && DateTime.TryParse(time, out dateTime_limit))
			{
				m_limitTime = dateTime_limit - GameStateManager.GetTimeZoneTypeTime(time_zone_type);
			}
			else
			{
				m_limitTime = new TimeSpan(0);
			}
		}

		/// <summary>
		/// Same calculation as the retry limit, using the step-up end time; both write the one
		/// shared limit.
		/// </summary>
		public void TimerSetLimitStepUp(string time, int time_zone_type)
		{
			DateTime dateTime_limit;
			if (time != null && DateTime.TryParse(time, out dateTime_limit))
			{
				m_limitTime = dateTime_limit - GameStateManager.GetTimeZoneTypeTime(time_zone_type);
			}
			else
			{
				m_limitTime = new TimeSpan(0);
			}
		}

		/// <summary>
		/// Needs TimerStart to have been called first; there is no null check here, unlike
		/// TimerGetElapsedLimit.
		/// </summary>
		public TimeSpan TimerGetElapsed()
		{
			return mTimer.GetElapsed();
		}

		/// <summary>
		/// Returns the limit minus the stopwatch's elapsed time. For example, a 30-minute limit
		/// with 31 minutes elapsed gives minus 1 minute. That becomes zero unless check is true, in
		/// which case the negative span is returned. With no timer, it returns zero.
		/// </summary>
		public TimeSpan TimerGetElapsedLimit(bool check=false)
		{
			if (mTimer != null)
			{
				TimeSpan ts = m_limitTime - mTimer.GetElapsed();
				if (!check && ts.TotalSeconds < 0)
				{
					return new TimeSpan(0);
				}
				else
				{
					return ts;
				}
			}
			else
			{
				return new TimeSpan(0);
			}
		}

		/// <summary>
		/// Stops the stopwatch but keeps it, so elapsed and remaining time can still be read.
		/// TimerOff drops it, after which the remaining time is zero.
		/// </summary>
		public void TimerStop()
		{
			if (mTimer != null)
			{
				mTimer.Stop();
			}
		}

		public void TimerOff()
		{
			mTimer = null;
		}

		//===================================================
		// チュートリアル処理
		//===================================================
		private void applyTutorialUserGachas()
		{
			List<UserGacha> usergachasTemp = new List<UserGacha>();
			for (int i = 0; i < mUserGachas.Count; i++)
			{
				UserGacha usergacha = mUserGachas[i];
				if (usergacha != null && m_scout != null)
				{
					bool isnc = (usergacha.gacha_schedule_id == ScoutScene.TutorialFiveGachaScheduleId || usergacha.gacha_schedule_id == ScoutScene.TutorialRetryGachaScheduleId);
					if (ScoutScene.IsTutorial || !isnc)
					{
						usergachasTemp.Add(usergacha);
					}
				}
			}

			mUserGachas = usergachasTemp;
		}

		//===================================================
		// ガチャ回数制限処理
		//===================================================
		private void applyLimitUserGachas()
		{
			List<UserGacha> usergachasTemp = new List<UserGacha>();

			UserData userData = GameStateManager.mUserData.mValue;

			for (int i = 0; i < mUserGachas.Count; i++)
			{
				bool checkLevel = false;
				UserGacha usergacha = mUserGachas[i];
				if (usergacha != null)
				{
					GachaSchedulesData gachaScheduleData = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(usergacha.gacha_schedule_id);
					if (gachaScheduleData != null && gachaScheduleData.ex_gacha_type == 4)
					{
						// レベル制限
						if (gachaScheduleData.limit_level > 0 && userData != null && userData.level <= gachaScheduleData.limit_level)
						{
							usergachasTemp.Add(usergacha);
							checkLevel = true;
						}

						// 回数制限
						if (gachaScheduleData.limit_number > 0)
						{
							if (!checkLevel)
							{
								usergachasTemp.Add(usergacha);
							}
						}
						else
						{
							var sb = new System.Text.StringBuilder();
							int ex_gacha_type = gachaScheduleData.ex_gacha_type;
							sb.Append("limit is not set.");
							sb.Append("[gacha_schedule_id:");
							sb.Append(usergacha.gacha_schedule_id.ToString());
							sb.Append("]");
							sb.Append("[ex_gacha_type:");
							sb.Append(ex_gacha_type.ToString());
							sb.Append("]");
							sb.Append("[limit_level:");
							sb.Append(gachaScheduleData.limit_level.ToString());
							sb.Append("]");
							sb.Append("[limit_number:");
							sb.Append(gachaScheduleData.limit_number.ToString());
							sb.Append("]");
						}
						
					}
					else
					{
						usergachasTemp.Add(usergacha);
					}
				}
			}

			mUserGachas = usergachasTemp;
		}

		//===================================================
		// ソート
		//===================================================
		private void sortUserGachas()
		{
			mUserGachas.Sort(new UserGachaComparer());

			// ソート後のgachaIdを更新
			int index = updateGachaId(mScheduleId);
			if(INVALID_GACHA_ID != index && m_scout != null)
			{
				m_scout.mGachaId = index;
			}
		}

		//===================================================
		// ガチャスケジュールIDからindex取得
		//===================================================
		private int updateGachaId(int gacha_schedule_id)
		{
			for (int i = 0; i < mUserGachas.Count; i++)
			{
				if (mUserGachas[i].gacha_schedule_id == gacha_schedule_id)
				{
					return i;
				}
			}

			return INVALID_GACHA_ID;
		}

		//===================================================
		// 便宜上つなげる必要があったのでシーン登録
		//===================================================
		public void SetScoutScene(ScoutScene scout)
		{
			m_scout = scout;
		}

		//===================================================
		// マスターダウンロード待ち
		//===================================================
		public void		MasterDownload()
		{
			if (mMasterDownload && GameTotalDataManager.mInstance.IsSetupSuccess() && !mMasterDownloadDialog)
			{
				mMasterDownloadDialog = true;

				// マスター更新結果ダイアログ表示
				if (GameTotalDataManager.mInstance.mIsDlAstMaster)
				{
					DialogManager.GetInstance().CallAppliDialogError(
						TextDataManager.Change("MSG_COMMON_D_VER_UP_02"),
						BaseDialog.ButtonType.Ok,
						(dialog, result) =>
						{
							if (result == 0)
							{
								GameStateManager.GotoTitle(false, false);
								mMasterDownload = false;
								mMasterDownloadDialog = false;
							}
						},
						Network.StatusCode.SUCCESS,
						true
					);
				}
				else
				{
					DialogManager.GetInstance().CallAppliDialogError(
						TextDataManager.Change("MSG_COMMON_D_VER_UP_01"),
						BaseDialog.ButtonType.Ok,
						(dialog, result) =>
						{
							if (result == 0)
							{
								mMasterDownload = false;
								mMasterDownloadDialog = false;
							}
						},
						Network.StatusCode.SUCCESS,
						true
					);				
				}
			}
		}

		/// <summary>
		/// Saves the teams and reloads the edit team, if there is one. remove is true only from a
		/// sell, and then the edit team's reserves are removed as well.
		/// </summary>
		private void				setTeamData(ref List<TeamData> teams, bool remove = false)
		{
			GameStateManager.UpdateTeamData(teams);

			EditTeamData editTeam = TeamManager.mInstance.mEditTeam;
			if (editTeam != null)
			{
				editTeam.Reload();
				// ガチャ売却リスト反映
				if (remove)
				{
					TeamManager.mInstance.RemovePlayerReserves(editTeam.mReserves, true);
				}
			}
		}

		/// <summary>
		/// Looks up the failed status in errorDataTableDayFree. A match shows that dialog and
		/// returns true. Otherwise it hands the message's error dialog to CallBackErrorDialog, sets
		/// mErrDialog and returns false.
		/// </summary>
		private bool				callErrorDialogDayFree(NetworkMessage message)
		{
			bool exit = true;

			for (int i = 0; i < errorDataTableDayFree.Length; i++)
			{
				var errorData = errorDataTableDayFree[i];

				if (errorData != null && message.mStatusCode == errorData.code)
				{
					string error_text = null;
					if (errorData.disp)
					{
						error_text = TextFormatter.Format(TextDataManager.Change(errorData.text), (int)errorData.code);
					}
					else
					{
						error_text = TextFormatter.Format(TextDataManager.Change(errorData.text));
					}

					DialogManager.GetInstance().CallAppliDialogError(error_text, errorData.type, CallBackDialogCommon, Network.StatusCode.SUCCESS, true);
					exit = false;
					break;
				}
			}

			if(exit)
			{
				message.mErrorDialogCallback = CallBackErrorDialog;
				mErrDialog = true;
			}

			return !exit;
		}

		/// <summary>
		/// Static dialog callback that forwards to the scene's common handler.
		/// </summary>
		public static void CallBackDialogCommon(Dialog dialog, int result)
		{
			ScoutScene.CallBackDialogCommon(dialog, result);
		}

		/// <summary>
		/// Runs when the generic error dialog for a failed draw finishes. It marks the error path
		/// as closed and always returns true.
		/// </summary>
		public bool CallBackErrorDialog(NetworkMessage message, Network.StatusCode code)
		{
			mErrDialogClose = true;
			return true;
		}
	}
}
