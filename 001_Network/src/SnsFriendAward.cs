/*
 * An award id with its award lines and a flag marking footballer awards.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class SnsFriendAward
{
	public int award_id;
	public List<SnsFriendAwardList> award_list;
	public bool is_footballer_award;
	public SnsFriendAward ()
	{
	}
}
