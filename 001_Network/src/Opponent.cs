/*
 * Bundles another user's profile with their team data and list of owned footballers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class Opponent
{
	public OtherUser other_user;
	public TeamData user_team;
	public List<OwnedFootballerData> user_footballers;
	public Opponent ()
	{
	}
}
