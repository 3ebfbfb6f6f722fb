/*
 * Adds nothing to AwardItem; it only gives those fields a separate type name.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class ResultBonusItem : AwardItem
{
	public ResultBonusItem ()
	{
	}
}
