/*
 * Builds the form data for the cup time-attack lineup call. It carries the same lineup, rating and
 * ability values as the match call, plus a name, a lineup slot and a game constant. The
 * constructor only stores its arguments, and SendContent copies them into the dictionary from the
 * base SendContent(). CallbackNetworkContent reads nothing from the reply and reports only whether
 * the call succeeded. Unlike the match call, it sends only the bench violation record, and without
 * the condition fields.
 */
using System.Collections;
using System.Collections.Generic;

namespace P31.ClientMessage {

	/// <summary>
	/// Request object for ApiType.CUP_TIMEATTACK_LINEUP. It has no public field, so nothing from
	/// the reply is kept.
	/// </summary>
	public class ResponseCupMatchLineup : ResponseMessage {

		#region プロパティ
		private int CupId;
		/// <summary>
		/// Sent under key index 8567, the same index the match request uses for its regulation
		/// string.
		/// </summary>
		private string Name;
		private int ChangeCount;
		private int OpteamFormationId;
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
		private List<Rating> Rating_First;
		private List<Rating> Rating_Last;
		private AbilityTotal AbilityTotal;
		private Dictionary<string,int> BattleSkillMap;
		/// <summary>
		/// The only violation record carried here. A null record drops all of its keys.
		/// </summary>
		private RegulationViolation SetOnBenchViolation;
		private List<int> BestLineupList;
		/// <summary>
		/// Sent last, always, as a plain int.
		/// </summary>
		private int LineupSlot;
		#endregion

		/// <summary>
		/// Arguments are stored as given. Lists and the map are kept by reference, so changes made
		/// before SendContent runs are what gets sent.
		/// </summary>
		public ResponseCupMatchLineup(ResponseMessage.Handler handler, int _cupId, string _name, int _changeCount,int _opteamFormationId, List<ScorerFootballer> _first, List<ScorerFootballer> _last,int _abilityWeakGk, int _abilityWeakFrontAttig, int _abilityWeakSide, int _abilityWeakCenter, int _abilityWeakFwd, int _abilityPowerGk, int _abilityPowerFrontAttig, int _abilityPowerSide, int _abilityPowerCenter, int _abilityPowerFwd, List<Rating> _ratingFirst,List<Rating> _ratingLast,AbilityTotal _abilityTotal,Dictionary<string,int> _battleSkillMap,RegulationViolation _setOnBenchViolation,List<int> _bestLineupList,int _lineupSlot)
			: base(ApiType.CUP_TIMEATTACK_LINEUP, handler, null, null, false, null) {
			CupId = _cupId;
			Name = _name;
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
			SetOnBenchViolation = _setOnBenchViolation;
			BestLineupList = _bestLineupList;
			LineupSlot = _lineupSlot;
		}
		#region コンテンツへビルド
		/// <summary>
		/// Follows the same pattern as the match request: nothing is added when the base
		/// SendContent() returns null, and true is returned either way.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data) {
			//URL
			url = BuildURL(ret);
			//POST DATA
			data = SendContent();
			if (data != null) {
				// CupId goes under key index 12266 here, not the index the match request uses.
				data.Add(StringTable.Get(12266), CupId);
				data.Add(StringTable.Get(8567), Name);
				data.Add(StringTable.Get(9275), ChangeCount);
				data.Add(StringTable.Get(9296), OpteamFormationId);
				// Null scorer lists are skipped, but the rating lists below have no such check.
				if (ScorerFootballer_First != null)
					data.Add(StringTable.Get(9325), this.ToJsonList(ScorerFootballer_First));
				if (ScorerFootballer_Last != null)
					data.Add(StringTable.Get(9372), this.ToJsonList(ScorerFootballer_Last));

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

				// AbilityTotal must be non-null, since ToValue is called on it directly.
				data.Add(StringTable.Get(9865), AbilityTotal.ToValue());
				data.Add(StringTable.Get(9890), BattleSkillMap);
				// The value is looked up from GameConstantDataManager at send time, so the
				// constant's current value is sent rather than one captured in the constructor.
				data.Add(StringTable.Get(12779), GameConstantDataManager.Get(StringTable.Get(12798)).intValue);

				// The type is always sent, and each limit only when it has a value. No condition
				// fields follow, unlike the match and stage match requests.
				if (SetOnBenchViolation != null) {
					data.Add(StringTable.Get(7857), SetOnBenchViolation.type);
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
				}
				// Optional, and sent as the list object when non-null.
				if (BestLineupList != null)
					data.Add(StringTable.Get(12676), BestLineupList);
				data.Add(StringTable.Get(12837), LineupSlot);
			}
			return true;
		}
		#endregion

		#region レスポンス受信
		/// <summary>
		/// Only the success flag is checked and statusCode is ignored. A regulation-violation reply
		/// therefore returns false here, unlike in the match request.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode) {
			if (!success) {
				return false;
			}
			return true;
		}
		#endregion
	}
}
