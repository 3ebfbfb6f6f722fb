/*
 * Requests a cup time-attack rematch for CupId, sending the master versions as a JSON list and the
 * target ids as the list object. On success it stores the reply's retry token in the public
 * RetryToken field. The optional strings are passed straight to the base constructor.
 */
using System.Collections;
using System.Collections.Generic;

namespace P31.ClientMessage {

	public class ResponseCupMatchRematch : ResponseMessage {

		#region プロパティ
		private int CupId;
		private List<MasterVersion> MasterVersions;
		private List<int> TargetIds;
		public string RetryToken;
		#endregion

		public ResponseCupMatchRematch(ResponseMessage.Handler handler, int _cupId, List<MasterVersion> _masterVersions, List<int> _targetIds, List<string> _options = null)
			: base(ApiType.CUP_TIMEATTACK_REMATCH, handler, null, _options, false, null) {
			CupId = _cupId;
			MasterVersions = _masterVersions;
			TargetIds = _targetIds;
		}

		#region コンテンツへビルド
		protected override bool SendContent(ref string url, ref IDictionary data) {
			//URL
			url = BuildURL(ret);
			//POST DATA
			data = SendContent();
			if (data != null) {
				data.Add(StringTable.Get(11795), CupId);
				data.Add(StringTable.Get(12705), this.ToJsonList(MasterVersions));
				data.Add(StringTable.Get(12736), TargetIds);
			}
			return true;
		}
		#endregion

		#region レスポンス受信
		protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode) {
			if (!success) {
				return false;
			}
			// A reply without the token key returns false even when the call succeeded.
			if (!ResponseMessage.TryGetValue(data, (object)StringTable.Get(8567), out this.RetryToken)) {
				return false;
			}

			return true;
		}
		#endregion
	}
}
