/*
 * Requests league information for one target id and reads back three parts of the reply.
 * SendContent builds the URL from HOST_NAME, takes the header dictionary and adds the id under the
 * key returned by EncodedStrings.Get(8265). CallbackNetworkContent fills a career league result, a
 * list of rankings and an other-user record in that order, and returns false at the first part
 * that does not parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Network;

namespace A
{
	public class MessageGetLeagueInfo : ap
	{
		private int m_targetId;

		public UserCareerLeagueResult mUserCareerLeagueResult;

		public List<LeagueRanking> mLeagueRankings;

		public OtherUser mOtherUser;

		[DebuggerStepThrough]
		public MessageGetLeagueInfo(ap.Callback callback, int targetId) : base((ao)27, callback, null, null, false, default(System.Nullable<int>))
		{
			this.m_targetId = targetId;
		}

		public int mTargetId
		{
			[DebuggerStepThrough]
			get { return this.m_targetId; }
		}

		[DebuggerStepThrough]
		protected override bool SendContent(ref string url, ref IDictionary data) {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            // The id is only added when a header dictionary was returned, yet SendContent reports
            // true in both cases.
            if (data != null) {
                data.Add((object)EncodedStrings.Get(8265), (object)this.m_targetId);
            }

            return true;

        }

		[DebuggerStepThrough]
		protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode) {
			if (!success) {
				return false;
			}
			
			// Each field is assigned as soon as its part parses, so a false return part-way can
			// leave earlier fields already filled from this reply.
			if (!JsonHelper.FromJson<UserCareerLeagueResult>(data, out this.mUserCareerLeagueResult, EncodedStrings.Get(8284)))
			{
				return false;
			}
			List<object> list = null;
			if (!ap.GetData(data, (object)EncodedStrings.Get(8335), out list))
			{
				return false;
			}
			// A null ranking list leaves mLeagueRankings as it was; otherwise the field is
			// replaced by a new list built from this reply.
			if (list != null) {
				this.mLeagueRankings = new List<LeagueRanking>();
				for (int i = 0; i < list.Count; i++) {
					IDictionary entry = list[i] as IDictionary;
					LeagueRanking leagueRanking;
					if (!JsonHelper.FromJson<LeagueRanking>(entry, out leagueRanking, null))
					{
						return false;
					}
					this.mLeagueRankings.Add(leagueRanking);
				}
			}
			if (!JsonHelper.FromJson<OtherUser>(data, out this.mOtherUser, EncodedStrings.Get(8366)))
			{
				return false;
			}
			return true;
		}
	}
}
