/*
 * Award items tied to a rank and id, marked for both JSON and .NET serialization.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
[Serializable]
public class RankingAwards
{
	public List<AwardItem> award_items;
	public int rank;
	public int id;
	public RankingAwards ()
	{
	}
}
