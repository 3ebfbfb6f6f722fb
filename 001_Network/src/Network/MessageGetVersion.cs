
/*
 * Defines two serializable records. Versions pairs a data name and file URL with a version number.
 * WebViewUrlData describes one web view URL entry with its id, type, region, division, client,
 * time zone and start/end fields, and can write itself as a CSV row under a matching header.
 */
namespace Network
{
	[JsonSerializable]
	public class Versions
	{
		public string data_name;
		public string file_url;
		public int version;
		public Versions()
		{
			data_name = string.Empty;
			file_url = string.Empty;
			// A default-constructed entry reports version 1, not 0.
			version = 1;
		}

		public Versions(string name, string url, int ver)
		{
			data_name = name;
			file_url = url;
			version = ver;
		}
	}

	[JsonSerializable]
	public class WebViewUrlData
	{
		public int		id;
		public int		url_type;
		public int		region_group;
		public int		division_id;
		public int		client_type;
		public string	url;
		public string	sta_url;
		public int		time_zone_type;
		/// <summary>
		/// Start and end are kept as raw strings; no date parsing happens here.
		/// </summary>
		public string	start_at;
		public string	end_at;

		public WebViewUrlData()
		{
			id = 0;
			url_type = 0;
			region_group = 0;
			division_id = 0;
			client_type = 0;
			url = string.Empty;
			sta_url = string.Empty;
			time_zone_type = 0;
			start_at = string.Empty;
			end_at = string.Empty;
		}

		public WebViewUrlData(int id_, int url_type_, int region_group_, int division_id_, int client_type_, string url_, string sta_url_, int time_zone_type_, string start_at_, string end_at_)
		{
			id = id_;
			url_type = url_type_;
			region_group = region_group_;
			division_id = division_id_;
			client_type = client_type_;
			url = url_;
			sta_url = sta_url_;
			time_zone_type = time_zone_type_;
			start_at = start_at_;
			end_at = end_at_;
		}

		// CSV出力時のコメント
		public static string getCsvDataComment()
		{
			// The column order must match getCsvData exactly, because the header and rows are
			// paired only by position.
			string output = string.Empty;
			output += "id,";
			output += "url_type,";
			output += "region_group,";
			output += "division_id,";
			output += "client_type,";
			output += "url,";
			output += "sta_url,";
			output += "time_zone_type,";
			output += "start_at,";
			output += "end_at";

			return output;
		}

		// CSVデータにして返す
		public string getCsvData()
		{
			string output = string.Empty;
			output += id + ",";
			output += url_type + ",";
			output += region_group + ",";
			output += division_id + ",";
			output += client_type + ",";
			// Only the two URL columns are wrapped in double quotes, so a comma inside a URL does
			// not split the column. For example, url a,b is written as "a,b".
			output += "\"" + url + "\"" + ",";
			output += "\"" + sta_url + "\"" + ",";
			output += time_zone_type + ",";
			// Start and end are written unquoted, so a comma in either would shift later columns.
			output += start_at + ",";
			// The last column has no trailing comma, which matches the header's last entry.
			output += end_at + string.Empty;

			return output;
		}

	}
}
