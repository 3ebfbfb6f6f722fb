/*
 * Sends the SaveUserActiveDivision request with a uuid and a division id taken from the
 * constructor, and accepts any successful reply without parsing it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	//	ディビジョンを更新
	public class MessageSaveUserActiveDivision : A.ap
	{
		public MessageSaveUserActiveDivision(A.ap.Callback callback, string uuid, int divisionId) : base(A.ao.SaveUserActiveDivision, callback)
		{
			mUuid = uuid;
			mDivisionId = divisionId;
		}

		/// <summary>
		/// Only the constructor sets these, so a caller can read back which uuid and division the
		/// message carried.
		/// </summary>
		public string mUuid { get; private set; }
		public int mDivisionId { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			if (null != data)
			{
				data.Add("uuid", mUuid);
				data.Add("division_id", mDivisionId);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return true;
		}
	}
}
