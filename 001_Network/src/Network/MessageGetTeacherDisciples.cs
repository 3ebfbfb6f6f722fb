/*
 * Fetches the students linked to the player for the given type. The response is read in order: the
 * student list, three nested objects, the re-study time and three counts. Any missing key or
 * failed conversion stops parsing there.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
//	教える監督取得
public class MessageGetTeacherDisciples : MessageBase
{
	////////////////////////////////

	private int m_type;

	public List<StudentUser> mStudentUsers;
	public SpreadTime mSpreadTime;
	public OtherUser mTeacherUser;
	public string mReStudiedTime;
	public int mStudentCount;
	public CheeringHistory mCheeringHistory;
	public int mStudentGraduateCount;
	public int mStudentTotalCount;

	////////////////////////////////
	public
	MessageGetTeacherDisciples(Callback callback, int type, List<string> version_list = null)
	: base (Command.get_teacher_disciples, callback, null, version_list, false) {
		// Sent as the only request-specific parameter.
		m_type = type;
	}


	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = CreateUrl(HOST_NAME);
		data = CreateGetDictionary();
		if (data != null) {
			data.Add ("type", m_type);
		}
		return true;
	}
	
	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		if(!success)	return false;

		List<object> list = null;
		if(!getDictValueCollection(data, "student_users", out list))	return false;
		if(list != null)
		{
	        // Rebuilt on each callback; left unchanged only when the server sends a null list.
	        mStudentUsers = new List<StudentUser>();
	        for (int i = 0; i < list.Count; ++i)
	        {
				IDictionary idic = list[i] as IDictionary;

				StudentUser result = null;
				if(!JsonHelper.FromJson<StudentUser>(idic, out result))	return false;
				mStudentUsers.Add(result);
			}
		}

		// Each nested object is looked up by its key in the top-level response, not inside the
		// student entries.
		if (!JsonHelper.FromJson<SpreadTime>(data, out mSpreadTime, "spread_time"))	return false;
		if (!JsonHelper.FromJson<OtherUser>(data, out mTeacherUser, "teacher_user"))	return false;
		if(!getDictValue(data, "re_studied_time", out mReStudiedTime))	return false;
		// This count comes from its own key and is not derived from mStudentUsers.Count.
		if(!getDictValue(data, "student_count", out mStudentCount))	return false;
		if (!JsonHelper.FromJson<CheeringHistory>(data, out mCheeringHistory, "cheering_history"))	return false;
		if(!getDictValue(data, "student_graduate_count", out mStudentGraduateCount))	return false;
		// The total count is read last, after graduate count, so a failure earlier leaves it
		// unchanged.
		if(!getDictValue(data, "student_total_count", out mStudentTotalCount))	return false;

		return true;
	}
}
}
