/*
 * Holds one row of league rank rewards. Rows sharing a group each cover an inclusive rank range
 * from rank_min to rank_max, and show_top selects how the reward is laid out.
 */
using DataBase;
using System;


//リーグ戦順位報酬データ
[Serializable]
public class RegulationCupAwardData : DataBase.DataBasis
{
	//データベース内のID
	public readonly	int		id;

	//リーグ報酬のグループ
	public readonly int		group;

	//順位下限
	public readonly int		rank_min;

	//順位上限
	public readonly int		rank_max;

	//報酬内容
	public readonly string	cup_award_items;
	
	//上位報酬設定
	public readonly int		show_top;
	
	/// <summary>
	/// show_top is stored as a plain int, and the award manager compares it against these values.
	/// </summary>
	public enum SHOW_TOP
	{
		NONE	= 0,/*報酬は上位報酬に設定されていないものを表示する	*/
		LEFT	= 1,/*報酬は上位報酬設定ではないの報酬を左に移動させて、上位報酬設定されているのを報酬を右に移動させて表示する	*/
		RIGHT	= 2,/*報酬は上位報酬設定ではないの報酬を右側のリストに表示	*/
	}
	private RegulationCupAwardData()
	{
	}

	protected RegulationCupAwardData( 
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
