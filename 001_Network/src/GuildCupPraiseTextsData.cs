/*
 * Holds praise text keys for guild cup rank bands and picks the text whose inclusive rank range
 * contains a given rank.
 */
using System;
using System.Runtime.Serialization;

using DataBase;

#region GuildCupPraiseTextsData
[Serializable]
public class GuildCupPraiseTextsData : DataBasis {
	public readonly Int32  id;
	public readonly UInt32 rank_min;
	public readonly UInt32 rank_max;
	public readonly String text_key;
	
	public GuildCupPraiseTextsData () : base () { }
	protected GuildCupPraiseTextsData( SerializationInfo info, StreamingContext context ) : base ( info, context ) { SerializeHelper.Constructor( this, info, context ); }
	
}

public class GuildCupPraiseTextsDataManager : ManagerBase<GuildCupPraiseTextsDataManager, GuildCupPraiseTextsData> {
	public GuildCupPraiseTextsDataManager() : base("guild_cup_praise_texts", 1, false, false, false) { }
	
	/// <summary>
	/// Returns the first row in AllData order whose rank_min to rank_max covers rank, so
	/// overlapping bands resolve to the earlier row. Rank 3 matches a 1..5 band, and a negative
	/// rank matches none. Returns null when no band fits.
	/// </summary>
	public static GuildCupPraiseTextsData GetRankData( int rank=0 ) {
		foreach( var data in GuildCupPraiseTextsDataManager.AllData ) {
			if( rank >= (long)data.rank_min && rank <= (long)data.rank_max  ) {
				return data;
			}
		}
        return null;
	}

}
#endregion GuildCupPraiseTextsData
