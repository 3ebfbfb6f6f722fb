/*
 * Social account details: id, name, type, icon url, a bool default-icon flag and an int disable
 * flag.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class SocialData
{
	public string id;
	public string name;
	public int type;
	public string icon_url;
	public bool is_default_icon;
	public int is_disable;
	public SocialData ()
	{
	}
}
