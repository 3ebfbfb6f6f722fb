/*
 * Holds one experience ticket row that links an item id to an experience type, a value and a time
 * string, and reports whether the ticket type counts as obsolete.
 */
using System;

[Serializable]
public class ExperienceTicketsData : DataBase.DataBasis
{
	//input from excel
	public readonly int id;					
	public readonly int item_id;	
	public readonly int experience_type;			
	public readonly float experience_value;       			
	public readonly string experience_time;
		
	ExperienceTicketsData(){}
	protected ExperienceTicketsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{
		SerializeHelper.Constructor(this,info,context);
	}

	/// <summary>
	/// 編集不適切判定
	/// クラブと連盟は永遠に切れることが無いので意味がない
	/// </summary>
	public bool IsObsolete
	{
		get
		{
			// Any type other than CLUB or UNION, including values outside the enum, is reported as
			// obsolete.
			switch ((ExperienceType)experience_type)
			{
				case ExperienceType.CLUB:
				case ExperienceType.UNION:
					return false;
				default:
					return true;
			}
		}
	}
}
