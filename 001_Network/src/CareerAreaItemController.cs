/*
 * Feeds a dynamic scroll list of areas and leagues. GetItemContent wraps each AreaObject.AreaParam
 * in a CareerAreaItemPanel.ContentHolder, and OnUpdateItem hands the holder at a given row number
 * to the panel currently drawing that row. The panel calls the OnClick methods back with its
 * holder and itself. Those methods forward to the CareerAreaSelect in eAreaSelect, to the raid log
 * window it exposes, to the CareerListSwitcher for detail panels, or to the scene changer. Both
 * public fields must be set before any button is used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャリアのエリア・リーグ一覧(DynamicScrollList)の項目コントローラ。
/// 一覧のエリア情報を項目パネル(CareerAreaItemPanel)に渡し、項目のボタンをエリア選択(CareerAreaSelect)へつなぐ
/// </summary>
public class CareerAreaItemController : DynamicScrollItemController
{
    public CareerAreaSelect eAreaSelect;
    public CareerListSwitcher eListSwitcher;

    /// <summary>
    /// Rebuilt on every GetItemContent call; its indexes are the item numbers the scroll list later
    /// passes to OnUpdateItem.
    /// </summary>
    private List<CareerAreaItemPanel.ContentHolder> m_contents = new List<CareerAreaItemPanel.ContentHolder>();

    public CareerAreaSelect AreaSelect
    {
        get { return eAreaSelect; }
    }

    /// <summary>
    /// 項目がエントリー中のリーグか (通常・イベントどちらか)
    /// </summary>
    public bool IsEntryLeague(CareerAreaItemPanel.ContentHolder holder)
    {
        AreaObject.AreaParam param = holder.m_ItemContent;
        // Areas never count; a league counts when its id equals either the entered normal league
        // id or the entered event league id held by eAreaSelect.
        return !param.mIsArea && (eAreaSelect.EntriedNormalLeagueId == param.mId || eAreaSelect.EntriedEventLeagueId == param.mId);
    }

    public override bool GetItemContent(object[] item_contents)
    {
        // The list is cleared first, so if a non-AreaParam item is met, the method returns false
        // and keeps only the holders made before that item.
        m_contents.Clear();
        foreach (object content in item_contents)
        {
            AreaObject.AreaParam param = content as AreaObject.AreaParam;
            if (param == null)
            {
                return false;
            }
            CareerAreaItemPanel.ContentHolder holder = new CareerAreaItemPanel.ContentHolder();
            holder.m_ItemContent = param;
            m_contents.Add(holder);
        }
        return true;
    }

    public override void OnUpdateItem(int item_no, GameObject game_obj)
    {
        CareerAreaItemPanel panel = game_obj.GetComponent<CareerAreaItemPanel>();
        // Rows whose number falls outside the current contents, and objects without a
        // CareerAreaItemPanel, are left untouched.
        if (panel != null && item_no >= 0 && item_no < m_contents.Count)
        {
            panel.OnUpdateItemPanel(item_no, m_contents[item_no], this);
        }
    }

    /// <summary>試合開始(エリア・リーグの選択)</summary>
    public void OnClickSelectButton(CareerAreaItemPanel.ContentHolder holder, CareerAreaItemPanel panel)
    {
        if (holder.m_ItemContent.mIsArea)
            eAreaSelect.OnButtonClickArea(holder.m_ItemContent);
        else
            eAreaSelect.OnButtonClickLeague(holder.m_ItemContent);
    }

    /// <summary>伝説(レイド戦績)</summary>
    public void OnClickLegendButton(CareerAreaItemPanel.ContentHolder holder, CareerAreaItemPanel panel)
    {
        RaidBattleLogWindow window = eAreaSelect.RaidBattleLogWindow;
        window.SetTextTitle(TextDataManager.Change("MSG_LEGENDLIST_T_TITLE"));
        window.SetTextSubTitle(TextDataManager.Change("MSG_LEGENDLIST_T_LEAGUEHEADLINE"));
        window.OpenWindow(null, holder.m_ItemContent.mId);
    }

    /// <summary>リーグ脱退</summary>
    public void OnClickRetireButton(CareerAreaItemPanel.ContentHolder holder, CareerAreaItemPanel panel)
    {
        // When the retire request answers, the same panel is redrawn from the same holder and row
        // number.
        eAreaSelect.SendRetireLeague(holder.m_ItemContent.mId, retire => panel.OnUpdateItemPanel(holder.m_itemNo, holder, this));
    }

    /// <summary>詳細パネルの開閉</summary>
    public void OnClickDetailButton(CareerAreaItemPanel.ContentHolder holder, CareerAreaItemPanel panel)
    {
        RectTransform expand_trans = panel.GetComponent<RectTransform>();
        // An existing CareerDetailPanel under this panel's anchor means its detail is open, so
        // this click closes it and restores the button label.
        if (panel.eDetailAnchor.GetComponentInChildren<CareerDetailPanel>() != null)
        {
            eListSwitcher.UnjointDetailPanel(expand_trans);
            panel.SetDetailButtonText(true);
            return;
        }
        // 開いていた他の項目の詳細は閉じられる: そのボタン表示も戻す
        foreach (CareerAreaItemPanel other in GetComponentsInChildren<CareerAreaItemPanel>())
            other.SetDetailButtonText(true);
        // JointDetailPanel may return null; in that case no detail is filled and every label stays
        // in its closed state.
        CareerDetailPanel detail = eListSwitcher.JointDetailPanel(expand_trans, panel.eDetailAnchor);
        if (detail != null)
        {
            detail.SetDetail(panel, holder.m_ItemContent, eAreaSelect.FindAreaObject(holder.m_ItemContent));
            panel.SetDetailButtonText(false);
        }
    }

    /// <summary>リーグ順位</summary>
    public void OnClickRankButton(CareerAreaItemPanel.ContentHolder holder, CareerAreaItemPanel panel)
    {
        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LEAGUE_RANKING);
    }
}
