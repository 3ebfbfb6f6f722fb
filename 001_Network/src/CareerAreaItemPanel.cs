/*
 * Fills one row of the career area and league list and sends its button clicks back to the list
 * controller. OnUpdateItemPanel stores the given ContentHolder and controller, then sets the
 * labels, stars, formation info, buttons, badge and icon from that holder. The first time a holder
 * is shown, the formation award, legend check, field effect flag and icon are worked out and
 * cached in the holder, and later redraws reuse them. Click handlers pass the stored holder and
 * this panel to controller callbacks. EnableTapHere and DisableTapHere work as a pair, disabling
 * and then re-enabling child buttons during the tutorial.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// キャリアモードエリアアイテムパネル表示用
/// </summary>
public class CareerAreaItemPanel : MonoBehaviour
{
	public UnityEngine.UI.Text	eAreaName;					// エリア名
	public GameObject			eClearStarAnchor;			// クリアスター親
	public Image[]				eClearStars = new Image[0];	// クリアスター画像
	public GameObject			eFormationAnchor;			// フォーメーション親
	public UnityEngine.UI.Text	eFormationName;				// フォーメーション名
	public Image				eFormationCheckMarkImage;	// フォーメーションチェックマーク
	public Button				eMatchButton;				// 試合開始ボタン
	public Button				eLegendButtonNormal;		// 伝説ボタン
	public Button				eLegendButtonFieldEffect;	// 伝説ボタン
    public Button				eRetireButton;              // 脱退ボタン
    public Button				eDetailButton;              // 詳細ボタン
	public RawImage				eIconImage;					// アイコン画像
	public RectTransform		eDetailAnchor;				// デイテールアンカー
	public Image				eNewBadge;					// NEW!バッジ
	public GameObject[]			eFieldEffectIndicators;		// フィールド効果の有無エフェクト
	public GameObject[]			eFieldEffectParts;			// フィールド効果のテクスチャ・テキストあり領域
	public GameObject[]			eNormalParts;				// 通常のテクスチャ・テキストあり領域

	[SerializeField]
	private GameObject			m_TapHere;					// チュートリアル用のタップここ
	[SerializeField]
	private GameObject			m_TapTarget;				// チュートリアル用のタップ対象オブジェクト

	/// <summary>
	/// When a holder is stored, its m_HasFieldEffect picks the button. Before the first update, it
	/// picks by whether the field-effect button is currently active and enabled.
	/// </summary>
	public Button eLegendButton { get { return (m_contentHolder != null ? m_contentHolder.m_HasFieldEffect : eLegendButtonFieldEffect.isActiveAndEnabled) ? eLegendButtonFieldEffect : eLegendButtonNormal; } }

	/// <summary>
	/// パネルの表示をアップデートするための要素クラス
	/// </summary>
	public class ContentHolder
	{
		public AreaObject.AreaParam m_ItemContent;
		public bool					m_IsFormationActive;
		public string				m_FormationName;
		public bool					m_IsFormationChecked;
		public bool					m_IsLegendExist;
		public bool					m_HasFieldEffect;
		public bool					m_IsEntry;
		public Texture				m_IconImage;

		/// <summary>
		/// A value of -1 marks a holder that has never been shown. OnUpdateItemPanel uses this to
		/// decide whether to compute and cache values, then replaces it with the list index.
		/// </summary>
		public int m_itemNo = -1;

		/// <summary>
		/// 比較
		/// </summary>
		public bool Equals(AreaObject.AreaParam area_data)
		{
			if (m_ItemContent == null || area_data == null) 
			{
				return false;
			}

			if (m_ItemContent.mId != area_data.mId) 
			{
				return false;
			}

			if (m_ItemContent.mIsArea != area_data.mIsArea) 
			{
				return false;
			}

			if (m_ItemContent.mName != area_data.mName) 
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// パネルの表示をアップデート
	/// </summary>
	public void OnUpdateItemPanel(int item_no, ContentHolder content_holder,CareerAreaItemController item_controller)
	{
        // With no holder or no content, the panel keeps its previous display and its stored holder
        // and controller.
        if (content_holder == null || content_holder.m_ItemContent == null)
        {
            return;
        }

		// 保存しておく
		m_contentHolder		= content_holder;
		m_ItemController	= item_controller;

		AreaObject.AreaParam	item_content	= content_holder.m_ItemContent;
		// This has to be read before the next line overwrites m_itemNo, because it is the only
		// record that this holder is being shown for the first time.
		bool					is_new_content	= content_holder.m_itemNo < 0;

		content_holder.m_itemNo = item_no;

		// エリア名の更新
		eAreaName.text		= item_content.mName;

        // クリアしている星の表示
        if (eClearStars.Length > 0)
        {
            // mClear is a bit mask, and a negative value hides the whole star group. For example,
            // mClear = 5 (binary 101) shows stars 0 and 2 and hides star 1.
            eClearStarAnchor.SetActive( item_content.mClear >= 0 );
            if (eClearStarAnchor.activeSelf)
            {
                for (int i = 0; i < eClearStars.Length; i++)
                {
                    bool is_active = true;
                    if ((item_content.mClear & (1 << i)) == 0)
                    {
                        is_active = false;
                    }

                    eClearStars[i].gameObject.SetActive(is_active);
                }
            }
        }

		// フォーメーションの更新
		bool	is_formation		= false;

		// The formation lookup runs only on first display. Later redraws reuse the stored name and
		// check state, so the check mark keeps the state read at that time.
		if (is_new_content)
		{
			int formation_id;
			if ((is_formation = isFormationAward(item_content, out formation_id)))
			{
				FormationData formation_data = FormationDataManager.Get(formation_id);
				if (formation_data != null)
				{
					eFormationName.text = formation_data.name;

					// フォーメーション取得済みかどうか
					bool is_active = GameStateManager.mFomationData.mValue.Contains(formation_data.id);
					eFormationCheckMarkImage.gameObject.SetActive(is_active);

					content_holder.m_FormationName		= formation_data.name;
					content_holder.m_IsFormationChecked	= is_active;
				}
			}

			content_holder.m_IsFormationActive = is_formation;
		}
		else
		{
			is_formation		= content_holder.m_IsFormationActive;
			eFormationName.text = content_holder.m_FormationName;
			eFormationCheckMarkImage.gameObject.SetActive(content_holder.m_IsFormationChecked);
		}

		eFormationAnchor.SetActive(is_formation);

		// 試合開始ボタンの表示を更新
		eMatchButton.gameObject.SetActive(!item_content.mIsInvalidMatch);

		// リーグ情報に設定されているフィールド効果の有無
		if (is_new_content)
		{
			// The field effect flag is also read only on first display, and the eLegendButton
			// choice depends on it.
			content_holder.m_HasFieldEffect = item_content.HasFieldEffect;
		}

		// フィールド効果の有無とエリアかどうかを掛け合わせて、エフェクト表示の有無を計算する
		bool is_indicate_field_effect	= content_holder.m_HasFieldEffect && item_content.mIsArea;

		// フィールド効果がある場合とない場合で表示が変わる要素の切り替え
		foreach(GameObject gameObject in eFieldEffectIndicators)
		{
			gameObject.SetActive(is_indicate_field_effect);
		}

		foreach(GameObject gameObject in eFieldEffectParts)
		{
			gameObject.SetActive(content_holder.m_HasFieldEffect);
		}

		foreach(GameObject gameObject in eNormalParts)
		{
			gameObject.SetActive(!content_holder.m_HasFieldEffect);
		}

		// 伝説ボタンの表示
		bool	is_legend_exist	= false;

		if (is_new_content)
		{
			is_legend_exist				= isLegendExist(item_content);
			content_holder.m_IsLegendExist	= is_legend_exist;
		}
		else
		{
			is_legend_exist				= content_holder.m_IsLegendExist;
		}

		// eLegendButton picks the field-effect variant when the stored holder has a field effect, so
		// m_HasFieldEffect above must be set before this line.
		eLegendButton.gameObject.SetActive(is_legend_exist);

		// 脱退ボタンの表示
		bool is_entry = item_controller.IsEntryLeague(content_holder);
		eRetireButton.gameObject.SetActive(is_entry);

		// NEWバッジの表示
		bool is_new_badge = false;
		// The NEW badge is checked again on every update, by area id for areas and by league id
		// for leagues.
		if (item_content.mIsArea)
		{
			if (item_controller.AreaSelect.IsNewAddedArea(item_content.mId))
			{
				is_new_badge = true;
			}
		}
		else
		{
			if (item_controller.AreaSelect.IsNewAddedLeague(item_content.mId))
			{
				is_new_badge = true;
			}
		}

		eNewBadge.gameObject.SetActive(is_new_badge);

		// アイコンイメージの設定
		Texture icon_image = null;
		if (is_new_content)
		{
			int area_id = item_content.mId;
			// A league shows the icon of the area it belongs to. If its league data is missing,
			// the league id is used as the area id unchanged.
			if (item_content.mIsArea == false)
			{
				// リーグの場合、エリアIDに変換
				CareerLeaguesData league_param = CareerLeaguesDataManager.Get(area_id);
				if (league_param != null)
				{
					area_id = league_param.career_area_id;
				}
			}

			CareerAreasData career_area_param = CareerAreasDataManager.Get(area_id);
			if (career_area_param != null)
			{
				// The icon comes from a locally stored asset bundle. If the area data or the
				// bundle is missing, m_IconImage stays unset, and later redraws show no icon
				// without trying again.
				AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(career_area_param.icon_image_assetbundle_folder);
				if (assetBundle != null)
				{
					icon_image = assetBundle.LoadAsset<Texture>( career_area_param.icon_image );
					content_holder.m_IconImage = icon_image;
				}
			}
		}
		else
		{
			icon_image = content_holder.m_IconImage;
		}

		eIconImage.texture = icon_image;
		eIconImage.enabled = icon_image != null;

		// Each update resets the detail button label to its open message.
		SetDetailButtonText(true);
	}

	/// <summary>
	/// 選択されているエリアNoを取得
	/// </summary>
	public int ContentItemNo
	{
		get
		{
			// This returns -1 until OnUpdateItemPanel has stored a holder.
			if (m_contentHolder == null) {
				return -1;
			}

			return m_contentHolder.m_itemNo;
		}
	}
	
	/// <summary>
	/// 選択されているエリアのパラメーターを取得
	/// </summary>
	public AreaObject.AreaParam ContentArea
	{
		get
		{
			// This returns null until the stored holder has been given a list index.
			if (m_contentHolder == null || m_contentHolder.m_itemNo < 0) {
				return null;
			}

			return m_contentHolder.m_ItemContent;
		}
	}

	/// <summary>
	/// タップここを有効に
	/// </summary>
	public void EnableTapHere(bool maskable = true)
	{
		if (m_TapHere != null) {
			m_TapHere.SetActive(true);
		}

		// GetComponentsInChildren with no argument skips inactive objects, so buttons on hidden
		// children are neither collected nor disabled. Only a button whose own GameObject is
		// m_TapTarget stays enabled.
		if (maskable) {
			// コンポーネント割り出し
			m_TapMaskObjects.Clear();
			m_TapMaskObjects.AddRange(GetComponentsInChildren<Button>());

			// ターゲット以外をタップ不可に
			foreach (var button in m_TapMaskObjects) {
				if (button.gameObject != m_TapTarget) {
					button.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// タップここを無効に
	/// </summary>
	public void DisableTapHere()
	{
		if (m_TapHere != null) {
			m_TapHere.SetActive(false);
		}

		// タップ禁止を解除
		foreach (var button in m_TapMaskObjects) {
			button.enabled = true;
		}

		m_TapMaskObjects.Clear();
	}

	/// <summary>
	/// フォーメーション取得報酬エリアかどうか
	/// </summary>
	bool isFormationAward(AreaObject.AreaParam item_content, out int formation_id)
	{
		bool is_formation = false;
		// The id falls back to the INIT_FORMATION_ID_1 constant when no award matches.
		// OnUpdateItemPanel reads it only when the method returns true.
		formation_id = GameConstantDataManager.Get("INIT_FORMATION_ID_1").intValue;

		// エリアの場合
		if (item_content.mIsArea) {
			// For an area, mAwardItems holds a JSON list. Entries that fail to convert to
			// AreaAward are skipped, and the first award item whose target_type equals the
			// formation type decides the result. A league item always returns false.
			var area_awards = MiniJSON.Json.Deserialize(item_content.mAwardItems) as IList;	// エリア報酬リスト
			if (area_awards != null) {
				int formation_type = GameConstantDataManager.Get("TARGET_TYPE_FORMATION").intValue;	// フォーメーション報酬タイプ

				foreach (IDictionary area_award_dic in area_awards) {
					CareerDataManager.AreaAward area_award;
					if (!JsonHelper.FromJson<CareerDataManager.AreaAward>(area_award_dic, out area_award)) {
						continue;
					}

					foreach (AwardItem award_item in area_award.area_award_items) {
						if (award_item.target_type == formation_type) {
							is_formation	= true;
							formation_id	= award_item.target_value;
							break;
						}
					}

					if (is_formation) break;
				}
			}
		}

		return is_formation;
	}

	/// <summary>
	/// 伝説リーグがあるかどうか
	/// </summary>
	bool isLegendExist(AreaObject.AreaParam item_content)
	{
		bool is_raid	= false;

		// An area counts when any of its leagues is an advent raid. A league checks only itself,
		// and a missing data record gives false.
		if (item_content.mIsArea) {
			CareerAreasData area_param = CareerAreasDataManager.Get(item_content.mId);
			if (area_param != null) {
				var league_params = CareerLeaguesDataManager.MakeList(area_param.id);
				foreach (var league_param in league_params) {
					if (league_param.IsAdventRaid()) {
						is_raid = true;
						break;
					}
				}
			}
		} else {
			CareerLeaguesData league_param = CareerLeaguesDataManager.Get(item_content.mId);
			if (league_param != null && league_param.IsAdventRaid()) {
				is_raid = true;
			}
		}

		return is_raid;
	}

	public void SetDetailButtonText(bool is_open = true)
	{
		// The label is looked up in the text table, using the open key when is_open is true and
		// the close key otherwise.
		Text text = eDetailButton.GetComponentInChildren<Text>();
		if (text != null) {
			text.text = TextDataManager.Change( is_open ? "MSG_CAREER_B_DETAIL_OPEN" : "MSG_CAREER_B_DETAIL_CLOSE" );
		}
	}

	public void OnClickSelectButton()
	{
		if (m_ItemController != null) {
			// Selection passes false, so no decide sound plays here. The other buttons play it
			// after their callback runs.
			onClickButton(m_ItemController.OnClickSelectButton, false);
		}
	}

	public void OnClickLegendButton()
	{
		if (m_ItemController != null) {
			onClickButton(m_ItemController.OnClickLegendButton);
		}
	}

	public void OnClickRetireButton()
	{
		if (m_ItemController != null) {
			onClickButton(m_ItemController.OnClickRetireButton);
		}
	}

	public void OnClickDetailButton()
	{
		if (m_ItemController != null) {
			onClickButton(m_ItemController.OnClickDetailButton);
		}
	}

	public void OnClickRankButton()
	{
		if (m_ItemController != null) {
			onClickButton(m_ItemController.OnClickRankButton);
		}
	}

	void onClickButton(Action<ContentHolder, CareerAreaItemPanel> on_click_button, bool is_play_se = true)
	{
		// Clicks are ignored until an update has stored a holder with content. The sound plays
		// only when a callback was actually invoked.
		if (m_contentHolder == null || m_contentHolder.m_ItemContent == null) {
			return;
		}

		if (on_click_button != null) {
			on_click_button(m_contentHolder, this);

			if (is_play_se) {
				Sound.PlayDecideSE();
			}
		}
	}

	/// <summary>
	/// 保持しているコンテンツ要素
	/// </summary>
	ContentHolder m_contentHolder;

	/// <summary>
	/// リストコントロールクラス
	/// </summary>
	CareerAreaItemController m_ItemController;

	/// <summary>
	/// タップ制御するリスト
	/// </summary>
	List<Button> m_TapMaskObjects = new List<Button>();
}
