/*
 * Maps client editions to publishers using the client edition groups table. It answers whether two
 * editions share a publisher and can return the row for a single edition.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class ClientEditionGroupsData : DataBase.DataBasis
{
	public readonly int    id;                                    // DataBaseId.
	public readonly int    publisher;                             // パブリッシャー
	public readonly int    client_edition;                        // プラットフォーム

	private	ClientEditionGroupsData(){}

	protected ClientEditionGroupsData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}
}//ClientEditionGroupsData

/// <summary>
/// マスタークラス
/// </summary>
public class ClientEditionGroupsDataManager : DataBase.ManagerBase<ClientEditionGroupsDataManager, ClientEditionGroupsData>
{
	public ClientEditionGroupsDataManager() : base("client_edition_groups", 1, false, false, false){}

	// 同じパブリッシャーか判定
	public static bool IsSamePublisher( int self, int other )
	{
		// -1 marks an edition not found in the table. If neither edition is found, both values
		// stay -1 and the result is true. If exactly one is found, the result is false.
		int self_publisher = -1;
		int other_publisher = -1;
		foreach( ClientEditionGroupsData group_data in AllData ){
			// そのパブリッシャーを返す
			if( group_data.client_edition == self ){
				// There is no break, so when an edition appears in several rows the last row in
				// table order decides its publisher.
				self_publisher = group_data.publisher;
			}
			if( group_data.client_edition == other ){
				other_publisher = group_data.publisher;
			}
		}
		return self_publisher == other_publisher;
	}

	/// <summary>
	/// Returns the first row for the edition, or null when no row has it.
	/// </summary>
	public static ClientEditionGroupsData GetFromClientEdition(int client_edition)
	{
		foreach( ClientEditionGroupsData group_data in AllData ){
			if( group_data.client_edition == client_edition ){
				return group_data;
			}
		}

		return null;
	} //GetFromClientEdition
}//ClientEditionGroupsDataManager
