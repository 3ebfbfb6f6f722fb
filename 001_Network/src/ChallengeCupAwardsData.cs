/*
 * Holds one challenge cup award row whose readonly fields are filled by the serialization
 * constructor, with no setup step. SHOW_TOP names NONE, LEFT and RIGHT as 0, 1 and 2.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class ChallengeCupAwardsData : DataBase.DataBasis
{

	public readonly int id;
	public readonly int group;
	public readonly int rank_min;
	public readonly int rank_max;
	public readonly string cup_award_items;
	public readonly int show_top;

	public enum SHOW_TOP
	{
		NONE = 0,
		LEFT = 1,
		RIGHT = 2,
	};

	ChallengeCupAwardsData() { }
	protected ChallengeCupAwardsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
