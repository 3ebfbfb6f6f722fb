/*
 * Defines four server requests for career-mode raid and league play, each a NetworkQueue subclass
 * tied to one eServerAPI value. The constructor stores the request arguments. SendContent builds
 * the URL with a version check, starts the form from NewAuthParams and adds one entry per argument
 * under an eProtoKr key. CallbackNetworkContent later parses the reply into the public fields,
 * reading keys in a fixed order and returning false at the first failed read, so fields read
 * earlier stay filled while later ones keep their prior values. The two join requests send a few
 * values, while the two result requests send a long match summary and also parse a reply whose
 * status is a cup regulation violation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Mod.Encrypt;

namespace A 
{
    //=====================================================================================	
    public class RaidCareer4JoinQueue : NetworkQueue
    {
        /// <summary>
        /// Request arguments, fixed at construction and only read by SendContent; header goes under
        /// the shared header command key and mainValue under e3Z.
        /// </summary>
        private string header;
        private int mainValue;
        private int option;
        private int optionValue1;
        private int optionValue2;

        /// <summary>
        /// Reply fields, null until CallbackNetworkContent fills them. A list field stays null when
        /// its array is absent or null in the reply, and becomes an empty list for an empty array,
        /// so callers can tell the two cases apart.
        /// </summary>
        public UserCareerLeagueResult leagueResult = null;
        public System.Collections.Generic.List<LeagueRanking> leagueRankings = null;
        public OtherUser otherUser = null;
        public GetItem getItem = null;
        public System.Collections.Generic.List<GetItem> getItems = null;
        public System.Collections.Generic.List<ResultCareerAward> careerAwards = null;
        public System.Collections.Generic.List<ResultCareerAward> careerAwards2 = null;
        public UserCareerRaidResult raidResult = null;
        public System.Collections.Generic.List<OwnedFootballerData> ownedFootballers = null;
        public System.Collections.Generic.List<TeamData> teams = null;
        /// <summary>
        /// Uses RAID_CAREER_JOIN and passes null and false for the remaining base arguments; option
        /// later decides in SendContent whether the two option values are sent at all.
        /// </summary>
        public RaidCareer4JoinQueue(QueueNetworkUI ui, string header, int mainValue, int option, int optionValue1, int optionValue2)
            : base(eServerAPI.RAID_CAREER_JOIN, ui, null, null, false, null)
        {
            this.header = header;
            this.mainValue = mainValue;
            this.option = option;
            this.optionValue1 = optionValue1;
            this.optionValue2 = optionValue2;
        }

        /// <summary>
        /// Both ref arguments are overwritten, so values the caller passed in are ignored. Returns
        /// true even when NewAuthParams yields null, in which case the request carries no fields.
        /// </summary>
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            // Every request in this file posts to the default game server URL; they differ in the
            // eServerAPI value passed to the base constructor and in the fields added below.
            url = AddVersionCheckToUrl(GameServerDefaultUrl);
            data = NewAuthParams();

            // Fields are only added when auth params exist; this null check guards every Add
            // below.
            if (data != null)
            {
                data.Add(Network.HeaderCmd.header.ToString(), header);
                data.Add(eProtoKr.e3Z.ToString(), mainValue);
                // Only an option of exactly 1 sends the extra three keys; with option 0 or 2, for
                // example, the server gets header and mainValue alone and optionValue1 and
                // optionValue2 are dropped.
                if (option == 1)
                {
                    data.Add(eProtoKr.e5o.ToString(), option);
                    data.Add(eProtoKr.e5q.ToString(), optionValue1);
                    data.Add(eProtoKr.e5v.ToString(), optionValue2);
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the reply in a fixed order: league result, rankings, other user, item, item list,
        /// two award lists, raid result, teams, owned footballers and formation. Any step that
        /// fails returns false at once, leaving the later fields as they were.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, Network.StatusCode statusCode)
        {
            // A failed call is not parsed at all, so every reply field keeps its prior value.
            if (success == false)
            {
                return false;
            }

            if (!JsonHelper.FromJson(data, out leagueResult, eProtoKr.e7f.ToString()))
            {
                return false;
            }

            // Reused for each array below and reset to null before every later read, so an array
            // from one step never carries over into the next.
            System.Collections.Generic.List<object> jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.e8j.ToString(), out jsonArrayFromOut))
            {
                return false;
            }            

            // A null array skips the loop and leaves leagueRankings null rather than an empty
            // list.
            if (jsonArrayFromOut != null)
            {
                leagueRankings = new List<LeagueRanking>();
                for (int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    // An element that is not a JSON object becomes null here through as, and
                    // FromJson decides what happens with it. One element that fails aborts the
                    // whole callback, leaving leagueRankings partly filled.
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;

                    LeagueRanking container;
                    if (!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;

                    leagueRankings.Add(container);
                }
            }
            
            if (!JsonHelper.FromJson(data, out otherUser, eProtoKr.e8u.ToString()))
            {
                return false;
            }

            // getItem is filled from the e9m object, then the same object is read raw below so its
            // eaI entry can be copied into is_new_footballer.
            if (!JsonHelper.FromJson(data, out getItem, eProtoKr.e9m.ToString()))
            {
                return false;
            }           

            System.Collections.IDictionary jsonFromOut;
            if (!GetJsonValue(data, eProtoKr.e9m.ToString(), out jsonFromOut))
            {
                return false;
            }

            if (jsonFromOut != null)
            {
                // A missing or unreadable eaI falls back to 0 rather than failing the callback,
                // unlike the other reads in this method.
                if (!GetJsonValue(jsonFromOut, eProtoKr.eaI.ToString(), out getItem.is_new_footballer))
                {
                    getItem.is_new_footballer = 0;
                }

            }
            
            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eaN.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if (jsonArrayFromOut != null)
            {
                getItems = new List<GetItem>();
                for (int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;

                    GetItem container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;

                    getItems.Add(container);
                }
            }

            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eaB.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if (jsonArrayFromOut != null)
            {
                careerAwards = new List<ResultCareerAward>();
                for (int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;

                    ResultCareerAward container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;

                    careerAwards.Add(container);
                }
            }

            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eab.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if (jsonArrayFromOut != null)
            {
                careerAwards2 = new List<ResultCareerAward>();
                for (int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;

                    ResultCareerAward container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;

                    careerAwards2.Add(container);
                }
            }

            // raidResult comes from the single eaT object; a failure here returns before teams,
            // owned footballers and the formation are read.
            if (!JsonHelper.FromJson(data, out raidResult, eProtoKr.eaT.ToString()))            
            {
                return false;
            }
            
            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eaY.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if (jsonArrayFromOut != null)
            {
                teams = new List<TeamData>();
                for (int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;

                    TeamData container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;

                    teams.Add(container);
                }
            }

            // Owned footballers go through the base helper rather than a loop here; its failure
            // still ends the callback before the formation is touched.
            if (!GetOwnedFootballerList(data, out ownedFootballers))
            {
                return false;
            }
            
            // The formation is read last, so the shared formation data is only updated after every
            // earlier field has parsed.
            jsonArrayFromOut = null;
            if(!GetJsonValue(data, eProtoKr.e3X.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if(jsonArrayFromOut != null)
            {
                List<int> currentFormationData = new List<int>();

                for(int i = 0; i < jsonArrayFromOut.Count; i++)
                {
                    // Convert.ToInt32 accepts boxed long, double or numeric string values, so a
                    // parsed JSON number 7 held as a long becomes 7; a value outside the int range
                    // throws instead of returning false.
                    int footballerNo = Convert.ToInt32(jsonArrayFromOut[i]);
                    currentFormationData.Add(footballerNo);
                }
                // Writes into the global GameStateManager formation data, a side effect none of
                // the other requests in this file have; a null or missing array leaves it
                // unchanged.
                GameStateManager.mFomationData.UpdateData(currentFormationData);
            }
            return true;
        }
    }

    //=====================================================================================	
    public class RaidCareerExpertJoinQueue : NetworkQueue
    {
        /// <summary>
        /// Request arguments; header and mainValue always go out, mainValue under eag, while the
        /// option trio is sent only when option equals 1.
        /// </summary>
        private string header;
        private int mainValue;
        private int option;
        private int optionValue1;
        private int optionValue2;
        /// <summary>
        /// Nullable ints read first from the eaj and eaF keys of the reply; null until the callback
        /// runs.
        /// </summary>
        public System.Nullable<int> resultValue1 = null;
        public System.Nullable<int> resultValue2 = null;
        public System.Collections.Generic.List<UserCareerArea> careerAreas = null;
        public System.Collections.Generic.List<UserCareerArea> careerAreas2 = null;
        public GetItem getItem = null;
        public System.Collections.Generic.List<GetItem> getItems = null;
        public System.Collections.Generic.List<ResultBonusItem> bonusItems = null;
        public System.Collections.Generic.List<OwnedFootballerData> ownedFootballers = null;
        public System.Collections.Generic.List<TeamData> teams = null;

        /// <summary>
        /// This short form sets option to 0, so SendContent never sends the option keys for a
        /// request built this way.
        /// </summary>
        public RaidCareerExpertJoinQueue(QueueNetworkUI ui, string header, int mainValue)
            : base(eServerAPI.RAID_CAREER_EXPERT_JOIN, ui, null, null, false, null)
        {
            this.header = header;
            this.mainValue = mainValue;
            option = 0;
            optionValue1 = 0;
            optionValue2 = 0;
        }

        /// <summary>
        /// Full form; the option values reach the server only when option is 1, the same rule as in
        /// RaidCareer4JoinQueue.
        /// </summary>
        public RaidCareerExpertJoinQueue(QueueNetworkUI ui, string header, int mainValue, int option, int optionValue1, int optionValue2)
            : base(eServerAPI.RAID_CAREER_EXPERT_JOIN, ui, null, null, false, null)
        {
            this.header = header;
            this.mainValue = mainValue;
            this.option = option;
            this.optionValue1 = optionValue1;
            this.optionValue2 = optionValue2;
        }

        /// <summary>
        /// Same shape as the other join request, but mainValue goes under eag instead of e3Z; the
        /// three option keys are shared with it.
        /// </summary>
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = AddVersionCheckToUrl(GameServerDefaultUrl);
            data = NewAuthParams();

            if (data != null)
            {
                data.Add(Network.HeaderCmd.header.ToString(), header);
                data.Add(eProtoKr.eag.ToString(), mainValue);
                if (option == 1)
                {
                    data.Add(eProtoKr.e5o.ToString(), option);
                    data.Add(eProtoKr.e5q.ToString(), optionValue1);
                    data.Add(eProtoKr.e5v.ToString(), optionValue2);
                }
            }

            return true;
        }

        /// <summary>
        /// Reads two result values, two career area lists, the item and item list, bonus items,
        /// teams and owned footballers, stopping with false at the first failed read. Unlike
        /// RaidCareer4JoinQueue it touches no shared formation data.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, Network.StatusCode statusCode)
        {
            if (success == false)            
                return false;
            
            // A failed read of either value stops the callback before any list is built.
            if (!GetJsonValue(data, eProtoKr.eaj.ToString(), out resultValue1))
            {
                return false;
            }            
            
            if (!GetJsonValue(data, eProtoKr.eaF.ToString(), out resultValue2))
            {
                return false;
            }
            
            System.Collections.Generic.List<object> jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eak.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if(jsonArrayFromOut != null)
            {
                careerAreas = new List<UserCareerArea>();
                for(int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
                    
                    UserCareerArea container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;
                    
                    careerAreas.Add(container);
                }
            }
            
            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eaE.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if(jsonArrayFromOut != null)
            {
                careerAreas2 = new List<UserCareerArea>();
                for(int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
                    
                    UserCareerArea container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;
                    
                    careerAreas2.Add(container);
                }
            }
            
            // As in the other join request, getItem comes from the e9m object and its
            // is_new_footballer is then taken from that object's raw eaI entry, defaulting to 0.
            if(!JsonHelper.FromJson(data, out getItem, eProtoKr.e9m.ToString()))
            {
                return false;
            }
            
            System.Collections.IDictionary jsonFromOut;
            if(!GetJsonValue(data, eProtoKr.e9m.ToString(), out jsonFromOut))
            {
                return false;                                                                    
            }
            
            if(jsonFromOut != null)
            {
                if(!GetJsonValue(jsonFromOut, eProtoKr.eaI.ToString(), out getItem.is_new_footballer))
                {
                    getItem.is_new_footballer = 0;
                }
            }
            
            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eaN.ToString(), out jsonArrayFromOut))
            {
                return false;
            }
            
            if(jsonArrayFromOut != null)
            {
                getItems = new List<GetItem>();
                for(int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
                    
                    GetItem container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;
                    
                    getItems.Add(container);
                }
            }
            
            // Bonus items use their own eaP key; the list stays null when the array is absent or
            // null.
            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eaP.ToString(), out jsonArrayFromOut))
            {
                return false;
            }

            if(jsonArrayFromOut != null)
            {
                bonusItems = new List<ResultBonusItem>();
                for(int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
                    
                    ResultBonusItem container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;
                    
                    bonusItems.Add(container);
                }
            }
            
            jsonArrayFromOut = null;
            if (!GetJsonValue(data, eProtoKr.eaY.ToString(), out jsonArrayFromOut))
            {
                return false;
            }

            if(jsonArrayFromOut != null)
            {
                teams = new List<TeamData>();
                for(int i=0; i<jsonArrayFromOut.Count; ++i)
                {
                    System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
                    
                    TeamData container;
                    if(!JsonHelper.FromJson(jsonFromArray, out container))
                        return false;
                    
                    teams.Add(container);
                }
            }

            // Last read; when it succeeds the whole reply has parsed and the method returns true.
            if (!GetOwnedFootballerList(data, out ownedFootballers))
            {
                return false;
            }
            return true;
        }
    }

    //=====================================================================================		
	public class LeagueRaidCareerUserResult : NetworkQueue
	{
		/// <summary>
		/// Match summary arguments, stored as given and only read by SendContent. Nullable and list
		/// arguments may be null and are then left out of the request, except ratings1 and
		/// ratings2, which are always passed to ListJson, and formation, which must be non-null.
		/// </summary>
		private string header;
		private int mainValue;
		private System.Nullable<int> optionalValue1;
		private System.Nullable<int> optionalValue2;
		private int value1;
		private int value2;
		private System.Collections.Generic.List<ScorerFootballer> scorers1;
		private System.Collections.Generic.List<ScorerFootballer> scorers2;
		private int value3;
		private int value4;
		private int value5;
		private int value6;
		private int value7;
		private int value8;
		private int value9;
		private int value10;
		private int value11;
		private int value12;
		private System.Collections.Generic.List<Rating> ratings1;
		private System.Collections.Generic.List<Rating> ratings2;
		private System.Collections.Generic.List<RentedHelper> rentedHelpers;
		private System.Collections.Generic.List<Experience> experiences;
		private Data_UserFormation formation;
		private System.Collections.Generic.Dictionary<string, int> countMap;
		private CareerLevelResultData levelResult;

		/// <summary>
		/// Reply fields, null until the callback fills them; they may also be filled from a reply
		/// whose status is a cup regulation violation.
		/// </summary>
		public System.Collections.Generic.List<OwnedFootballerData> ownedFootballers = null;
		public CupResult cupResult = null;
		public System.Collections.Generic.List<GetCampaignItem> campaignItems = null;
		public GetItem getItem = null;
		public System.Collections.Generic.List<RegulationCheck> regulationChecks = null;
		/// <summary>
		/// Uses LEAGUE_CAREER_USER_REEULT. Every argument is stored as is, so the lists, map,
		/// formation and level result are kept by reference, not copied.
		/// </summary>
		public LeagueRaidCareerUserResult(QueueNetworkUI ui, string header, int mainValue, System.Nullable<int> optionalValue1, System.Nullable<int> optionalValue2, int value1, int value2, System.Collections.Generic.List<ScorerFootballer> scorers1, System.Collections.Generic.List<ScorerFootballer> scorers2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, System.Collections.Generic.List<Rating> ratings1, System.Collections.Generic.List<Rating> ratings2, System.Collections.Generic.List<RentedHelper> rentedHelpers, System.Collections.Generic.List<Experience> experiences, Data_UserFormation formation, System.Collections.Generic.Dictionary<string, int> countMap, CareerLevelResultData levelResult)
            : base(eServerAPI.LEAGUE_CAREER_USER_REEULT, ui, null, null, false, null)
		{
			this.header = header;
			this.mainValue = mainValue;
			this.optionalValue1 = optionalValue1;
			this.optionalValue2 = optionalValue2;
			this.value1 = value1;
			this.value2 = value2;
			this.scorers1 = scorers1;
			this.scorers2 = scorers2;
			this.value3 = value3;
			this.value4 = value4;
			this.value5 = value5;
			this.value6 = value6;
			this.value7 = value7;
			this.value8 = value8;
			this.value9 = value9;
			this.value10 = value10;
			this.value11 = value11;
			this.value12 = value12;
			this.ratings1 = ratings1;
			this.ratings2 = ratings2;
			this.rentedHelpers = rentedHelpers;
			this.experiences = experiences;
			this.formation = formation;
			this.countMap = countMap;
			this.levelResult = levelResult;
		}

		/// <summary>
		/// Builds the form in a fixed order: header, mainValue, the two optional values, value1 and
		/// value2, scorers, value3 to value12, ratings, helpers, experiences, formation, count map
		/// and level stats. Nothing is added when NewAuthParams returns null, yet the method still
		/// returns true.
		/// </summary>
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = AddVersionCheckToUrl(GameServerDefaultUrl);
			data = NewAuthParams();
			if (data != null)
			{
				data.Add(Network.HeaderCmd.header.ToString(), header);
				data.Add(eProtoKr.ead.ToString(), mainValue);
				// A null optional value omits its key entirely instead of sending 0; a value of 3,
				// for example, goes out as the plain int 3 under eaf.
				if (optionalValue1 != null)
				{
					data.Add(eProtoKr.eaf.ToString(), (int)optionalValue1);
				}
				if (optionalValue2 != null)
				{
					data.Add(eProtoKr.eaW.ToString(), (int)optionalValue2);
				}
				data.Add(eProtoKr.e5C.ToString(), value1);
				data.Add(eProtoKr.e5D.ToString(), value2);
				if (scorers1 != null)
				{
					data.Add(eProtoKr.e5G.ToString(), ListJson(scorers1));
				}
				if (scorers2 != null)
				{
					data.Add(eProtoKr.e5J.ToString(), ListJson(scorers2));
				}
				data.Add(eProtoKr.e5L.ToString(), value3);
				data.Add(eProtoKr.e5M.ToString(), value4);
				data.Add(eProtoKr.e5N.ToString(), value5);
				data.Add(eProtoKr.e5O.ToString(), value6);
				data.Add(eProtoKr.e5P.ToString(), value7);
				data.Add(eProtoKr.e5Q.ToString(), value8);
				data.Add(eProtoKr.e5R.ToString(), value9);
				data.Add(eProtoKr.e5S.ToString(), value10);
				data.Add(eProtoKr.e5T.ToString(), value11);
				data.Add(eProtoKr.e5Z.ToString(), value12);
				// The two rating lists are always handed to ListJson, with no null check like the
				// one the scorer lists have.
				data.Add(eProtoKr.e6b.ToString(), ListJson(ratings1));
				data.Add(eProtoKr.e6i.ToString(), ListJson(ratings2));
				if (rentedHelpers != null)
				{
					data.Add(eProtoKr.e6p.ToString(), ListJson(rentedHelpers));
				}
				if (experiences != null)
				{
					data.Add(eProtoKr.e6t.ToString(), ListJson(experiences));
				}
				// formation is dereferenced without a check, so a null formation throws a
				// NullReferenceException here before the request is sent.
				data.Add(eProtoKr.e73.ToString(), formation.FootballerListForFormation());
				// countMap goes in as the dictionary object itself, not through ListJson.
				data.Add(eProtoKr.e76.ToString(), countMap);
				// Each level stat is sent only when it has a value; a null stat is omitted, not
				// sent as 0. Stat01 is added after Stat11, under e7l, so the key order does not
				// match the stat numbering.
				if (levelResult != null)
				{
					if (levelResult.Stat02 != null)
						data.Add(eProtoKr.e7a.ToString(), (int)levelResult.Stat02);
					if (levelResult.Stat03 != null)
						data.Add(eProtoKr.e7b.ToString(), (int)levelResult.Stat03);
					if (levelResult.Stat04 != null)
						data.Add(eProtoKr.e7c.ToString(), (int)levelResult.Stat04);
					if (levelResult.Stat05 != null)
						data.Add(eProtoKr.e7d.ToString(), (int)levelResult.Stat05);
					if (levelResult.Stat06 != null)
						data.Add(eProtoKr.e7e.ToString(), (int)levelResult.Stat06);
					if (levelResult.Stat07 != null)
						data.Add(eProtoKr.e7g.ToString(), (int)levelResult.Stat07);
					if (levelResult.Stat08 != null)
						data.Add(eProtoKr.e7h.ToString(), (int)levelResult.Stat08);
					if (levelResult.Stat09 != null)
						data.Add(eProtoKr.e7i.ToString(), (int)levelResult.Stat09);
					if (levelResult.Stat10 != null)
						data.Add(eProtoKr.e7j.ToString(), (int)levelResult.Stat10);
					if (levelResult.Stat11 != null)
						data.Add(eProtoKr.e7k.ToString(), (int)levelResult.Stat11);
					if (levelResult.Stat01 != null)
						data.Add(eProtoKr.e7l.ToString(), (int)levelResult.Stat01);
					if (levelResult.Stat12 != null)
						data.Add(eProtoKr.e7m.ToString(), (int)levelResult.Stat12);
					if (levelResult.Stat13 != null)
						data.Add(eProtoKr.e7n.ToString(), (int)levelResult.Stat13);
					if (levelResult.Stat14 != null)
						data.Add(eProtoKr.e7o.ToString(), (int)levelResult.Stat14);
					if (levelResult.Stat15 != null)
						data.Add(eProtoKr.e7p.ToString(), (int)levelResult.Stat15);
					if (levelResult.Stat16 != null)
						data.Add(eProtoKr.e7q.ToString(), (int)levelResult.Stat16);
					if (levelResult.Stat17 != null)
						data.Add(eProtoKr.e7r.ToString(), (int)levelResult.Stat17);
					if (levelResult.Stat18 != null)
						data.Add(eProtoKr.e7s.ToString(), (int)levelResult.Stat18);
				}
			}
			return true;
		}

		/// <summary>
		/// Parses owned footballers, campaign items, cup result, item and regulation checks in that
		/// order, returning false at the first failed read.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, Network.StatusCode statusCode)
		{
			// A failed call is still parsed when its status is CUP_REGULATION_VIOLATION, so the
			// regulation checks and other fields can be read from it; any other failure returns
			// false. With that status and a fully parsed reply the method returns true despite the
			// failure.
			if (success == false)
			{
				if (statusCode != Network.StatusCode.CUP_REGULATION_VIOLATION)
				{
					return false;
				}
			}

			// Owned footballers are read first here, before any other reply field, whereas the
			// join requests read them near the end.
			if (!GetOwnedFootballerList(data, out ownedFootballers))
			{
				return false;
			}

			System.Collections.Generic.List<object> jsonArrayFromOut = null;
			if (!GetJsonValue(data, eProtoKr.eaX.ToString(), out jsonArrayFromOut))
			{
				return false;
			}
			
			if(jsonArrayFromOut != null)
			{
				campaignItems = new List<GetCampaignItem>();
				for(int i=0; i<jsonArrayFromOut.Count; ++i)
				{
					System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
					
					GetCampaignItem container;
					if(!JsonHelper.FromJson(jsonFromArray, out container))
						return false;
					
					campaignItems.Add(container);
				}
			}
			
			if(!JsonHelper.FromJson(data, out cupResult, eProtoKr.ebg.ToString()))
			{
				return false;
			}

			// Here getItem is taken as is; unlike the join requests, no is_new_footballer value is
			// read from the raw object.
			if(!JsonHelper.FromJson(data, out getItem, eProtoKr.e9m.ToString()))
			{
				return false;                            
			}
			
			jsonArrayFromOut = null;
			if (!GetJsonValue(data, eProtoKr.ebs.ToString(), out jsonArrayFromOut))
			{
				return false;
			}
			
			// regulationChecks stays null when the array is absent or null, and becomes an empty
			// list for an empty array.
			if(jsonArrayFromOut != null)
			{
				regulationChecks = new List<RegulationCheck>();
				for(int i=0; i<jsonArrayFromOut.Count; ++i)
				{
					System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
					
					RegulationCheck container;
					if(!JsonHelper.FromJson(jsonFromArray, out container))
						return false;
					
					regulationChecks.Add(container);
				}
			}
			
			return true;
		}
	}

	//=====================================================================================		
	public class RaidCareerExpertUserResult1 : NetworkQueue
	{
	    /// <summary>
	    /// Same match summary arguments as LeagueRaidCareerUserResult, plus a second level result
	    /// whose main value and six extra fields are also sent.
	    /// </summary>
	    private string header;
	    private int mainValue;
	    private System.Nullable<int> optionalValue1;
	    private System.Nullable<int> optionalValue2;
	    private int value1;
	    private int value2;
	    private System.Collections.Generic.List<ScorerFootballer> scorers1;
	    private System.Collections.Generic.List<ScorerFootballer> scorers2;
	    private int value3;
	    private int value4;
	    private int value5;
	    private int value6;
	    private int value7;
	    private int value8;
	    private int value9;
	    private int value10;
	    private int value11;
	    private int value12;
	    private System.Collections.Generic.List<Rating> ratings1;
	    private System.Collections.Generic.List<Rating> ratings2;
	    private System.Collections.Generic.List<RentedHelper> rentedHelpers;
	    private System.Collections.Generic.List<Experience> experiences;
	    private Data_UserFormation formation;
	    private System.Collections.Generic.Dictionary<string, int> countMap;
	    private CareerLevelResultData levelResult;
	    private CareerLevelResultData levelResult2;

	    /// <summary>
	    /// Reply fields as in LeagueRaidCareerUserResult plus gameResult, which is read last; all
	    /// stay null until the callback fills them.
	    /// </summary>
	    public System.Collections.Generic.List<OwnedFootballerData> ownedFootballers = null;
	    public CupResult cupResult = null;
	    public System.Collections.Generic.List<GetCampaignItem> campaignItems = null;
	    public GetItem getItem = null;
	    public System.Collections.Generic.List<RegulationCheck> regulationChecks = null;
	    public GameResultData gameResult = null;
	    /// <summary>
	    /// Uses RAID_CAREER_USER_RESULT_EXPERT; arguments are stored by reference and only read
	    /// later by SendContent.
	    /// </summary>
	    public RaidCareerExpertUserResult1(QueueNetworkUI ui, string header, int mainValue, System.Nullable<int> optionalValue1, System.Nullable<int> optionalValue2, int value1, int value2, System.Collections.Generic.List<ScorerFootballer> scorers1, System.Collections.Generic.List<ScorerFootballer> scorers2, int value3, int value4, int value5, int value6, int value7, int value8, int value9, int value10, int value11, int value12, System.Collections.Generic.List<Rating> ratings1, System.Collections.Generic.List<Rating> ratings2, System.Collections.Generic.List<RentedHelper> rentedHelpers, System.Collections.Generic.List<Experience> experiences, Data_UserFormation formation, System.Collections.Generic.Dictionary<string, int> countMap, CareerLevelResultData levelResult, CareerLevelResultData levelResult2)
	        : base(eServerAPI.RAID_CAREER_USER_RESULT_EXPERT, ui, null, null, false, null)
	    {
	        this.header = header;
	        this.mainValue = mainValue;
	        this.optionalValue1 = optionalValue1;
	        this.optionalValue2 = optionalValue2;
	        this.value1 = value1;
	        this.value2 = value2;
	        this.scorers1 = scorers1;
	        this.scorers2 = scorers2;
	        this.value3 = value3;
	        this.value4 = value4;
	        this.value5 = value5;
	        this.value6 = value6;
	        this.value7 = value7;
	        this.value8 = value8;
	        this.value9 = value9;
	        this.value10 = value10;
	        this.value11 = value11;
	        this.value12 = value12;
	        this.ratings1 = ratings1;
	        this.ratings2 = ratings2;
	        this.rentedHelpers = rentedHelpers;
	        this.experiences = experiences;
	        this.formation = formation;
	        this.countMap = countMap;
	        this.levelResult = levelResult;
	        this.levelResult2 = levelResult2;
	    }

	    /// <summary>
	    /// Sends the same fields under the same keys as LeagueRaidCareerUserResult up to the count
	    /// map, then two level result blocks with separate key sets. A null formation throws before
	    /// anything is sent.
	    /// </summary>
	    protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
	    {
	        url = AddVersionCheckToUrl(GameServerDefaultUrl);
	        data = NewAuthParams();

	        if (data != null)
	        {
	            data.Add(Network.HeaderCmd.header.ToString(), header);
	            data.Add(eProtoKr.ead.ToString(), mainValue);
	            if (optionalValue1 != null)
	                data.Add(eProtoKr.eaf.ToString(), (int) optionalValue1);
	            if (optionalValue2 != null)
	                data.Add(eProtoKr.eaW.ToString(), (int) optionalValue2);
	            data.Add(eProtoKr.e5C.ToString(), value1);
	            data.Add(eProtoKr.e5D.ToString(), value2);
	            if (scorers1 != null)
	                data.Add(eProtoKr.e5G.ToString(), ListJson(scorers1));
	            if (scorers2 != null)
	                data.Add(eProtoKr.e5J.ToString(), ListJson(scorers2));
	            data.Add(eProtoKr.e5L.ToString(), value3);
	            data.Add(eProtoKr.e5M.ToString(), value4);
	            data.Add(eProtoKr.e5N.ToString(), value5);
	            data.Add(eProtoKr.e5O.ToString(), value6);
	            data.Add(eProtoKr.e5P.ToString(), value7);
	            data.Add(eProtoKr.e5Q.ToString(), value8);
	            data.Add(eProtoKr.e5R.ToString(), value9);
	            data.Add(eProtoKr.e5S.ToString(), value10);
	            data.Add(eProtoKr.e5T.ToString(), value11);
	            data.Add(eProtoKr.e5Z.ToString(), value12);
	            data.Add(eProtoKr.e6b.ToString(), ListJson(ratings1));
	            data.Add(eProtoKr.e6i.ToString(), ListJson(ratings2));
	            if (rentedHelpers != null)
	                data.Add(eProtoKr.e6p.ToString(), ListJson(rentedHelpers));
	            if (experiences != null)
	                data.Add(eProtoKr.e6t.ToString(), ListJson(experiences));
	            data.Add(eProtoKr.e73.ToString(), formation.FootballerListForFormation());
	            data.Add(eProtoKr.e76.ToString(), countMap);
	            // levelResult here goes under the e8 keys, while levelResult2 below takes the e7
	            // keys that LeagueRaidCareerUserResult uses for its single level result.
	            if (levelResult != null)
	            {
	                if (levelResult.Stat02 != null)
	                    data.Add(eProtoKr.e8a.ToString(), (int) levelResult.Stat02);
	                if (levelResult.Stat03 != null)
	                    data.Add(eProtoKr.e8b.ToString(), (int) levelResult.Stat03);
	                if (levelResult.Stat04 != null)
	                    data.Add(eProtoKr.e8c.ToString(), (int) levelResult.Stat04);
	                if (levelResult.Stat05 != null)
	                    data.Add(eProtoKr.e8d.ToString(), (int) levelResult.Stat05);
	                if (levelResult.Stat06 != null)
	                    data.Add(eProtoKr.e8e.ToString(), (int) levelResult.Stat06);
	                if (levelResult.Stat07 != null)
	                    data.Add(eProtoKr.e8f.ToString(), (int) levelResult.Stat07);
	                if (levelResult.Stat08 != null)
	                    data.Add(eProtoKr.e8g.ToString(), (int) levelResult.Stat08);
	                if (levelResult.Stat09 != null)
	                    data.Add(eProtoKr.e8h.ToString(), (int) levelResult.Stat09);
	                if (levelResult.Stat10 != null)
	                    data.Add(eProtoKr.e8i.ToString(), (int) levelResult.Stat10);
	                // Stat11 goes under e8k, skipping e8j, and Stat01 follows it under e8l, so the
	                // key letters do not track the stat numbers.
	                if (levelResult.Stat11 != null)
	                    data.Add(eProtoKr.e8k.ToString(), (int) levelResult.Stat11);
	                if (levelResult.Stat01 != null)
	                    data.Add(eProtoKr.e8l.ToString(), (int) levelResult.Stat01);
	                if (levelResult.Stat12 != null)
	                    data.Add(eProtoKr.e8m.ToString(), (int) levelResult.Stat12);
	                if (levelResult.Stat13 != null)
	                    data.Add(eProtoKr.e8n.ToString(), (int) levelResult.Stat13);
	                if (levelResult.Stat14 != null)
	                    data.Add(eProtoKr.e8o.ToString(), (int) levelResult.Stat14);
	                if (levelResult.Stat15 != null)
	                    data.Add(eProtoKr.e8p.ToString(), (int) levelResult.Stat15);
	                if (levelResult.Stat16 != null)
	                    data.Add(eProtoKr.e8q.ToString(), (int) levelResult.Stat16);
	                if (levelResult.Stat17 != null)
	                    data.Add(eProtoKr.e8r.ToString(), (int) levelResult.Stat17);
	                if (levelResult.Stat18 != null)
	                    data.Add(eProtoKr.e8s.ToString(), (int) levelResult.Stat18);
	            }
	            // Within this block MainValue and the six extras are sent without null checks,
	            // while each stat stays optional. MainValue goes under e3Y; Extra6 goes out first,
	            // under e9a, and Extra1 to Extra5 follow under e9b to e9f.
	            if (levelResult2 != null)
	            {
	                data.Add(eProtoKr.e3Y.ToString(), levelResult2.MainValue);
	                if (levelResult2.Stat02 != null)
	                    data.Add(eProtoKr.e7a.ToString(), (int) levelResult2.Stat02);
	                if (levelResult2.Stat03 != null)
	                    data.Add(eProtoKr.e7b.ToString(), (int) levelResult2.Stat03);
	                if (levelResult2.Stat04 != null)
	                    data.Add(eProtoKr.e7c.ToString(), (int) levelResult2.Stat04);
	                if (levelResult2.Stat05 != null)
	                    data.Add(eProtoKr.e7d.ToString(), (int) levelResult2.Stat05);
	                if (levelResult2.Stat06 != null)
	                    data.Add(eProtoKr.e7e.ToString(), (int) levelResult2.Stat06);
	                if (levelResult2.Stat07 != null)
	                    data.Add(eProtoKr.e7g.ToString(), (int) levelResult2.Stat07);
	                if (levelResult2.Stat08 != null)
	                    data.Add(eProtoKr.e7h.ToString(), (int) levelResult2.Stat08);
	                if (levelResult2.Stat09 != null)
	                    data.Add(eProtoKr.e7i.ToString(), (int) levelResult2.Stat09);
	                if (levelResult2.Stat10 != null)
	                    data.Add(eProtoKr.e7j.ToString(), (int) levelResult2.Stat10);
	                if (levelResult2.Stat11 != null)
	                    data.Add(eProtoKr.e7k.ToString(), (int) levelResult2.Stat11);
	                if (levelResult2.Stat01 != null)
	                    data.Add(eProtoKr.e7l.ToString(), (int) levelResult2.Stat01);
	                if (levelResult2.Stat12 != null)
	                    data.Add(eProtoKr.e7m.ToString(), (int) levelResult2.Stat12);
	                if (levelResult2.Stat13 != null)
	                    data.Add(eProtoKr.e7n.ToString(), (int) levelResult2.Stat13);
	                if (levelResult2.Stat14 != null)
	                    data.Add(eProtoKr.e7o.ToString(), (int) levelResult2.Stat14);
	                if (levelResult2.Stat15 != null)
	                    data.Add(eProtoKr.e7p.ToString(), (int) levelResult2.Stat15);
	                if (levelResult2.Stat16 != null)
	                    data.Add(eProtoKr.e7q.ToString(), (int) levelResult2.Stat16);
	                if (levelResult2.Stat17 != null)
	                    data.Add(eProtoKr.e7r.ToString(), (int) levelResult2.Stat17);
	                if (levelResult2.Stat18 != null)
	                    data.Add(eProtoKr.e7s.ToString(), (int) levelResult2.Stat18);
	                data.Add(eProtoKr.e9a.ToString(), levelResult2.Extra6);
	                data.Add(eProtoKr.e9b.ToString(), levelResult2.Extra1);
	                data.Add(eProtoKr.e9c.ToString(), levelResult2.Extra2);
	                data.Add(eProtoKr.e9d.ToString(), levelResult2.Extra3);
	                data.Add(eProtoKr.e9e.ToString(), levelResult2.Extra4);
	                data.Add(eProtoKr.e9f.ToString(), levelResult2.Extra5);
	            }
	        }

	        return true;
	    }

	    /// <summary>
	    /// Parses like LeagueRaidCareerUserResult, then reads gameResult from e9g as a final step;
	    /// a cup regulation violation status is parsed rather than rejected.
	    /// </summary>
	    protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, Network.StatusCode statusCode)
	    {
	        // Only CUP_REGULATION_VIOLATION lets a failed call through to parsing; every other
	        // failed status returns false with no field touched.
	        if (success == false)
	        {
	            if (statusCode != Network.StatusCode.CUP_REGULATION_VIOLATION)
	            {
	                return false;
	            }
	        }

			if (!GetOwnedFootballerList(data, out ownedFootballers))
			{
				return false;
			}

			System.Collections.Generic.List<object> jsonArrayFromOut = null;
			if (!GetJsonValue(data, eProtoKr.eaX.ToString(), out jsonArrayFromOut))
			{
				return false;
			}
			
			if(jsonArrayFromOut != null)
			{
				campaignItems = new List<GetCampaignItem>();
				for(int i=0; i<jsonArrayFromOut.Count; ++i)
				{
					System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
					
					GetCampaignItem container;
					if(!JsonHelper.FromJson(jsonFromArray, out container))
						return false;
					
					campaignItems.Add(container);
				}
			}
			
			if(!JsonHelper.FromJson(data, out cupResult, eProtoKr.ebg.ToString()))
			{
				return false;
			}
			
			if(!JsonHelper.FromJson(data, out getItem, eProtoKr.e9m.ToString()))
			{
				return false;                            
			}
			
			jsonArrayFromOut = null;
			if (!GetJsonValue(data, eProtoKr.ebs.ToString(), out jsonArrayFromOut))
			{
				return false;
			}
			
			if(jsonArrayFromOut != null)
			{
				regulationChecks = new List<RegulationCheck>();
				for(int i=0; i<jsonArrayFromOut.Count; ++i)
				{
					System.Collections.IDictionary jsonFromArray = jsonArrayFromOut[i] as System.Collections.IDictionary;
					
					RegulationCheck container;
					if(!JsonHelper.FromJson(jsonFromArray, out container))
						return false;
					
					regulationChecks.Add(container);
				}
			}

			// gameResult is read last, so a reply that fails any earlier step never sets it.
			if(!JsonHelper.FromJson(data, out gameResult, eProtoKr.e9g.ToString()))
			{
				return false;
			}

	        return true;
	    }
	}
}
