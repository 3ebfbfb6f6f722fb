using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class AssistantTextsData : DataBasis
{
	public readonly int id;
	public readonly string text_key;
	public readonly string message_type;
	public string text;

	// CCCマスターデータジェネレータにより自動生成されました
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	private AssistantTextsData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected AssistantTextsData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}

	/// <summary>
	/// Master text stores line breaks as a backslash followed by n; these are turned into real
	/// newlines once after loading.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		if (text != null)
		{
			text = text.Replace("\\n", "\n");
		}
	}
}
