/*
 * Settings for individual training games, keyed by training type and setting type, each with ten
 * numbered parameters. AfterSetup copies status1 to status10 into the status array so they can be
 * read by index. The manager's AfterSetup runs that step for every row after its own base setup.
 * GetGameSettingData returns the first row that matches both keys, and MakeList copies all rows
 * into a new list.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class IndividualTrainingGameData : DataBase.DataBasis
{
	#region member
	/** ID */
	public readonly int id = 0;
	/** 個別トレーニングの種類 */
	public readonly int individual_training_type = 0;
	/** 設定種類 */
	public readonly int setting_type = 0;
	/** パラメーター1 */
	public readonly int status1 = 0;
	/** パラメーター2 */
	public readonly int status2 = 0;
	/** パラメーター3 */
	public readonly int status3 = 0;
	/** パラメーター4 */
	public readonly int status4 = 0;
	/** パラメーター5 */
	public readonly int status5 = 0;
	/** パラメーター6 */
	public readonly int status6 = 0;
	/** パラメーター7 */
	public readonly int status7 = 0;
	/** パラメーター8 */
	public readonly int status8 = 0;
	/** パラメーター9 */
	public readonly int status9 = 0;
	/** パラメーター10 */
	public readonly int status10 = 0;
	/// <summary>
	/// Once AfterSetup has run, index 0 holds status1 through index 9 holding status10. Before that
	/// it is a zeroed ten-element array.
	/// </summary>
	[NonSerialized, JsonNonSerialized]
	public int[] status = new int[10];
	#endregion member


	private IndividualTrainingGameData()
	{
	}

	protected IndividualTrainingGameData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		// Replaces the array with a new one rather than filling it in place, so any reference
		// taken earlier still points to the old array.
		this.status = new int[]{status1, status2, status3, status4, status5, status6, status7, status8, status9, status10};
		
	}
}

public class IndividualTrainingGameDataManager
	: DataBase.ManagerBase<IndividualTrainingGameDataManager, IndividualTrainingGameData>
{
	public IndividualTrainingGameDataManager()
		: base("individual_training_games", 1, false, false, false)
	{
	}
	
	/// <summary>
	/// ゲームタイプと設定種類からIndividualTrainingGameDataを取得
	/// </summary>
	public static IndividualTrainingGameData GetGameSettingData(int game_type, int setting_type)
	{
		// The first row matching both the training type and the setting type wins, and null means
		// none matches.
		foreach (IndividualTrainingGameData idata in IndividualTrainingGameDataManager.AllData) {
			if (idata.individual_training_type == game_type && idata.setting_type == setting_type) {
				return idata;
			}
		}
		return null;
	}


	/// <summary>
	/// リストを作成する
	/// </summary>
	public static List<IndividualTrainingGameData> MakeList()
	{
		List<IndividualTrainingGameData> list = new List<IndividualTrainingGameData>();
		
		foreach( IndividualTrainingGameData data in IndividualTrainingGameDataManager.AllData ) {
			list.Add(data);
		}
		
		return list;
	}

	/// <summary>
	/// Calls each row's AfterSetup after the manager's own base setup, skipping null rows.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();

		foreach (IndividualTrainingGameData data in IndividualTrainingGameDataManager.AllData) {
			if (data != null) {
				data.AfterSetup();
			}
		}
	}
}
