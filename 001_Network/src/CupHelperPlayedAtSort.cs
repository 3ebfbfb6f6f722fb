/*
 * Orders cup helpers so that null helpers and helpers without other_user come last, and the rest
 * run from the most recent played_at to the oldest.
 */
using System;
using System.Collections.Generic;

//最近ログインしていた順ソート（カップの助っ人。GuildHelperPlayedAtSort と同じ順）
public class CupHelperPlayedAtSort : IComparer<CupHelper>
{
	public CupHelperPlayedAtSort(){}

	public int Compare(CupHelper a, CupHelper b)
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
		DateTime dtB = DateTime.Parse(b.other_user.played_at);

		// A later dtA returns -1, which puts a before b.
		if (dtA < dtB) return 1;
		if (dtA > dtB) return -1;

		return 0;
	}
}
