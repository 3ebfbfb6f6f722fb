/*
 * An evaluation type paired with a list of bonus items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class ResultCareerAward
{
	public int evaluation_type;
	public List<ResultBonusItem> result_bonus_item;
	public ResultCareerAward ()
	{
	}
}
