/*
 * Request that asks the server for application status. SendContent builds the API url and header
 * data, adding the device uuid, and CallbackNetworkContent copies the reply into the public
 * fields: client version bounds, the update location, and integer flags for server-based time and
 * for root, jailbreak and fake-time checks.
 */
namespace Network
{
	public class MessageGetApplicationStatus : A.ag {
        public int mNewClientVersion;
        public int mLowestClientVersion;
        public string mUpdateLocation;
        public int mIsServerBasedTime;
        public int mRootCheckFlag;
        public int mJailBreakcheckFlag;
        public int mFakeTimeFlag;

		public MessageGetApplicationStatus(A.ag.Callback callback)
			: base(A.af.GetApplicationStatus, callback, null, null, false, default(int?)) { }

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data) {
			url = A.ag.GetApiUrl(Endpoint);
			data = A.ag.HeaderData();
            // HeaderData may return null, and then no uuid is added.
            if (data != null) { data.Add("uuid", NetworkManager.mUUID); }

			return true;
		}

		protected override bool CallbackNetworkContent
			(bool success, System.Collections.IDictionary data, StatusCode statusCode) {
			// Keys are read in order and parsing stops at the first one GetData cannot read,
			// returning false; fields before it hold new values, later fields keep their previous
			// values.
			if(!success) { return false; }
			else if(!A.ag.GetData(data, "newest_client_version", out mNewClientVersion)) { return false; }
			else if(!A.ag.GetData(data, "lowest_client_version", out mLowestClientVersion)) { return false; }
			else if(!A.ag.GetData(data, "client_update_location", out mUpdateLocation)) { return false; }
			else if(!A.ag.GetData(data, "server_based_time_flag", out mIsServerBasedTime)) { return false; }
            else if (!A.ag.GetData(data, "root_check_flag", out mRootCheckFlag)) { return false; }
            else if (!A.ag.GetData(data, "jail_breakcheck_flag", out mJailBreakcheckFlag)) { return false; }
            else if (!A.ag.GetData(data, "fake_time_flag", out mFakeTimeFlag)) { return false; }
            return true;
        }
    }
}
