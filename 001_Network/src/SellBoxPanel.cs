/*
 * Implements a drop-target box for sell panels. When its action is enabled and it is visible, a
 * dropped PlayerSellPanel is animated, marked as chosen and added to the linked SellListManager.
 * ChangePanel then uses the manager's player count to recompute whether more drops are accepted,
 * updating the arrow, the count label and m_actionEnable together. Cloned panels have their
 * DragAndDrop component removed and are shown with Disp(true).
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class SellBoxPanel : IconPanel
{
    private static int SELL_MAX_COUNT;
    public GameObject eArrowObject;

    public Text ePlayerCount;
    public SellListManager eSellList;

    /// <summary>
    /// Unloads the texture behind the arrow's child Image sprite and clears the sprite before the
    /// base teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        if (eArrowObject)
        {
            Image image = eArrowObject.GetComponentInChildren<Image>();
            if( (image) && (image.sprite != null) )
            {
                Resources.UnloadAsset(image.sprite.texture);
                image.sprite = null;
            }
        }
        eArrowObject = null;
        ePlayerCount = null;
        eSellList = null;
        base.OnDestroy();
    }

    protected override void awake()
    {
        base.awake();
        // Forces the object active, because IconAction accepts a drop only while activeSelf is
        // true.
        gameObject.SetActive(true);
    }

    public override void IconAction(PlayerPanelBase _panel, DragBase _drag = null)
    {
        if (!mActionEnable)
            return;

        if (gameObject.activeSelf) // 表示状態ならコピー先に置く
        {
            PlayerSellPanel tmpPanel = _panel as PlayerSellPanel;
            DragSellListPanel tmpDrag = _drag as DragSellListPanel;
            if (tmpPanel != null)
            {
                // The player is added to the list before ChangePanel runs, so the limit check
                // includes the new entry.
                StartCoroutine(ObjAnim(tmpPanel.gameObject, tmpDrag.gameObject));
                tmpPanel.ChoiceEntry();
                eSellList.AddPanelInfo(_panel);
                ChangePanel();
            }
        }
    }

    /// <summary>
    /// Recomputes the limit and returns whether further drops are accepted; SellListManager calls
    /// this after every list change.
    /// </summary>
    public bool UpdatePanelLimit()
    {
        ChangePanel();
        return mActionEnable;
    }

    #region オブジェクトの操作
    protected override void ChangePanel()
    {
        bool isSetPlayerCountLabel = false;
        if (eSellList != null)
        {
            int litCnt = eSellList.PlayerCount;
            
            // With 9 players the arrow stays visible, the count is plain and drops stay enabled;
            // at 10 or more the arrow is hidden, the number is wrapped in the red-font format and
            // drops are disabled.
            bool isOver = (litCnt >= 10) && true;

            if (eArrowObject != null)
            {
                eArrowObject.SetActive(!isOver);
            }
            setPlayerCountLabel(litCnt, isOver);
            m_actionEnable = !isOver;
            isSetPlayerCountLabel = true;
        }

        // Without a linked list, drops are allowed and the label shows 0.
        if (!isSetPlayerCountLabel)
        {
            m_actionEnable = true;
            setPlayerCountLabel(0, false);
        }
    }

    private void setPlayerCountLabel(int _count, bool _over)
    {
        if (ePlayerCount != null)
        {
            string num = _count.ToString();
            if (_over)
            {
                num = string.Format(TextDataManager.Change("MSG_COMMON_FONTCOLOR_RED"), num);
            }
            ePlayerCount.text = string.Format(TextDataManager.Change("MSG_PLAYERRELEASE_T_INFO_03"), num);
        }
    }
    #endregion

    #region 実体のコピー
    protected override GameObject Clone(GameObject _obj)
    {
        GameObject obj = base.Clone(_obj);
        PlayerPanelBase panelBase = obj.GetComponent<PlayerPanelBase>();
        // Returns null when the clone has no PlayerPanelBase.
        if (panelBase == null) { return null; }
        DragAndDrop drag = panelBase.gameObject.GetComponent<DragAndDrop>();
        if ( drag != null) {
            Destroy(drag);
        }
        panelBase.Disp( true );
        return panelBase.gameObject;
    }
    #endregion
}
