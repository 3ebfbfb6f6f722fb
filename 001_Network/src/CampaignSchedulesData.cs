/*
 * A campaign schedule row. CampaignSchedulesDataManager filters on its campaign_type,
 * target_value, division_id and start/end window, while the display and image fields are carried
 * for callers. The serialization constructor fills the readonly fields.
 */
using System.Runtime.Serialization;

[System.Serializable]
public class CampaignSchedulesData : DataBasisRegionGroup
{
	public readonly int id;
	public readonly int campaign_type;
	public readonly int division_id;
	public readonly int target_value;
	public readonly string text;
	public readonly string image;
	public readonly int assetbundle_no;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;
	public readonly int is_display;
	public readonly string display_start_at;
	public readonly string display_end_at;

	CampaignSchedulesData() { }

	//GameDataManagerで利用する
	protected CampaignSchedulesData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
