namespace A
{
	/// <summary>
	/// One server entry of ServerSettings: its name, kind, address (baseUrl) and keys.
	/// </summary>
	public class ServerEntry
	{
		internal string name;
		internal ServerKind kind;
		internal string baseUrl;
		internal string resourceUrl;
		internal string websiteUrl;
		internal string extraUrl;
		internal string key;
		internal string commonKey;
		internal bool lbx;

		/// <summary>
		/// The address the resources (asset bundles) are downloaded from, ending in /.
		/// </summary>
		public string ResourceUrl
		{
			get { return resourceUrl + "/"; }
		}

		internal ServerEntry(string name, ServerKind kind, string address, string resource_url, string website_url, string extra_url, string key, string common_key)
		{
			this.name = name;
			this.kind = kind;
			baseUrl = address;
			resourceUrl = resource_url;
			websiteUrl = website_url;
			extraUrl = extra_url;
			this.key = key;
			commonKey = common_key;
		}
	}
}
