/*
 * Panel in the career selection list that stands for a category, an area, a league or a
 * difficulty. SetParam fills a pooled instance, storing the AreaParam and the callback and marking
 * it in use; SetActive(false) hides the panel and frees it for reuse. A tap hands the stored
 * AreaParam back through the callback. The mission button decodes the JSON reward strings into
 * rows for the mission award dialog. HasFieldEffect resolves a league to its area through master
 * data before it checks that area's field effect group.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// キャリアのエリア選択画面に並べるパネル（カテゴリ・エリア・リーグ・難易度）
/// CareerAreaSelect がプールして使い回す。タップで SetParam で渡されたコールバックを呼ぶ。
/// </summary>
public class AreaObject : MonoBehaviour, IPointerClickHandler
{
	public delegate void Callback(AreaParam param);

	public enum PanelType
	{
		CATEGORY,
		AREA,
		AREA_EVENT,
		LEAGUE,
		DIFFICULTY,
	}

	/// <summary>パネルの表示内容</summary>
	public class AreaParam
	{
		public int mId;
		public string mName;
		public PanelType mPanelType;
		public string mPanelImage;
		public int mAssetbundleNo;
		/// <summary>報酬の JSON 配列</summary>
		public string mAwardItems;
		public string mEntryAwardItems;
		/// <summary>クリア状態（-1 = 対象外）</summary>
		public int mClear;
		public bool mIsArea;
		public int mMode;
		public bool mIsInvalidMatch;
		public string mSpecialAreaDescText;

		/// <summary>エリア（リーグならその所属エリア）にフィールド効果があるか</summary>
		public bool HasFieldEffect
		{
			get
			{
				// mId is taken as an area ID unless the param is a league, in which case the
				// league's area replaces it. A league ID with no master row returns false at once
				// instead of falling back to some other area.
				int area_id = mId;
				if (!mIsArea)
				{
					CareerLeaguesData league = CareerLeaguesDataManager.Get(mId);
					if (league == null)
					{
						return false;
					}
					area_id = league.career_area_id;
				}
				CareerAreasData area = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(area_id);
				// A field_effect_group of 0 means no effect, and a missing area row also counts as
				// no effect.
				return area != null && area.field_effect_group != 0;
			}
		}
	}

	/// <summary>パネル画像のアセットバンドル名（{0} = アセットバンドル番号）。パネル種別毎</summary>
	private static readonly string[] ASSET_NAMES =
	{
		string.Empty,
		"career_area{0}",
		"career_event_area{0}",
		"career_league{0}",
		"career_mode{0}",
	};

	public RectTransform eRectTransform;
	public bool mIsUse;
	public bool m_IsEnable = true;

	private AreaParam m_param;
	private Callback m_callback;

	public static string GetAssetName(int panel_type)
	{
		// The range check makes an unknown type give an empty name instead of throwing. Type 0
		// (CATEGORY) is also empty, and type 4 (DIFFICULTY) maps to the career_mode pattern.
		return (panel_type >= 0 && panel_type < ASSET_NAMES.Length) ? ASSET_NAMES[panel_type] : string.Empty;
	}

	public void SetParam(AreaParam param, CareerAreaSelect.Type type, Callback callback)
	{
		m_param = param;
		m_callback = callback;
		// Marks the panel as taken until SetActive(false) clears the flag.
		mIsUse = true;
	}

	/// <summary>表示・非表示。隠したパネルはプールに戻る</summary>
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
		if (!active)
		{
			// Only hiding clears mIsUse; showing the panel again leaves the flag as SetParam set
			// it.
			mIsUse = false;
		}
	}

	/// <summary>パネルの有効表示（CareerAreaSelect は通常エリア・リーグのパネルにも false を渡す。タップの可否ではない）</summary>
	public void SetEnable(bool enable)
	{
		m_IsEnable = enable;
	}

	public int GetId()
	{
		// Returns 0 before the first SetParam.
		return m_param != null ? m_param.mId : 0;
	}

	// パネルは拡大縮小のアニメーションを持たないので、常に停止中・等倍
	public bool IsStateNone() { return true; }
	public bool IsAnimeFinish() { return true; }
	public bool GetIsSmall() { return false; }

	public void OnPointerClick(PointerEventData eventData)
	{
		// A tap before SetParam does nothing. After SetParam, the callback receives the same
		// AreaParam object that was stored.
		if (m_callback != null)
		{
			m_callback(m_param);
		}
	}

	/// <summary>
	/// パネルの星ミッション（mClear のビットがクリア済み）とエントリー報酬を報酬ダイアログで見せる
	/// </summary>
	public void OnClickButtonMission()
	{
		// With no mission reward list nothing is shown, even if entry rewards exist.
		if (m_param == null || m_param.mAwardItems == null)
		{
			return;
		}

		List<MissionAwardPanel.MISSION_PARAM> mission_param_list = new List<MissionAwardPanel.MISSION_PARAM>();
		// If the string is not a JSON array, the mission rows are skipped but the entry rewards
		// are still read.
		IList list = Json.Deserialize(m_param.mAwardItems) as IList;
		if (list != null)
		{
			foreach (IDictionary dic in list)
			{
				CareerDataManager.LeagueAwards league_award;
				// A null or unreadable element ends the whole method, so no dialog opens, not even
				// for the elements already read.
				if (dic == null || !JsonHelper.FromJson(dic, out league_award))
				{
					return;
				}
				MissionAwardPanel.MISSION_PARAM mission_param = new MissionAwardPanel.MISSION_PARAM();
				mission_param.evaluation_type = (MissionAwardPanel.EVALUATION_TYPE)league_award.league_evaluation_type;
				mission_param.condition_type = league_award.condition_type;
				mission_param.condition_value = league_award.condition_value;
				// Bit (type − 1) of mClear marks that evaluation type as cleared. For example,
				// mClear 5 (binary 101) clears types 1 and 3 but not type 2. mClear of 0 or of -1
				// (not applicable) counts as nothing cleared.
				mission_param.is_clear = m_param.mClear > 0 && (m_param.mClear & (1 << (league_award.league_evaluation_type - 1))) != 0;
				// Only the first reward item of each mission is shown; a mission with no items
				// gets null.
				mission_param.award_item = league_award.league_award_items.Count > 0 ? GameCommonManager.GetSubsutituteAwardItem(league_award.league_award_items[0]) : null;
				mission_param_list.Add(mission_param);
			}
		}
		// Sorting happens before entry rewards are appended, so entry rows always come after the
		// mission rows, in their JSON order.
		mission_param_list.Sort((a, b) => (int)a.evaluation_type - (int)b.evaluation_type);

		IList entry_list = (m_param.mEntryAwardItems != null) ? Json.Deserialize(m_param.mEntryAwardItems) as IList : null;
		if (entry_list != null)
		{
			foreach (IDictionary dic in entry_list)
			{
				AwardItem award_item;
				if (dic == null || !JsonHelper.FromJson(dic, out award_item))
				{
					return;
				}
				MissionAwardPanel.MISSION_PARAM mission_param = new MissionAwardPanel.MISSION_PARAM();
				// Entry rewards have no condition or clear flag; NONE sets them apart from the
				// evaluated missions.
				mission_param.evaluation_type = MissionAwardPanel.EVALUATION_TYPE.NONE;
				mission_param.award_item = GameCommonManager.GetSubsutituteAwardItem(award_item);
				mission_param.is_area = m_param.mIsArea;
				mission_param_list.Add(mission_param);
			}
		}
		if (mission_param_list.Count == 0)
		{
			return;
		}

		// The last row is copied out, flagged and stored back, which works whether MISSION_PARAM
		// is a class or a struct.
		MissionAwardPanel.MISSION_PARAM last = mission_param_list[mission_param_list.Count - 1];
		last.is_last = true;
		mission_param_list[mission_param_list.Count - 1] = last;

		// The dialog's result is ignored.
		DialogManager.mInstance.CallMissionAwardDialog(mission_param_list.ToArray(), (Dialog dialog, int result) => {});
	}
}
