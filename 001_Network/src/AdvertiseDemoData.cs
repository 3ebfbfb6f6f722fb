/*
 * Holds one advertisement demo row. The row names a scene and gives eleven footballer slots, ten
 * field slots plus a keeper, each stored as a JSON string. SettingAdvertiseDemoData parses every
 * slot into its own list of Footballers in pc_footballers, indexed by PC_FOOTBALLER. Region
 * filtering is inherited from DataBasisRegionGroup.
 */
using UnityEngine; 
using System; 
using System.Collections; 
using System.Collections.Generic;
using System.Runtime.Serialization; 
using DataBase;

/// <summary>広告デモ再生データ</summary>
[Serializable]
public class AdvertiseDemoData :  DataBasisRegionGroup
{
	public readonly int id;
	public readonly int division_id;
	public readonly string demo_scene_name;
	public readonly int seq;
	public readonly string pc_footballer_id1;
	public readonly string pc_footballer_id2;
	public readonly string pc_footballer_id3;
	public readonly string pc_footballer_id4;
	public readonly string pc_footballer_id5;
	public readonly string pc_footballer_id6;
	public readonly string pc_footballer_id7;
	public readonly string pc_footballer_id8;
	public readonly string pc_footballer_id9;
	public readonly string pc_footballer_id10;
	public readonly string pc_footballer_id_keeper;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;

	/// <summary>
	/// This array is null until SettingAdvertiseDemoData runs. After that it holds 11 lists, and
	/// index PC_FOOTBALLER.ID_KEEPER (10) is the keeper.
	/// </summary>
	[NonSerialized] public List<Footballers>[] pc_footballers;
	public static int SEQ_RANDOM_PLAY;
 
	[Serializable] 
	public enum PC_FOOTBALLER
	{
		ID_1 = 0,
		ID_2 = 1,
		ID_3 = 2,
		ID_4 = 3,
		ID_5 = 4,
		ID_6 = 5,
		ID_7 = 6,
		ID_8 = 7,
		ID_9 = 8,
		ID_10 = 9,
		ID_KEEPER = 10,
		/// <summary>
		/// NUM equals the slot count, which is the length of pc_footballers.
		/// </summary>
		NUM = 11,
	};

	
	// コンストラクタ
	private AdvertiseDemoData(){}
	
	// デシリアライズ 
	protected AdvertiseDemoData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor(this, info, context);
	}

	
	/// <summary>
	/// AdvDemoデータのセッティング
	/// </summary>
	public void SettingAdvertiseDemoData()
	{
		// The slot order here has to match PC_FOOTBALLER, so that data[i] ends up in
		// pc_footballers[i].
		string[] data = new string[]{ 
			this.pc_footballer_id1, 
			this.pc_footballer_id2, 
			this.pc_footballer_id3, 
			this.pc_footballer_id4, 
			this.pc_footballer_id5, 
			this.pc_footballer_id6, 
			this.pc_footballer_id7, 
			this.pc_footballer_id8, 
			this.pc_footballer_id9, 
			this.pc_footballer_id10, 
			this.pc_footballer_id_keeper 
		};


		// Calling this again replaces every list with a freshly parsed one.
		this.pc_footballers = new List<Footballers>[data.Length];
		for( int i = 0 ; i < data.Length ; i++ )
		{
			this.pc_footballers[i] = new List<Footballers>();
			SettingFootballsers( data[i], ref this.pc_footballers[i] );
		}
	}

	/// <summary>
	/// 選手データのセッティング
	/// </summary>
	private void SettingFootballsers( string str, ref List<Footballers> list )
	{
		// A null string, or JSON that is not a list, leaves the slot's list empty.
		IList datas = MiniJSON.Json.Deserialize( str ) as IList;
		if ( datas != null )
		{
			foreach (IDictionary dic in datas)
			{
				// A null or unparsable entry stops the parsing, and the entries added before it
				// stay in the list.
				if ( dic == null ) return;
				Footballers data;
				if (!JsonHelper.FromJson(dic, out data)) return;
				list.Add( data );
			}
		}
	}
}
