/*
 * Award items listed for a cup campaign type and achieve_hurdle value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

//とったアイテムクラス
[JsonSerializable]
public class GetCampaignItem
{
	public int cup_campaign_type;
	public int achieve_hurdle;
	public List<AwardItem> award_items;
}
