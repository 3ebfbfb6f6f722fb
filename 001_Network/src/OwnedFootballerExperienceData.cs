/*
 * Carries one owned footballer's id and experience value as a plain record, built empty or from
 * both values, and rendered as JSON by ToString.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class OwnedFootballerExperienceData
{
	public long		user_footballer_id;		// ユーザー購入選手ID
	public int		experience;				// 経験値

	public OwnedFootballerExperienceData()
	{
	}

	public OwnedFootballerExperienceData(long _user_footballer_id, int _experience)
	{
		this.user_footballer_id = _user_footballer_id;
		this.experience = _experience;
	}

	public override string ToString()
	{
		return JSONObject.toJson(this);
	}
}
