/*
 * Groups the data gathered at game start in one holder: user, login bonuses, badges, teams, owned
 * footballers keyed by a long, formation ints and cup entries. Every field starts null until a
 * caller fills it.
 */
using System.Collections.Generic;
using DataBase;

public class StartGameInfo
{
	public UserData						mUserData;
	public LoginBonusAll				mLoginBonusAll;
	public UserBadges					mUserBadges;
	public List<TeamData>				mTeamDataList;
	public Dictionary<long, OwnedFootballerData>	mOwnedFootballers;
	public List<int>					mFormations;
	public List<EntryCup>				mEntryCups;

	public StartGameInfo()
	{
		mUserData = null;
		mLoginBonusAll = null;
		mUserBadges = null;
		mTeamDataList = null;
		mOwnedFootballers = null;
		mFormations = null;
		mEntryCups = null;
	}
}
