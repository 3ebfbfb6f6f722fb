/*
 * A guild helper pairs another user with one of their footballers, and the class can set up that
 * footballer and wrap both into a CupHelper. Two comparers order helpers by user_id ascending or
 * by played_at with the most recent first. In both, null helpers or users come last.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class GuildHelper
{
	public OtherUser other_user;
	public OwnedFootballerData user_footballer;
	

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Setup() {
		// SetupHelper runs with 0 only when a footballer is present; a helper without one is left
		// unchanged.
		if(user_footballer != null) {
			user_footballer.SetupHelper(0);
		}
	}

	//つなげるためのクラスに変換
	public CupHelper GetCupHelper()
	{
		// The CupHelper takes this helper's other_user and user_footballer values, with cup_result
		// null.
		CupHelper cupHelper = new CupHelper();
		cupHelper.other_user = other_user;
		cupHelper.cup_result = null;
		cupHelper.user_footballer = user_footballer;
		return cupHelper;
	}
}
//助っ人でソート
public class GuildHelperUserIdSort : IComparer<GuildHelper>
{
	public GuildHelperUserIdSort(){}
	
	public int Compare(GuildHelper a, GuildHelper b)
	{
		//null判定
		if (a == null && b == null) return 0;
		if (a != null && b == null) return -1;
		if (a == null && b != null) return 1;

		//null判定
		if (a.other_user == null && b.other_user == null) return 0;
		if (a.other_user != null && b.other_user == null) return -1;
		if (a.other_user == null && b.other_user != null) return 1;
		
		if (a.other_user.user_id < b.other_user.user_id) return -1;
		if (a.other_user.user_id > b.other_user.user_id) return 1;
		
		return 0;
	}
}
//最近ログインしていた順ソート
public class GuildHelperPlayedAtSort : IComparer<GuildHelper>
{
	public GuildHelperPlayedAtSort(){}
	
	public int Compare(GuildHelper a, GuildHelper b)
	{
		//null判定
		if (a == null && b == null) return 0;
		if (a != null && b == null) return -1;
		if (a == null && b != null) return 1;

		//null判定
		if (a.other_user == null && b.other_user == null) return 0;
		if (a.other_user != null && b.other_user == null) return -1;
		if (a.other_user == null && b.other_user != null) return 1;
		
		//最近ログインしていた順
		DateTime dtA = DateTime.Parse(a.other_user.played_at);
		// DateTime.Parse throws on a null or unreadable played_at; a later played_at sorts before
		// an earlier one.
		DateTime dtB = DateTime.Parse(b.other_user.played_at);

		if (dtA < dtB) return 1;
		if (dtA > dtB) return -1;
		
		return 0;
	}
}
