/*
 * Builds the form data for the cup time-attack match call and reads back its reply. The
 * constructor only stores the values it is given. SendContent later copies them into the
 * dictionary returned by the parameterless base SendContent(), leaving out null lists and nullable
 * values that have no value, so those keys are absent rather than sent as zero.
 * CallbackNetworkContent then fills the public CupCapCheck list and ResultData, which callers read
 * once the reply has been handled. Lists and the map are held by reference, so any changes the
 * caller makes to them before SendContent runs are what gets sent.
 */
using System.Collections;
using System.Collections.Generic;

namespace P31.ClientMessage {

	/// <summary>
	/// Request object for ApiType.CUP_TIMEATTACK_MATCH. Its private inputs are assigned only in the
	/// constructor, and only the two public fields are written after that.
	/// </summary>
	public class ResponseCupMatch : ResponseMessage {

		#region プロパティ
		private int CupId;
		/// <summary>
		/// CupPlayerId and CupPlayerPoint are nullable. When either has no value, its key is left
		/// out of the request instead of being sent as zero.
		/// </summary>
		private int? CupPlayerId;
		private int? CupPlayerPoint;
		/// <summary>
		/// Sent as a string with no check, so a null here is still added under its key, unlike the
		/// nullable ints.
		/// </summary>
		private string RegulationBit;
		private int OpteamFormationId;
		private int ChangeCount;
		/// <summary>
		/// The two scorer lists are optional, and a null list drops its key from the request.
		/// </summary>
		private List<ScorerFootballer> ScorerFootballer_First;
		private List<ScorerFootballer> ScorerFootballer_Last;
		private int AbilityWeakGk;
		private int AbilityWeakFrontAttig;
		private int AbilityWeakSide;
		private int AbilityWeakCenter;
		private int AbilityWeakFwd;
		private int AbilityPowerGk;
		private int AbilityPowerFrontAttig;
		private int AbilityPowerSide;
		private int AbilityPowerCenter;
		private int AbilityPowerFwd;
		/// <summary>
		/// Unlike the scorer lists, both rating lists are passed to ToJsonList without a null
		/// check.
		/// </summary>
		private List<Rating> Rating_First;
		private List<Rating> Rating_Last;
		/// <summary>
		/// Must be non-null when the request is built, because SendContent calls ToValue on it
		/// directly.
		/// </summary>
		private AbilityTotal AbilityTotal;
		private Dictionary<string,int> BattleSkillMap;
		/// <summary>
		/// The two violation records use different key sets. ChangeCountViolation sends only its
		/// present count limits. SetOnBenchViolation also sends its type and the condition fields.
		/// </summary>
		private RegulationViolation ChangeCountViolation;
		private RegulationViolation SetOnBenchViolation;
		/// <summary>
		/// Filled by CallbackNetworkContent from the reply. It keeps its previous value if the
		/// reply carries a null list.
		/// </summary>
		public List<RegulationCheck> CupCapCheck;
		private List<int> BestLineupList;
		/// <summary>
		/// Parsed from a nested part of the reply. It is also parsed when the status is a
		/// regulation violation.
		/// </summary>
		public GameResultData ResultData;
		#endregion

		/// <summary>
		/// Parameters are stored one-for-one in the fields. Nothing is validated here, so any
		/// problem with them surfaces only when SendContent reads them.
		/// </summary>
		public ResponseCupMatch(ResponseMessage.Handler handler, int _cupId, int? _cupPlayerId, int? _cupPlayerPoint, string _regulationBit, int _changeCount, int _opteamFormationId, List<ScorerFootballer> _first, List<ScorerFootballer> _last, int _abilityWeakGk, int _abilityWeakFrontAttig, int _abilityWeakSide, int _abilityWeakCenter, int _abilityWeakFwd, int _abilityPowerGk, int _abilityPowerFrontAttig, int _abilityPowerSide, int _abilityPowerCenter, int _abilityPowerFwd, List<Rating> _ratingFirst,List<Rating> _ratingLast,AbilityTotal _abilityTotal,Dictionary<string,int> _battleSkillMap,RegulationViolation _changeCountViolation,RegulationViolation _setOnBenchViolation,List<int> _bestLineupList)
			: base(ApiType.CUP_TIMEATTACK_MATCH, handler, null, null, false, null) {
			CupId = _cupId;
			CupPlayerId = _cupPlayerId;
			CupPlayerPoint = _cupPlayerPoint;
			RegulationBit = _regulationBit;
			ChangeCount = _changeCount;
			OpteamFormationId = _opteamFormationId;
			ScorerFootballer_First = _first;
			ScorerFootballer_Last = _last;
			AbilityWeakGk = _abilityWeakGk;
			AbilityWeakFrontAttig = _abilityWeakFrontAttig;
			AbilityWeakSide = _abilityWeakSide;
			AbilityWeakCenter = _abilityWeakCenter;
			AbilityWeakFwd = _abilityWeakFwd;
			AbilityPowerGk = _abilityPowerGk;
			AbilityPowerFrontAttig = _abilityPowerFrontAttig;
			AbilityPowerSide = _abilityPowerSide;
			AbilityPowerCenter = _abilityPowerCenter;
			AbilityPowerFwd = _abilityPowerFwd;
			Rating_First = _ratingFirst;
			Rating_Last = _ratingLast;
			AbilityTotal = _abilityTotal;
			BattleSkillMap = _battleSkillMap;
			ChangeCountViolation = _changeCountViolation;
			SetOnBenchViolation = _setOnBenchViolation;
			BestLineupList = _bestLineupList;
		}

		#region コンテンツへビルド
		/// <summary>
		/// Fills url and data for the request. If the base SendContent() returns null, nothing is
		/// added and the method still returns true, so the request goes ahead with a null body
		/// rather than failing.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data) {
			//URL
			url = BuildURL(ret);
			//POST DATA
			data = SendContent();
			if (data != null) {
				data.Add(StringTable.Get(9184), CupId);

				// Nullable values are added only when present. For example, CupPlayerId = 12 with
				// CupPlayerPoint = null adds the first key with 12 and omits the second key
				// entirely.
				if (CupPlayerId.HasValue)
					data.Add(StringTable.Get(9201), CupPlayerId.Value);
				if (CupPlayerPoint.HasValue)
					data.Add(StringTable.Get(9244), CupPlayerPoint.Value);
				data.Add(StringTable.Get(8567), RegulationBit);
				data.Add(StringTable.Get(9275), ChangeCount);
				data.Add(StringTable.Get(9296), OpteamFormationId);
				// Scorer lists are serialised through ToJsonList only when non-null.
				if (ScorerFootballer_First != null)
					data.Add(StringTable.Get(9325), this.ToJsonList(ScorerFootballer_First));
				if (ScorerFootballer_Last != null)
					data.Add(StringTable.Get(9372), this.ToJsonList(ScorerFootballer_Last));

				// The ten ability values are plain ints and are always sent, zero included.
				data.Add(StringTable.Get(9427), AbilityWeakGk);
				data.Add(StringTable.Get(9456), AbilityWeakFrontAttig);
				data.Add(StringTable.Get(9493), AbilityWeakSide);
				data.Add(StringTable.Get(9524), AbilityWeakCenter);
				data.Add(StringTable.Get(9563), AbilityWeakFwd);
				data.Add(StringTable.Get(9584), AbilityPowerGk);
				data.Add(StringTable.Get(9613), AbilityPowerFrontAttig);
				data.Add(StringTable.Get(9634), AbilityPowerSide);
				data.Add(StringTable.Get(9663), AbilityPowerCenter);
				data.Add(StringTable.Get(9690), AbilityPowerFwd);

				data.Add(StringTable.Get(9725), this.ToJsonList(Rating_First));
				data.Add(StringTable.Get(9772), this.ToJsonList(Rating_Last));

				// The total is sent as the result of ToValue, while BattleSkillMap goes in as the
				// dictionary object itself.
				data.Add(StringTable.Get(9865), AbilityTotal.ToValue());
				data.Add(StringTable.Get(9890), BattleSkillMap);

				// Only limits that have a value are sent, and no type or condition field is sent
				// for this record. With gkCountMin = 1 and every other limit null, this block adds
				// exactly one key.
				if (ChangeCountViolation != null) {
					if (ChangeCountViolation.gkCountMin.HasValue) {
						data.Add(StringTable.Get(10840), ChangeCountViolation.gkCountMin.Value);
					}
					if (ChangeCountViolation.gkCountMax.HasValue) {
						data.Add(StringTable.Get(10881), ChangeCountViolation.gkCountMax.Value);
					}
					if (ChangeCountViolation.dfCountMin.HasValue) {
						data.Add(StringTable.Get(10922), ChangeCountViolation.dfCountMin.Value);
					}
					if (ChangeCountViolation.dfCountMax.HasValue) {
						data.Add(StringTable.Get(10963), ChangeCountViolation.dfCountMax.Value);
					}
					if (ChangeCountViolation.mfCountMin.HasValue) {
						data.Add(StringTable.Get(11004), ChangeCountViolation.mfCountMin.Value);
					}
					if (ChangeCountViolation.mfCountMax.HasValue) {
						data.Add(StringTable.Get(11045), ChangeCountViolation.mfCountMax.Value);
					}
					if (ChangeCountViolation.fwCountMin.HasValue) {
						data.Add(StringTable.Get(11086), ChangeCountViolation.fwCountMin.Value);
					}
					if (ChangeCountViolation.fwCountMax.HasValue) {
						data.Add(StringTable.Get(11127), ChangeCountViolation.fwCountMax.Value);
					}
					if (ChangeCountViolation.boxGkCountMax.HasValue) {
						data.Add(StringTable.Get(11168), ChangeCountViolation.boxGkCountMax.Value);
					}
					if (ChangeCountViolation.boxDfCountMax.HasValue) {
						data.Add(StringTable.Get(11209), ChangeCountViolation.boxDfCountMax.Value);
					}
					if (ChangeCountViolation.boxMfCountMax.HasValue) {
						data.Add(StringTable.Get(11252), ChangeCountViolation.boxMfCountMax.Value);
					}
					if (ChangeCountViolation.boxFwCountMax.HasValue) {
						data.Add(StringTable.Get(11305), ChangeCountViolation.boxFwCountMax.Value);
					}
					// The characteristics counts follow the same present-only rule as the position
					// limits.
					if (ChangeCountViolation.characteristicsNum.HasValue) {
						data.Add(StringTable.Get(11358), ChangeCountViolation.characteristicsNum.Value);
					}
					if (ChangeCountViolation.characteristicsMeibutu.HasValue) {
						data.Add(StringTable.Get(11411), ChangeCountViolation.characteristicsMeibutu.Value);
					}
					if (ChangeCountViolation.characteristicsTokusyu.HasValue) {
						data.Add(StringTable.Get(11464), ChangeCountViolation.characteristicsTokusyu.Value);
					}
					if (ChangeCountViolation.characteristicsPlayStyle.HasValue) {
						data.Add(StringTable.Get(11517), ChangeCountViolation.characteristicsPlayStyle.Value);
					}
					if (ChangeCountViolation.characteristicsGoldenBall.HasValue) {
						data.Add(StringTable.Get(11570), ChangeCountViolation.characteristicsGoldenBall.Value);
					}
					if (ChangeCountViolation.characteristicsMeibutuCombi.HasValue) {
						data.Add(StringTable.Get(11623), ChangeCountViolation.characteristicsMeibutuCombi.Value);
					}
				}
				// The bench record always sends its type first. It then sends its present limits,
				// followed by the condition type and five conditions.
				if (SetOnBenchViolation != null) {
					data.Add(StringTable.Get(7857), SetOnBenchViolation.type);
					// Bench limits use their own key indexes, which are the same ones the stage
					// entry and stage match requests use for their violation record.
					if (SetOnBenchViolation.gkCountMin.HasValue) {
						data.Add(StringTable.Get(9933), SetOnBenchViolation.gkCountMin.Value);
					}
					if (SetOnBenchViolation.gkCountMax.HasValue) {
						data.Add(StringTable.Get(9972), SetOnBenchViolation.gkCountMax.Value);
					}
					if (SetOnBenchViolation.dfCountMin.HasValue) {
						data.Add(StringTable.Get(10011), SetOnBenchViolation.dfCountMin.Value);
					}
					if (SetOnBenchViolation.dfCountMax.HasValue) {
						data.Add(StringTable.Get(10050), SetOnBenchViolation.dfCountMax.Value);
					}
					if (SetOnBenchViolation.mfCountMin.HasValue) {
						data.Add(StringTable.Get(10089), SetOnBenchViolation.mfCountMin.Value);
					}
					if (SetOnBenchViolation.mfCountMax.HasValue) {
						data.Add(StringTable.Get(10128), SetOnBenchViolation.mfCountMax.Value);
					}
					if (SetOnBenchViolation.fwCountMin.HasValue) {
						data.Add(StringTable.Get(10167), SetOnBenchViolation.fwCountMin.Value);
					}
					if (SetOnBenchViolation.fwCountMax.HasValue) {
						data.Add(StringTable.Get(10206), SetOnBenchViolation.fwCountMax.Value);
					}
					if (SetOnBenchViolation.boxGkCountMax.HasValue) {
						data.Add(StringTable.Get(10245), SetOnBenchViolation.boxGkCountMax.Value);
					}
					if (SetOnBenchViolation.boxDfCountMax.HasValue) {
						data.Add(StringTable.Get(10284), SetOnBenchViolation.boxDfCountMax.Value);
					}
					if (SetOnBenchViolation.boxMfCountMax.HasValue) {
						data.Add(StringTable.Get(10325), SetOnBenchViolation.boxMfCountMax.Value);
					}
					if (SetOnBenchViolation.boxFwCountMax.HasValue) {
						data.Add(StringTable.Get(10376), SetOnBenchViolation.boxFwCountMax.Value);
					}
					if (SetOnBenchViolation.characteristicsNum.HasValue) {
						data.Add(StringTable.Get(10427), SetOnBenchViolation.characteristicsNum.Value);
					}
					if (SetOnBenchViolation.characteristicsMeibutu.HasValue) {
						data.Add(StringTable.Get(10478), SetOnBenchViolation.characteristicsMeibutu.Value);
					}
					if (SetOnBenchViolation.characteristicsTokusyu.HasValue) {
						data.Add(StringTable.Get(10529), SetOnBenchViolation.characteristicsTokusyu.Value);
					}
					if (SetOnBenchViolation.characteristicsPlayStyle.HasValue) {
						data.Add(StringTable.Get(10580), SetOnBenchViolation.characteristicsPlayStyle.Value);
					}
					if (SetOnBenchViolation.characteristicsGoldenBall.HasValue) {
						data.Add(StringTable.Get(10631), SetOnBenchViolation.characteristicsGoldenBall.Value);
					}
					if (SetOnBenchViolation.characteristicsMeibutuCombi.HasValue) {
						data.Add(StringTable.Get(10682), SetOnBenchViolation.characteristicsMeibutuCombi.Value);
					}
					// The condition fields are added without any presence check, so they are sent
					// whatever their value.
					data.Add(StringTable.Get(11676), SetOnBenchViolation.conditionType);
					data.Add(StringTable.Get(11691), SetOnBenchViolation.condition1);
					data.Add(StringTable.Get(11708), SetOnBenchViolation.condition2);
					data.Add(StringTable.Get(11723), SetOnBenchViolation.condition3);
					data.Add(StringTable.Get(11738), SetOnBenchViolation.condition4);
					data.Add(StringTable.Get(11755), SetOnBenchViolation.condition5);
				}

				// Optional, and sent as the list object itself rather than through ToJsonList.
				if (BestLineupList != null)
					data.Add(StringTable.Get(12676), BestLineupList);
			}
			return true;
		}
		#endregion

		#region レスポンス受信
		/// <summary>
		/// Parses the reply. A failed call is still parsed when the status is
		/// CUP_REGULATION_VIOLATION, so the cap-check list and result data can be read in that
		/// case. Any other failure returns false at once.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode) {
			if (!success && statusCode != Network.StatusCode.CUP_REGULATION_VIOLATION) {
				return false;
			}
			// If the cap-check key cannot be read, nothing else is parsed and false is returned. A
			// null list skips straight to the ResultData step and leaves CupCapCheck untouched.
			System.Collections.Generic.List<object> cupCapCheck = null;
			if (!ResponseMessage.TryGetValue(data, (object)StringTable.Get(10807), out cupCapCheck)) {
				return false;
			}
			if (cupCapCheck != null) {
				// A fresh list replaces any earlier one before entries are added.
				this.CupCapCheck = new System.Collections.Generic.List<RegulationCheck>();
				int i = 0;
				// Each entry is cast to IDictionary and converted to a RegulationCheck. The first
				// entry that fails returns false and leaves only the entries before it. For
				// example, with three entries where the second fails, the list holds one entry.
				while (i < cupCapCheck.Count) {
					IDictionary capCheck = cupCapCheck[i] as IDictionary;
					RegulationCheck capCheck2;
					if (!JsonHelper.FromJson(capCheck, out capCheck2, null)) {
						return false;
					}
					this.CupCapCheck.Add(capCheck2);
					i++;
				}
			}
			// ResultData is read from a nested key. Failing here returns false even though
			// CupCapCheck has already been filled.
			if (!JsonHelper.FromJson(data, out ResultData, StringTable.Get(11760))) {
				return false;
			}
			return true;
		}

		#endregion

	}
}
