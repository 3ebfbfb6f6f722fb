/*
 * One row of teacher_awards. AfterSetup parses its awards JSON text into AwardItem objects after
 * loading. That list is NonSerialized, so it is rebuilt by AfterSetup rather than stored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// 師弟の報酬（teacher_awards）。award_type で師匠・弟子・応援の報酬に分かれ、award_value が条件（弟子の人数・レベル）
/// </summary>
[System.Serializable]
public class TeacherAwardData : DataBase.DataBasis
{
	public enum AwardType
	{
		TEACHER = 1,
		DISCIPLE = 2,
		CHEER = 3,
	}

	public readonly int id;
	public readonly AwardType award_type;
	public readonly int award_value;
	/// <summary>報酬の JSON 配列（target_type, target_value, cnt）。AfterSetup で m_TeacherAwardItemList にする</summary>
	public string awards;

	[System.NonSerialized]
	public List<AwardItem> m_TeacherAwardItemList;

	private TeacherAwardData() { }

	protected TeacherAwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Starts a new list on every call, and the list stays empty when awards is empty or not a
		// JSON array.
		m_TeacherAwardItemList = new List<AwardItem>();
		IList list = string.IsNullOrEmpty(awards) ? null : MiniJSON.Json.Deserialize(awards) as IList;
		if (list == null)
		{
			return;
		}
		// Each element is cast to IDictionary, so an element that is not a JSON object throws
		// InvalidCastException.
		foreach (IDictionary src in list)
		{
			var item = new AwardItem();
			int? value;
			// A missing key leaves the field at its default, and a null value becomes 0.
			if (JsonUtility.GetData(src, "target_type", out value)) item.target_type = value ?? 0;
			if (JsonUtility.GetData(src, "target_value", out value)) item.target_value = value ?? 0;
			if (JsonUtility.GetData(src, "cnt", out value)) item.cnt = value ?? 0;
			m_TeacherAwardItemList.Add(item);
		}
	}
}
