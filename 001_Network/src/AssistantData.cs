using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class AssistantData : DataBasis
{

	public readonly int id;
	public readonly int item_id;
	public readonly string message_base_type;
	public readonly string message_type;
	public readonly string name;
	public readonly string image;
	public readonly int assetbundle_no;

    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private AssistantData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected AssistantData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}
}
