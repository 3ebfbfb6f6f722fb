using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// The parts of the master-version messages that MessageGetVersions and MessageGetMasterPacks
	/// share: the region, language and maintenance flags sent with each request, and the server
	/// time, the master versions ("versions") and the web view URLs ("web_view_urls") read back.
	/// </summary>
	public partial class MessageGetVersions
	{
		/// <summary>The web view URLs as the table's CSV text, which the save data keeps for WebViewUrlDataManager.</summary>
		public string mWebViewUrls { get; private set; }

		protected void CommonContent(IDictionary data)
		{
			data.Add("region_id", m_region_id);
			data.Add("language_id", m_language_id);
			data.Add("no_maintenance", m_no_maintenance);
		}

		protected static bool setServerTime(MessageGetVersions setMessage, IDictionary data)
		{
			string server_time;
			if (!GetData(data, "server_time", out server_time))
				return false;
			GameStateManager.UpdateServerTime(server_time);
			return true;
		}

		protected static bool setCommonProp(MessageGetVersions setMessage, IDictionary data)
		{
			List<object> versions;
			if (!GetData(data, "versions", out versions))
				return false;
			setMessage.mVersionsList = new List<Versions>();
			setMessage.mVersionsDlSizes = new Dictionary<Versions, int>();
			foreach (object item in versions)
			{
				var json = item as IDictionary;
				Versions version;
				if (!JsonHelper.FromJson(json, out version))
					return false;
				int size;
				if (GetData(json, "size", out size))
					setMessage.mVersionsDlSizes[version] = size;
				setMessage.mVersionsList.Add(version);
			}
			string urls;
			if (GetData(data, "web_view_urls", out urls))
				setMessage.mWebViewUrls = urls;
			return true;
		}
	}
}
