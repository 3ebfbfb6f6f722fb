/*
 * A daily training award type with its list of bonus items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class ResultBonus
{
	public int daily_training_award_type;
	public List<ResultBonusItem> result_bonus_items;
	public ResultBonus ()
	{
	}
}
