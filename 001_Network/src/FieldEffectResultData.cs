/*
 * Holds one field-effect amount together with its type. The constructor accepts only PLAYER_POWER,
 * storing 100 plus the given amount (15 becomes 115), and throws for any other type. AddValue adds
 * further amounts for PLAYER_POWER or SKILL_LEVEL and ignores other types. ToString renders both
 * values as JSON-like text.
 */
using UnityEngine;
using System;

/**
 * 試算効果判定の内容
 * */
public class FieldEffectResultData {
	
	/**
	 * 能力値向上時の基礎効果量
	 * */
	public static int PARAMETER_RISE_BASIC_VALUE;
	
	/**
	 * 効果量を上昇効果タイプ
	 * */
	public FieldEffectsData.EffectType mEffectType;
	
	/**
	 * 効果量
	 * */
	public int mEffectSize;
	
	public FieldEffectResultData (FieldEffectsData.EffectType effectType, int effectSize) {
		mEffectType = effectType;
		
		switch (mEffectType) {
			case FieldEffectsData.EffectType.PLAYER_POWER:
				mEffectSize = 100 + effectSize;
				break;
			default:
				mEffectSize = effectSize;
				throw new Exception("Effect type is invalid value");
			
		}
		
	}
	
	/**
	 * 効果量の加算
	 * @param effectSize 効果量
	 * */
	public void AddValue (int effectSize) {
		switch (mEffectType) {
			case FieldEffectsData.EffectType.PLAYER_POWER:
				mEffectSize += effectSize;
				break;
			case FieldEffectsData.EffectType.SKILL_LEVEL:
				mEffectSize += effectSize;
				break;
			default:
				break;
		}
	}
	
	/**
	 * 加算後の効果量を取得する
	 * @return 効果量
	 * */
	public int GetEffectSize () {
		return mEffectSize;
	}
	
	public string ToString ()
	{
		return "{ \"effect_size\": " + mEffectSize + " ,\"effect_type\": " + mEffectType + " }";
	}
}
