/// <summary>
/// カップキャンペーン報酬の種類（GetCampaignItem.cup_campaign_type）
/// TARGET_NUMは最初の予選の報酬、TARGET_NUMより後ろからLASTまでがキャンペーン報酬
/// </summary>
public enum CupCampaignType
{
    NONE = 0,
    /// <summary>
    /// Only value 2 lies after TARGET_NUM and up to LAST, so it alone is a campaign reward.
    /// </summary>
    ACHIEVE_ITEM_GUILDCUP_TARGET_NUM = 1,
    ACHIEVE_ITEM_GUILDCUP_LAST = 2,
}
