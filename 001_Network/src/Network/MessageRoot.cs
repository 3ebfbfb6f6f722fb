using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// Root of every server message. A message names its endpoint (Api), fills the request in
	/// SendContent, and reads the answer in CallbackNetworkContent. Send() posts the request as a
	/// JSON object to the current server (ServerSettings.BaseUrl + "/" + endpoint) through
	/// NetworkManager; the answer is a JSON object whose "status_code" is a StatusCode and whose
	/// other keys are the message's data. A refused or unanswered call shows the game's error
	/// dialog unless the message's error dialog callback takes it (returns true).
	/// </summary>
	public abstract class Message
	{
		public enum State
		{
			NONE,
			SENDING,
			COMPLETE,
			ERROR,
		}

		public Api api { get; private set; }
		public State state { get; protected set; }
		public StatusCode statusCode { get; protected set; }
		// CallbackNetworkContent's answer: the reply was read into the message's fields.
		public bool isValid { get; protected set; }
		// The answer as the server sent it (null until it came).
		public IDictionary responseData { get; protected set; }

		// The master tables the caller wants checked with this request (sent as "check_masters").
		protected List<string> m_versionList;
		// Set for purchases: the request is never sent twice.
		protected bool m_isNoRetry;
		protected int? m_option;

		private Delegate m_callback;
		public Delegate mErrorDialogCallback;

		protected Message(Api api, Delegate callback, Delegate errorDialogCallback = null, List<string> version_list = null, bool is_no_retry = false, int? option = null)
		{
			this.api = api;
			m_callback = callback;
			mErrorDialogCallback = errorDialogCallback;
			m_versionList = version_list;
			m_isNoRetry = is_no_retry;
			m_option = option;
			state = State.NONE;
			statusCode = StatusCode.BEFORE_SEND;
		}

		protected abstract bool SendContent(ref string url, ref IDictionary data);

		protected abstract bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode);

		// ---- sending ----

		public void Send()
		{
			string url = null;
			IDictionary data = null;
			if (!SendContent(ref url, ref data))
			{
				state = State.ERROR;
				statusCode = StatusCode.UNKNOWN_ERROR;
				finish();
				return;
			}
			state = State.SENDING;
			statusCode = StatusCode.BEFORE_SEND;
			NetworkManager.GetInstance().Send(this, url, data);
		}

		/// <summary>
		/// The endpoint address of this message on the current server.
		/// </summary>
		public string GetURL()
		{
			return NetworkManager.GetInstance().GetApiUrl(UrlAttribute.GetUrl(api));
		}

		/// <summary>
		/// The data every request carries: the session of the logged-in user, the client's
		/// versions, and the master tables to check ("check_masters").
		/// </summary>
		public IDictionary GetHeaderData()
		{
			return HeaderData(m_versionList);
		}

		public static IDictionary HeaderData(List<string> version_list)
		{
			var data = new Dictionary<string, object>();
			string session_id = NetworkManager.GetInstance().sessionId;
			if (!string.IsNullOrEmpty(session_id))
				data.Add("session_id", session_id);
			data.Add("api_version", A.ServerSettings.ApiVersion);
			data.Add("os_type", A.ServerSettings.OsType);
			if (version_list != null)
				data.Add("check_masters", version_list);
			return data;
		}

		/// <summary>
		/// Called by NetworkManager with the reply text, or with the transport's error.
		/// </summary>
		public void Receive(string error, string text)
		{
			IDictionary data = null;
			if (string.IsNullOrEmpty(error))
				data = MiniJSON.Json.Deserialize(text) as IDictionary;
			bool success = false;
			if (data == null)
			{
				state = State.ERROR;
				statusCode = string.IsNullOrEmpty(error) ? StatusCode.UNKNOWN_ERROR : StatusCode.REQUEST_TIMEOUT;
			}
			else
			{
				int code;
				statusCode = JsonUtility.GetData(data, "status_code", out code) ? (StatusCode)code : StatusCode.UNKNOWN_ERROR;
				state = State.COMPLETE;
				success = statusCode == StatusCode.SUCCESS;
			}
			responseData = data;
			if (success)
			{
				readVersions(data);
				readUser(data);
			}
			isValid = CallbackNetworkContent(success, data, statusCode);
			finish();
		}

		private void finish()
		{
			object handled = null;
			if (m_callback != null)
			{
				try
				{
					handled = m_callback.DynamicInvoke(this);
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					// The callback's own exception, as a direct call would throw it.
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			// A callback that answers true has dealt with the reply's status itself.
			if (statusCode != StatusCode.SUCCESS && !(handled is bool && (bool)handled) && !isErrorDialogTaken())
				ShowErrorDialog();
		}

		private bool isErrorDialogTaken()
		{
			if (mErrorDialogCallback == null)
				return false;
			object taken = mErrorDialogCallback.DynamicInvoke(this, statusCode);
			return taken is bool && (bool)taken;
		}

		/// <summary>
		/// The game's error dialog for this message's status.
		/// </summary>
		public void ShowErrorDialog()
		{
			string text = statusCode < StatusCode.SUCCESS
				? TextDataManager.Change("MSG_TIMEOUT_D_AGAIN")
				: TextDataManager.Change("MSG_ERROR_" + (int)statusCode);
			Debug.Log("[Network] " + UrlAttribute.GetUrl(api) + " refused: " + statusCode);
			// One error dialog at a time: while one is open, it stands for this refusal too.
			if (DialogManager.mInstance != null && !DialogManager.mInstance.IsExistErrorDialog)
				DialogManager.mInstance.CallAppliDialogError(text, BaseDialog.ButtonType.Ok, null, statusCode);
		}

		// ---- reading the answer ----

		/// <summary>
		/// Reads one value of the answer; false when the key is missing or of another type.
		/// </summary>
		public static bool GetData<T>(IDictionary data, object key, out T value)
		{
			return JsonUtility.GetData(data, key, out value);
		}

		public bool IsSuccess()
		{
			return state == State.COMPLETE && statusCode == StatusCode.SUCCESS && isValid;
		}

		// ---- the same under the names the messages use ----

		// The current server, and this message's endpoint on it.
		protected string HOST_NAME { get { return A.ServerSettings.BaseUrl; } }
		protected string HostAddress { get { return HOST_NAME; } }
		protected string m_domain { get { return HOST_NAME; } }
		protected string api_path_ { get { return UrlAttribute.GetUrl(api); } }
		protected string ApiPath { get { return api_path_; } }
		protected string UriSSL { get { return GetURL(); } }
		protected string ParamURL { get { return GetURL(); } }
		protected string JSON_GET_PARAM_API_URL { get { return GetURL(); } }

		protected string GetURL(string host) { return host + "/" + api_path_; }
		protected string CreateEventUrl(string host) { return GetURL(host); }
		protected string GetUrl(string host) { return GetURL(host); }
		protected string CreateUrl(string host) { return GetURL(host); }
		protected string BuildUrl(string api_path) { return NetworkManager.GetInstance().GetApiUrl(api_path); }
		protected string getApiBaseURL(string api_path) { return BuildUrl(api_path); }

		protected IDictionary ParamData { get { return GetHeaderData(); } }
		protected IDictionary CreateSendDataDictionary() { return GetHeaderData(); }
		protected IDictionary getDefaultRequestData() { return GetHeaderData(); }
		protected IDictionary GetBasicContentData() { return GetHeaderData(); }
		protected IDictionary GetApiParam() { return GetHeaderData(); }
		protected IDictionary CreateGetDictionary() { return GetHeaderData(); }
		protected IDictionary GetPostData() { return GetHeaderData(); }
		protected IDictionary CreateData() { return GetHeaderData(); }

		protected static bool GetJsonValue<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool GetJsonList<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool getDictValue<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool getDictValueCollection<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool GetContent<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool GetList<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool readBasicData<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool TryParseData<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool SetParam<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		protected static bool GetTypeDataFromDictionary<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }
		public static bool TryGetValue<T>(IDictionary data, object key, out T value) { return GetData(data, key, out value); }

		/// <summary>
		/// The user's footballers of the answer ("user_footballers"), by their id.
		/// </summary>
		protected static bool GetDataOwnedFootballers(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;
			List<OwnedFootballerData> list;
			if (!readArrayData(data, out list))
				return false;
			if (list != null)
			{
				footballers = new Dictionary<long, OwnedFootballerData>();
				foreach (OwnedFootballerData footballer in list)
					footballers[footballer.id] = footballer;
			}
			return true;
		}

		protected static bool GetOwnedFootballers(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers) { return GetDataOwnedFootballers(data, out footballers); }
		protected static bool getFootballers(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers) { return GetDataOwnedFootballers(data, out footballers); }
		public static bool TryGetUserFootballers(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers) { return GetDataOwnedFootballers(data, out footballers); }
		public static bool TryGetUserFootballers(IDictionary data, out List<OwnedFootballerData> footballers) { return readArrayData(data, out footballers); }
		protected static bool GetContent(IDictionary data, out List<OwnedFootballerData> footballers) { return readArrayData(data, out footballers); }

		/// <summary>
		/// The user's footballers of the answer ("user_footballers") as a list; null when the
		/// answer has none.
		/// </summary>
		protected static bool readArrayData(IDictionary data, out List<OwnedFootballerData> footballers)
		{
			footballers = null;
			List<object> items;
			if (!GetData(data, "user_footballers", out items))
				return false;
			if (items == null)
				return true;
			footballers = new List<OwnedFootballerData>();
			foreach (object item in items)
			{
				OwnedFootballerData footballer;
				if (!JsonHelper.FromJson(item as IDictionary, out footballer))
					return false;
				footballers.Add(footballer);
			}
			return true;
		}

		protected static bool GetTeamData(IDictionary data, out TeamData team)
		{
			return JsonHelper.FromJson(data, out team);
		}

		/// <summary>
		/// The formation ids of the answer ("user_formations").
		/// </summary>
		protected static bool GetDataFormation(IDictionary data, out List<int> formations)
		{
			formations = null;
			List<object> items;
			if (!GetData(data, "user_formations", out items))
				return false;
			if (items != null)
				formations = items.ConvertAll(item => Convert.ToInt32(item));
			return true;
		}

		/// <summary>
		/// A list of the game's data objects as the JSON objects a request carries.
		/// </summary>
		protected static List<object> ToDataList<T>(List<T> list)
		{
			return list == null ? null : list.ConvertAll(item => (object)JsonHelper.ToJson(item));
		}

		protected List<object> GetFootballerJsonDatas<T>(List<T> list) { return ToDataList(list); }
		protected List<object> CreateSendJsonData<T>(List<T> list) { return ToDataList(list); }

		public void Request() { Send(); }
		public void Call() { Send(); }
		public void Run() { Send(); }
		public void Start() { Send(); }
		public void Post() { Send(); }
		public void SendRequest() { Send(); }
		public void SendAndRecv() { Send(); }
		public void SendMessage() { Send(); }
		public void run() { Send(); }

		// The answer's state under the names the callers read it by.
		public StatusCode status_code { get { return statusCode; } }
		public StatusCode mStatusCode { get { return statusCode; } }
		public StatusCode ResultCode { get { return statusCode; } }
		public bool success { get { return IsSuccess(); } }
		public bool isSuccess { get { return IsSuccess(); } }
		public bool is_success { get { return IsSuccess(); } }
		public bool mSuccess { get { return IsSuccess(); } }
		public bool IsSuccessful { get { return IsSuccess(); } }
		public bool Successful { get { return IsSuccess(); } }
		public bool resultFlag { get { return IsSuccess(); } set { isValid = value; } }
		public bool receiveSuccess { get { return IsSuccess(); } }
		public bool hasResponse { get { return IsSuccess(); } }
		public bool statusCodeValid { get { return IsSuccess(); } }
		public bool isOK { get { return IsSuccess(); } }
		public bool isNoError { get { return IsSuccess(); } }
		public bool Success { get { return IsSuccess(); } }
		public bool IsReceptionSuccess { get { return IsSuccess(); } }
		public bool IsReceiveStatusGood { get { return IsSuccess(); } }
		public bool succeed { get { return IsSuccess(); } }
		public bool successful { get { return IsSuccess(); } }
		public bool m_bSuccess { get { return IsSuccess(); } }
		public bool isError { get { return !IsSuccess(); } }
		public bool isFailed { get { return !IsSuccess(); } }
		public bool isResponse { get { return state == State.COMPLETE; } }
		public StatusCode procResult { get { return statusCode; } }
		public StatusCode ReceptionStatus { get { return statusCode; } }
		public StatusCode mStatus { get { return statusCode; } }
		public StatusCode error_code { get { return statusCode; } }
		public StatusCode response_status_code { get { return statusCode; } }
		// The endpoint this message was sent to.
		public Command id { get { return (Command)api; } }
		public Api messageNumber { get { return api; } }
		public Api type { get { return api; } }
		public Api mType { get { return api; } }
		public Command command { get { return id; } }
		public Command mCommand { get { return id; } }
		public Api mMessageType { get { return api; } }
		public Api targetApi { get { return api; } }
		public Command msgId { get { return id; } }
		public Command message_id { get { return id; } }
		public Command ApiStatusCode { get { return id; } }
		public Command GetMessageID() { return id; }
		public MessageId messageId { get { return (MessageId)api; } }
		public MessageId mMessageId { get { return (MessageId)api; } }

		// The same answer state under further names.
		public bool IsErrorNone { get { return IsSuccess(); } }
		public bool IsReceived { get { return IsSuccess(); } }
		public bool isReceived { get { return IsSuccess(); } }
		public bool IsSucceed { get { return IsSuccess(); } }
		public bool mIsSucceed { get { return IsSuccess(); } }
		public bool m_bIsSuccess { get { return IsSuccess(); } }
		public bool mResult { get { return IsSuccess(); } }
		public bool isSucceeded() { return IsSuccess(); }
		public StatusCode sc { get { return statusCode; } }
		public StatusCode Status { get { return statusCode; } }
		public StatusCode statuscode { get { return statusCode; } }
		public StatusCode status { get { return statusCode; } }
		public StatusCode result { get { return statusCode; } }
		public StatusCode m_ResultCode { get { return statusCode; } }

		// The error dialog callback under the name the rental settings set it by.
		public delegate bool DetailedErrorCallback(Message message, StatusCode statusCode);
		public DetailedErrorCallback onDetailedError { set { mErrorDialogCallback = value; } }

		// The master tables the answer names as newer than the client's ("versions"), null when
		// it names none.
		public List<Versions> mVersionsList { get; private set; }
		public List<Versions> webResListsMaster { get { return mVersionsList; } }
		public List<Versions> updated_master_versions { get { return mVersionsList; } }
		public List<Versions> mMasterVersions { get { return mVersionsList; } }
		public List<Versions> mMasterData { get { return mVersionsList; } }
		public List<Versions> masterDBData { get { return mVersionsList; } }

		/// <summary>
		/// The user's data an answer carries ("user": what a purchase, sale or scout paid or earned)
		/// becomes the game's user data once the game has started, which the header shows at its next
		/// update; the previous one stays as mPrevValue.
		/// </summary>
		private static void readUser(IDictionary data)
		{
			UserData user;
			if (GameStateManager.mUserData.mValue != null && data.Contains("user") && JsonHelper.FromJson(data, out user, "user") && user != null)
			{
				GameStateManager.mUserData.UpdateData(user);
				if (MenuCommon.IsInstance)
					MenuCommon.Instance.m_isUpdateParam = true;
			}
		}

		private void readVersions(IDictionary data)
		{
			List<object> versions;
			if (!GetData(data, "versions", out versions) || versions == null)
				return;
			var list = new List<Versions>();
			foreach (object item in versions)
			{
				Versions version;
				if (JsonHelper.FromJson(item as IDictionary, out version))
					list.Add(version);
			}
			mVersionsList = list;
		}

		// What the caller does on a refusal. The server sends none, so it stays E_NONE: the error
		// dialog is shown and the screen stays open.
		public enum ErrorReactionType { E_NONE, E_CLOSE }
		public ErrorReactionType mErrorReactionType { get { return ErrorReactionType.E_NONE; } }
		// The result callback is called once; erasing it keeps a finished message from calling it again.
		public void EraseApiResultCallback() { m_callback = null; }
	}
}
