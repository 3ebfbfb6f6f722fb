/*
 * Bundles an opponent's user, team and footballers, keeping the footballers both as a serialized
 * array and as an id-keyed dictionary used for lookups. AfterSetup prepares each footballer as
 * another team's and rebuilds the dictionary from the array. The lookup methods map team slots to
 * footballers through that dictionary.
 */
using System.Collections.Generic;

[JsonSerializableAttribute]
public class OpponentData : IDataAfterSetup {
	public readonly UserData user;
	public readonly TeamData user_team;
	public readonly OwnedFootballerData[] user_footballers;
	
	[JsonNonSerializedAttribute]
	public Dictionary<long, OwnedFootballerData> userFootballers = new Dictionary<long, OwnedFootballerData>();


	public OpponentData() {}
	/// <summary>
	/// Takes the caller's dictionary as is and copies its values into the array in enumeration
	/// order; the footballers are not set up here.
	/// </summary>
	public OpponentData(UserData _user, TeamData _user_team, Dictionary<long, OwnedFootballerData> _user_footballers) {
		user = _user;
		user_team = _user_team;
		userFootballers = _user_footballers;
		int index = 0;
		Dictionary<long, OwnedFootballerData> footballers = _user_footballers;
		user_footballers = new OwnedFootballerData[footballers.Count];
		foreach(OwnedFootballerData data in footballers.Values)
		{
			user_footballers[index++] = data;
		}
	}

	public OpponentData(UserData _user, TeamData _user_team, List<OwnedFootballerData> _user_footballers_list) {
		user = _user;
		user_team = _user_team;
		if (_user_footballers_list != null) {
			user_footballers = _user_footballers_list.ToArray();
		}
		AfterSetup();
	}


	public void AfterSetup() {
		if (user_footballers == null) {
			return;
		}
		foreach (OwnedFootballerData data in user_footballers) {
			data.SetupOtherTeam();
		}

		Dictionary<long, OwnedFootballerData> footballers = new Dictionary<long, OwnedFootballerData>();
		foreach (OwnedFootballerData data2 in user_footballers) {
			// Add throws if two footballers share an id.
			footballers.Add(data2.id, data2);
		}
		this.userFootballers = footballers;
	}

	public OwnedFootballerData GetKeeperData() {
		long key = this.user_team.goalKeeper;
		return this.userFootballers[key];
	}

	public OwnedFootballerData GetFieldPlayerData(long index) {
		long key = this.user_team.fieldPlayers[index];
		return this.userFootballers[key];
	}

	public OwnedFootballerData GetSubPlayerData(long index) {
		// An index past the end of subPlayers, or a slot holding 0, means no sub, so null is
		// returned.
		if (user_team.subPlayers.Length <= index) {
			return null;
		}
		long key = this.user_team.subPlayers[index];
		if (key == 0) {
			return null;
		}
		return this.userFootballers[key];
	}
}
