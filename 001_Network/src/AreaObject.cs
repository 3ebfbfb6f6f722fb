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
		return (panel_type >= 0 && panel_type < ASSET_NAMES.Length) ? ASSET_NAMES[panel_type] : string.Empty;
	}

	public void SetParam(AreaParam param, CareerAreaSelect.Type type, Callback callback)
	{
		m_param = param;
		m_callback = callback;
		mIsUse = true;
	}

	/// <summary>表示・非表示。隠したパネルはプールに戻る</summary>
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
		if (!active)
		{
			mIsUse = false;
		}
	}

	/// <summary>選べない（グレー表示の）パネルはタップに応えない</summary>
	public void SetEnable(bool enable)
	{
		m_IsEnable = enable;
	}

	public int GetId()
	{
		return m_param != null ? m_param.mId : 0;
	}

	// パネルは拡大縮小のアニメーションを持たないので、常に停止中・等倍
	public bool IsStateNone() { return true; }
	public bool IsAnimeFinish() { return true; }
	public bool GetIsSmall() { return false; }

	public void OnPointerClick(PointerEventData eventData)
	{
		if (m_IsEnable && m_callback != null)
		{
			m_callback(m_param);
		}
	}
}
