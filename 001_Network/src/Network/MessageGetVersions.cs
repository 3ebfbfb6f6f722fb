/*
 * Requests the data versions for the player's region and language, optionally with a list of
 * version names and a no-maintenance flag. The response fills the server time and common
 * properties, in that order. Subclasses reuse the region, language and maintenance fields through
 * the second constructor, which takes its own command.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public partial class MessageGetVersions : MessageBase
	{
		private List<string>	m_version_list;
		/// <summary>
		/// Protected so subclasses can reassign these values after construction.
		/// </summary>
		protected int? m_region_id;
		protected int? m_language_id;
		protected int? m_no_maintenance;
		public Dictionary<Versions, int> mVersionsDlSizes { get; private set; }
		public List<Versions> mVersionsList { get; private set; }
		public List<WebViewUrlData>	m_WebViewUrlsList { get; private set; }

		public MessageGetVersions(Callback callback, List<string> version_list, bool no_maintenance = false)
			: base(Command.get_data_versions, callback, null, null, false)
		{
			// Only this constructor stores a version list. Messages built through the other
			// constructor send no data_versions key.
			this.m_version_list = version_list;
			m_region_id = SaveDataManager.Data.region_id;
			m_language_id = (int)SaveDataManager.Data.m_LanguageID;
			// The flag is sent as 1 or 0, not as a bool.
			m_no_maintenance = (no_maintenance) ? 1 : 0;
		}

		public MessageGetVersions(Command command, Callback callback, bool no_maintenance = false)
			: base(command, callback, null, null, false)
		{
			m_region_id = SaveDataManager.Data.region_id;
			m_language_id = (int)SaveDataManager.Data.m_LanguageID;
			m_no_maintenance = (no_maintenance) ? 1 : 0;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = CreateUrl (HOST_NAME);
			data = CreateGetDictionary ();
			if (data != null) {
				// A null list is left out, but an empty list is still sent.
				if (m_version_list != null) {
					data.Add ("data_versions", m_version_list);
				}
				CommonContent (data);
			}
			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, Network.StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			// The server time is read before the common properties. A failure stops before the
			// common properties are touched.
			if (!setServerTime (this, data)) {
				return false;
			}
			if (!setCommonProp (this, data)) {
				return false;
			}
			return true;
		}
	}
}
