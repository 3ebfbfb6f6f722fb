/*
 * A guild member's profile, comment and propose time, with a comparer that orders members by the
 * profile's played_at, most recent first. Null members or profiles sort last.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

//共通データクラス
[JsonSerializable]
public class GuildMember
{
	public OtherUser other_user;
	public string comment;
	public string propose_time;

}

//マイギルでの並び替えクラス（played_atで比較）
public class GuildMemberToSortAtPlayedAt : IComparer<GuildMember>
{
	public GuildMemberToSortAtPlayedAt(){}
	
	public int Compare(GuildMember a, GuildMember b)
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
		// DateTime.Parse throws on a null or unreadable played_at; the later time returns -1 and
		// so sorts first.
		DateTime dtB = DateTime.Parse(b.other_user.played_at);

		if (dtA < dtB) return 1;
		if (dtA > dtB) return -1;
		
		return 0;
	}
}
