/*
 * Holds one row of the divisions table: an id, a display name and an image name, with no derived
 * state.
 */
using System;

[Serializable]
public class DivisionData : DataBase.DataBasis
{
	//input from excel
	public readonly int id;				// 電子所属機関ID
	public readonly string name;       			// 名前

	public readonly string image;

	DivisionData(){}
	protected DivisionData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{
		SerializeHelper.Constructor(this,info,context);
	}


}
