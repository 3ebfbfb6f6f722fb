/*
 * Sends the user_id of a student to cheer and, when the call succeeds, reads the student list and
 * the award results from the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// フレンド紹介制度の弟子を応援するメッセージ
	/// </summary>
	public class MessageCheering : MessageBase
	{
		private int m_userId;	// 応援する弟子のユーザID

		public List<StudentUser> mStudentUsers;	// 弟子情報
		public List<GetItem> mAwardResults;		// 獲得できなかった応援報酬

		public MessageCheering(ResponseCallback callback, int user_id)
			: base(Api.cheering, callback)
		{
			m_userId = user_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			data.Add("user_id", m_userId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// The && chain stops at the first false, so a failed call or a failed student_users
			// read leaves mAwardResults unread.
			return success
				&& JsonList.Read(data, "student_users", out mStudentUsers)
				&& JsonList.Read(data, "award_results", out mAwardResults);
		}
	}
}
