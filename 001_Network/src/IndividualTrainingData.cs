/*
 * Individual training cost table rows, each giving the training point cost, club experience and
 * level coefficient for a training type at a footballer level. The manager adds no lookups of its
 * own, so rows are reached through the base manager's AllData.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;


[Serializable]
public class IndividualTrainingData : DataBase.DataBasis
{
	#region member
	/** ID */
	public readonly int id = 0;
	/** 個別トレーニングの種類 */
	public readonly int individual_training_type = 0;
	/** 選手レベル */
	public readonly int footballer_level = 0;
	/** トレーニング回数消費量 */
	public readonly int training_point_cost = 0;
	/** クラブ経験値 */
	public readonly int club_exp = 0;
	/** 選手レベル補正値 */
	public readonly int footballer_level_coefficient = 0;
	#endregion member


	private IndividualTrainingData()
	{
	}

	protected IndividualTrainingData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}

}

public class IndividualTrainingDataManager
	: DataBase.ManagerBase<IndividualTrainingDataManager, IndividualTrainingData>
{
	public IndividualTrainingDataManager()
		: base("individual_trainings", 1, false, false, false)
	{
	}
}
