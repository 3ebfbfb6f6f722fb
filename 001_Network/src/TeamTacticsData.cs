/*
 * One team_tactics row that lists which field players take a role in a formation. actors is kept
 * as the raw comma-separated string and is not parsed here.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// フォーメーションごとの役割の担当者（team_tactics）。actors はフィールドプレイヤー番号（0〜9）のカンマ区切り
/// </summary>
[Serializable]
public class TeamTacticsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int formation_id;		// Team.DefineTheRole に渡るフォーメーション番号
	public readonly int role_id;			// Team.Roles
	public readonly string actors;

	private TeamTacticsData()
	{
	}

	protected TeamTacticsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
