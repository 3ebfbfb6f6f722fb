/*
 * Holds one scout effect row keyed by rarity and specialty. Its per-type weights are copied by
 * AfterSetup into a dictionary exposed through EffectWeights.
 */
using DataBase;
using System.Collections.Generic;
using System;

[Serializable]
public class ScoutEffectData : DataBase.DataBasis
{
	public enum BgType
	{
		NORMAL = 0,	// 通常
		RARE = 1,	// 希少
	}

	public enum EffectType
	{
		NORMAL = 0,	// 通常
		SILVER = 1,	// 銀
		GOLD = 2,	// 金
	}

	public int id;									// ID
	public int rarity_id;							// レアリティ
	public int pc_footballers_specialty_id;			// 特技ID
	public BgType bg_type;							// （獲得予告）背景種別
	public int effect_weight_normal;				// （獲得予告）出現度
	public int effect_weight_silver;				// （獲得予告）出現度
	public int effect_weight_gold;					// （獲得予告）出現度

	/// <summary>
	/// Not serialized and filled only by AfterSetup, so it stays empty until setup runs.
	/// </summary>
	[NonSerialized]
	private Dictionary<EffectType, int> mEffectWeights = new Dictionary<EffectType, int>();

	public ScoutEffectData() { }

	protected ScoutEffectData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public Dictionary<EffectType, int> EffectWeights { get { return mEffectWeights; } }

	public override void AfterSetup()
	{
		base.AfterSetup();

		// Dictionary.Add throws on a duplicate key, so AfterSetup must run only once per instance.
		mEffectWeights.Add(EffectType.NORMAL, effect_weight_normal);
		mEffectWeights.Add(EffectType.SILVER, effect_weight_silver);
		mEffectWeights.Add(EffectType.GOLD, effect_weight_gold);
	}
}
