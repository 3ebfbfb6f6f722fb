using UnityEngine;

namespace A
{
	public static partial class ServerSettings
	{
		/// <summary>
		/// PlayerPrefs key of the server address chosen at start (the player's --server setting).
		/// </summary>
		public const string ServerUrlKey = "ServerUrl";

		/// <summary>
		/// The server in use.
		/// </summary>
		internal static ServerEntry Current
		{
			get { return CurrentServer; }
		}

		/// <summary>
		/// Servers offered for choice: those with an address.
		/// </summary>
		private static bool HasAddress(ServerEntry server)
		{
			return !string.IsNullOrEmpty(server.baseUrl);
		}

		/// <summary>
		/// Makes the server stored under ServerUrlKey the current one; without it, the first
		/// available server. Sets BaseUrl and ApiUrl through CurrentServer.
		/// </summary>
		public static void SelectServer()
		{
			string url = PlayerPrefs.GetString(ServerUrlKey, string.Empty).TrimEnd('/');
			if (!string.IsNullOrEmpty(url))
			{
				CurrentServer = new ServerEntry(url, (ServerKind)0, url, url, url, url, DefaultText, DefaultText);
			}
			else if (AvailableServers.Length > 0)
			{
				CurrentServer = AvailableServers[0];
			}
		}
	}
}
