/*
 * Fetches candidates for the teacher feature. The request always includes type, and includes
 * count, value and own nationality only when they are set. The response fills the candidate list
 * and a re-study time string.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
//	教える監督候補取得
public class MessageGetTeacherCandidates : MessageBase
{
	////////////////////////////////

	private int? m_cnt;
	private int m_type;
	private string m_value;
	private int? m_ownNationality;

	public List<TeacherCandidates> mTeacherCandidates;
	public string mReStudiedTime;

	////////////////////////////////
	public
	MessageGetTeacherCandidates(Callback callback, int? cnt, int type, string value, int? ownNationality)
	: base (Command.get_teacher_candidates, callback) {
		// The nullable fields mean "omit from the request" when null.
		m_cnt = cnt;
		m_type = type;
		m_value = value;
		m_ownNationality = ownNationality;
	}


	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = CreateUrl(HOST_NAME);
		data = CreateGetDictionary();
		if (data != null) {
			if (m_cnt.HasValue) {
				data.Add ("cnt", m_cnt.Value);
			}
			data.Add ("type", m_type);
			// Only a null value is left out, so an empty string is still sent as value.
			if (m_value != null) {
				data.Add ("value", m_value);
			}
			if (m_ownNationality.HasValue) {
				data.Add ("own_nationality", m_ownNationality.Value);
			}
		}
		return true;
	}
	
	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		if(!success)	return false;

		List<object> list = null;
		// Candidates are parsed before re-study time. A failure in the list leaves mReStudiedTime
		// unset for this call.
		if(!getDictValueCollection(data, "teacher_candidates", out list))	return false;
		if(list != null)
		{
	        mTeacherCandidates = new List<TeacherCandidates>();
	        for (int i = 0; i < list.Count; ++i)
	        {
				IDictionary idic = list[i] as IDictionary;

				TeacherCandidates result = null;
				if(!JsonHelper.FromJson<TeacherCandidates>(idic, out result))	return false;
				mTeacherCandidates.Add(result);
			}
		}

		// Kept as the raw string from the server; no time parsing happens here.
		if(!getDictValue(data, "re_studied_time", out mReStudiedTime))	return false;

		return true;
	}
}
}
