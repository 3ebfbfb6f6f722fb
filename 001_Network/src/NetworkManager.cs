using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends the server messages (Network.Message) one coroutine each and keeps the log-in session.
/// The server is the one ServerSettings has chosen (ServerSettings.BaseUrl).
/// </summary>
public class NetworkManager : MonoBehaviour
{
	private static NetworkManager m_instance;

	public static NetworkManager Instance
	{
		get { return GetInstance(); }
	}

	public static NetworkManager instance
	{
		get { return GetInstance(); }
	}

	/// <summary>
	/// The manager, made on first use on an object that outlives scene changes.
	/// </summary>
	public static NetworkManager GetInstance()
	{
		if (m_instance == null)
		{
			var obj = new GameObject("NetworkManager");
			DontDestroyOnLoad(obj);
			m_instance = obj.AddComponent<NetworkManager>();
		}
		return m_instance;
	}

	// この端末のUUID
	public static string mUUID
	{
		get { return UUIDUtility.Get(); }
	}

	/// <summary>
	/// The server in use (its resource address).
	/// </summary>
	public static A.ServerEntry ConnectInfo
	{
		get { return A.ServerSettings.Current; }
	}

	public string sessionId { get; private set; }
	public string SessionID { get { return sessionId; } }
	public string session_id { get { return sessionId; } }
	public string m_SessionID { get { return sessionId; } }

	/// <summary>
	/// The game's web site on the server in use (news, help and campaign pages).
	/// </summary>
	public string site_URL
	{
		get { return A.ServerSettings.Current != null ? A.ServerSettings.Current.websiteUrl : null; }
	}

	public string NimsHost
	{
		get { return site_URL; }
	}

	// この端末のID（Webページに渡す）
	public string getUniqueID()
	{
		return mUUID;
	}

	public string GetMakePlayDataIDString()
	{
		return mUUID;
	}

	public bool IsLoggedIn
	{
		get { return !string.IsNullOrEmpty(sessionId); }
	}

	/// <summary>
	/// The chat server: the game server's address over websocket.
	/// </summary>
	public string WebsocketUrl
	{
		get
		{
			string url = A.ServerSettings.BaseUrl;
			return string.IsNullOrEmpty(url) ? null : "ws" + url.Substring(url.IndexOf(':')) + "/chat";
		}
	}

	public void Awake()
	{
		m_instance = this;
		A.ServerSettings.SelectServer();
	}

	public void SetSessionId(string session_id)
	{
		sessionId = session_id;
	}

	public void ClearSession()
	{
		sessionId = null;
	}

	public string GetApiUrl(string endpoint)
	{
		return A.ServerSettings.BaseUrl + "/" + endpoint;
	}

	public void Send(Network.Message message, string url, IDictionary data)
	{
		StartCoroutine(send(message, url, data));
	}

	private IEnumerator send(Network.Message message, string url, IDictionary data)
	{
		var headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";
		headers["Uuid"] = mUUID;
		byte[] body = Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(data ?? new Dictionary<string, object>()));
		var www = new WWW(url, body, headers);
		yield return www;
		message.Receive(www.error, string.IsNullOrEmpty(www.error) ? www.text : null);
	}
}
