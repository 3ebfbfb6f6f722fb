/*
 * Sends a cup stage match for StageId with an optional regulation violation record. On success it
 * keeps both the reply token and the parsed game result. The request body matches the stage entry
 * request, except that a present violation record also sends its condition type and five
 * conditions. Callers read the public Token and ResultData after CallbackNetworkContent returns
 * true.
 */
using System.Collections;
using System.Collections.Generic;

namespace P31.ClientMessage {

	public class ResponseCupStageMatch : ResponseMessage {

		#region プロパティ
		private int StageId;
		/// <summary>
		/// If null, only the stage id is sent. Otherwise its type, any present limits and all
		/// condition fields are sent.
		/// </summary>
		private RegulationViolation Violation;
		/// <summary>
		/// Token is read before ResultData is parsed, so it may already hold a value when the
		/// method returns false on the result step.
		/// </summary>
		public string Token;
		public GameResultData ResultData;
		#endregion

		public ResponseCupStageMatch(ResponseMessage.Handler handler, int _stageId, RegulationViolation _violation)
			: base(ApiType.CUP_STAGE_MATCH, handler, null, null, false, null) {
			StageId = _stageId;
			Violation = _violation;
		}

		#region コンテンツへビルド
		protected override bool SendContent(ref string url, ref IDictionary data) {
			//URL
			url = BuildURL(ret);
			//POST DATA
			data = SendContent();
			// With a null body from the base SendContent(), nothing is added and true is still
			// returned.
			if (data != null) {
				data.Add(StringTable.Get(12210), StageId);
				// For example, a record with only gkCountMin = 1 sends the type, that one limit
				// and the six condition keys, eight keys in total.
				if (Violation != null) {
					data.Add(StringTable.Get(7857), Violation.type);
					if (Violation.gkCountMin.HasValue) {
						data.Add(StringTable.Get(9933), Violation.gkCountMin.Value);
					}
					if (Violation.gkCountMax.HasValue) {
						data.Add(StringTable.Get(9972), Violation.gkCountMax.Value);
					}
					if (Violation.dfCountMin.HasValue) {
						data.Add(StringTable.Get(10011), Violation.dfCountMin.Value);
					}
					if (Violation.dfCountMax.HasValue) {
						data.Add(StringTable.Get(10050), Violation.dfCountMax.Value);
					}
					if (Violation.mfCountMin.HasValue) {
						data.Add(StringTable.Get(10089), Violation.mfCountMin.Value);
					}
					if (Violation.mfCountMax.HasValue) {
						data.Add(StringTable.Get(10128), Violation.mfCountMax.Value);
					}
					if (Violation.fwCountMin.HasValue) {
						data.Add(StringTable.Get(10167), Violation.fwCountMin.Value);
					}
					if (Violation.fwCountMax.HasValue) {
						data.Add(StringTable.Get(10206), Violation.fwCountMax.Value);
					}
					if (Violation.boxGkCountMax.HasValue) {
						data.Add(StringTable.Get(10245), Violation.boxGkCountMax.Value);
					}
					if (Violation.boxDfCountMax.HasValue) {
						data.Add(StringTable.Get(10284), Violation.boxDfCountMax.Value);
					}
					if (Violation.boxMfCountMax.HasValue) {
						data.Add(StringTable.Get(10325), Violation.boxMfCountMax.Value);
					}
					if (Violation.boxFwCountMax.HasValue) {
						data.Add(StringTable.Get(10376), Violation.boxFwCountMax.Value);
					}
					if (Violation.characteristicsNum.HasValue) {
						data.Add(StringTable.Get(10427), Violation.characteristicsNum.Value);
					}
					if (Violation.characteristicsMeibutu.HasValue) {
						data.Add(StringTable.Get(10478), Violation.characteristicsMeibutu.Value);
					}
					if (Violation.characteristicsTokusyu.HasValue) {
						data.Add(StringTable.Get(10529), Violation.characteristicsTokusyu.Value);
					}
					if (Violation.characteristicsPlayStyle.HasValue) {
						data.Add(StringTable.Get(10580), Violation.characteristicsPlayStyle.Value);
					}
					if (Violation.characteristicsGoldenBall.HasValue) {
						data.Add(StringTable.Get(10631), Violation.characteristicsGoldenBall.Value);
					}
					if (Violation.characteristicsMeibutuCombi.HasValue) {
						data.Add(StringTable.Get(10682), Violation.characteristicsMeibutuCombi.Value);
					}
					// The condition fields have no presence check, so they are part of every
					// non-null record.
					data.Add(StringTable.Get(11676), Violation.conditionType);
					data.Add(StringTable.Get(11691), Violation.condition1);
					data.Add(StringTable.Get(11708), Violation.condition2);
					data.Add(StringTable.Get(11723), Violation.condition3);
					data.Add(StringTable.Get(11738), Violation.condition4);
					data.Add(StringTable.Get(11755), Violation.condition5);
				}
			}
			return true;
		}
		#endregion

		#region レスポンス受信
		/// <summary>
		/// Reads the token first, then the result from a nested key, and returns false if either
		/// step fails. Unlike the match request, any failed status returns false before parsing.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode) {
			if (!success) {
				return false;
			}
			if (!ResponseMessage.TryGetValue(data, (object)StringTable.Get(8567), out this.Token)) {
				return false;
			}
			if (!JsonHelper.FromJson(data, out ResultData, StringTable.Get(11760))) {
				return false;
			}
			return true;
		}
		#endregion
	}
}
