/*
 * Holds one restored master row of abroad training data: a name, a ticket count, a footballer
 * experience value and a time. Its fields are filled by SerializeHelper when the row is
 * deserialized.
 */
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]

public class AbroadTrainingData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int ticket_cnt;
	public readonly int footballer_exp;
	public readonly int time;
	
	// コンストラクタ 
	private AbroadTrainingData(){}
	
	// デシリアライズ
	protected AbroadTrainingData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
