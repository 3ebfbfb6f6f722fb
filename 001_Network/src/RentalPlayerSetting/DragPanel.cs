/*
 * Drives dragging, hovering, dropping and clicking on player panels, on top of DragPanelBase.
 * SetDragPanel records the dragged panel, hides it and shows its player and helper on ePanel.
 * Hovering another panel then sets the target, filtered by CheckDispChangeWindow, and DropAction
 * swaps players through eRentalPlayer, or calls RentalOff when a panel is released inside
 * eReleaseArea. The base fields m_dragPanel and m_targetPanel carry this state between calls, and
 * DropAction ends with Reset except when both panels are ScrollList. A click opens a profile
 * window, and eRentalPlayer.mExclusion lets only one be open at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RentalPlayerSetting
{
    public class DragPanel : DragPanelBase
    {
        public RentalPlayer eRentalPlayer;
        public PlayerPanel ePanel;
        public GameObject eReleaseArea;

        private PlayerPanel m_playerDragPanel = null;
        private bool m_isReverse;

        public bool mReverse
        {
            get
            {
                return m_isReverse;
            }
            private set
            {
                m_isReverse = value;
            }
        }

        /// <summary>
        /// Lazily caches m_dragPanel cast to PlayerPanel. It stays null while the dragged panel is
        /// not a PlayerPanel, and Reset clears the cache so the next drag casts again.
        /// </summary>
        protected PlayerPanel mDragPanel
        {
            get
            {
                if (m_playerDragPanel == null)
                {
                    m_playerDragPanel = m_dragPanel as PlayerPanel;
                }
                return m_playerDragPanel;
            }
            private set
            {
                m_playerDragPanel = value;
            }
        }

        /// <summary>
        /// True once a PlayerPanel is being dragged.
        /// </summary>
        public bool IsSetValidDragPanel
        {
            get
            {
                return mDragPanel != null && true;
            }
        }

        /// <summary>
        /// During a drag, a hovered panel replaces any earlier target only if CheckDispChangeWindow
        /// allows it. With no drag, hovering just copies that panel's face image onto ePanel.
        /// </summary>
        public override void OnPointerEnter(PointerEventData ped, GameObject obj)
        {
            PlayerPanelBase panel = obj.GetComponent<PlayerPanelBase>();
            if (panel != null)
            {
                if (m_dragPanel != null)
                {
                    if (CheckDispChangeWindow(panel))
                    {
                        if (mTarget != null)
                        {
                            ResetTarget();
                        }
                        SetTargetPanel(panel);
                    }
                }
                else
                {
                    if (ePanel != null)
                    {
                        ePanel.CopyFaceImage(panel);
                    }
                }
            }
        }

        public override void OnPointerExit(PointerEventData ped, GameObject obj)
        {
            // Leaving any object drops the target, so DropAction sees none unless another panel is
            // entered first.
            base.ResetTarget();
        }

        public override void OnBeginDrag(PointerEventData ped, GameObject obj)
        {
            if (obj != null)
            {
                PlayerPanel panel = obj.GetComponent<PlayerPanel>();
                if (panel != null)
                {
                    // A panel with nonzero mRental returns before base.OnBeginDrag, so the base
                    // drag handling never starts for it.
                    if (panel.mRental != 0)
                    {
                        return;
                    }
                }

                // During the drag, shows RentalPlayer's base image at this panel's reserve index,
                // but only if the index is in range and the image has a texture.
                if (panel != null && eRentalPlayer != null && eRentalPlayer.eBaseImage != null)
                {
                    if (0 <= panel.m_ReserveIndex && panel.m_ReserveIndex < eRentalPlayer.eBaseImage.Length)
                    {
                        if (eRentalPlayer.eBaseImage[panel.m_ReserveIndex] != null)
                        {
                            if (eRentalPlayer.eBaseImage[panel.m_ReserveIndex].texture != null)
                            {
                                eRentalPlayer.eBaseImage[panel.m_ReserveIndex].gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }

            base.OnBeginDrag(ped, obj);
        }

        public override void OnEndDrag(PointerEventData ped, GameObject obj)
        {
            // Hides the image shown in OnBeginDrag, using the same index and texture checks,
            // before the base end-drag handling.
            if (obj != null)
            {
                PlayerPanel panel = obj.GetComponent<PlayerPanel>();

                if (panel != null)
                {
                    if (eRentalPlayer != null && eRentalPlayer.eBaseImage != null)
                    {
                        if (0 <= panel.m_ReserveIndex && panel.m_ReserveIndex < eRentalPlayer.eBaseImage.Length)
                        {
                            if (eRentalPlayer.eBaseImage[panel.m_ReserveIndex] != null)
                            {
                                if (eRentalPlayer.eBaseImage[panel.m_ReserveIndex].texture != null)
                                {
                                    eRentalPlayer.eBaseImage[panel.m_ReserveIndex].gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }

            base.OnEndDrag(ped, obj);
        }

        //親ゲームオブジェクトに受け取らせるかどうか。
        //OnDragとOnEndDragとBeginDrag
        public override bool IsRouteToParent(PointerEventData ped, GameObject obj = null)
        {
            // A panel of any category other than Drag keeps its events. An object without
            // PlayerPanelBase goes straight to the delta check.
            PlayerPanelBase panel = base.gameObject.GetComponent<PlayerPanelBase>();
            if (panel != null)
            {
                PlayerPanelBase.Category category = panel.ePanelCategory;
                switch (category)
                {
                    case PlayerPanelBase.Category.Drag:
                        break;
                    default:
                        {
                            return false;
                        }
                }
            }

            // Routes the event when the movement is more vertical than horizontal: delta (2, 5)
            // gives true, while (5, 2) and equal magnitudes give false.
            return (Mathf.Abs(ped.delta.x) < Mathf.Abs(ped.delta.y) && true);
        }

        //=========================================================================

        protected override void SetDragPanel(PlayerPanelBase _panel)
        {
            if (_panel != null)
            {
                // Stores the source panel and hides it. ePanel then shows the same player with the
                // Drag category and the source's helper, so it displays what is being dragged.
                m_dragPanel = _panel;
                m_dragPanel.Disp(false);

                if (ePanel != null)
                {
                    ePanel.SetPlayer(_panel.mPlayer, PlayerPanelBase.Category.Drag, true);
                    // Needs a PlayerPanel component on both ePanel and the source panel.
                    ePanel.GetComponent<PlayerPanel>().m_Helper = _panel.GetComponent<PlayerPanel>().m_Helper;
                    ePanel.UpdateParam();
                }
            }
        }

        protected override void SetTargetPanel(PlayerPanelBase _panel)
        {
            if (_panel != null && mDragPanel != null)
            {
                // Ignored until a PlayerPanel drag is active, so hovering alone never sets a
                // target; the target takes this object's local scale.
                m_targetPanel = _panel;
                m_targetPanel.gameObject.transform.localScale = base.gameObject.transform.localScale;
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Also clears the cached PlayerPanel, so mDragPanel reads m_dragPanel again on the
            // next drag.
            m_playerDragPanel = null;
        }

        public override void ResetTarget()
        {
            // TargetPanelScaleReset runs while m_targetPanel is still set, before the reference is
            // cleared.
            TargetPanelScaleReset();
            m_targetPanel = null;
        }

        public override void DropAction()
        {
            PlayerPanel dragPanel = mDragPanel;
            if (dragPanel != null)
            {
                if (m_targetPanel != null)
                {
                    // Shows the source panel again before any swap, since SetDragPanel hid it.
                    dragPanel.Disp(true);
                    PlayerPanelBase.Category category = dragPanel.ePanelCategory;
                    PlayerPanelBase.Category checkCategory = m_targetPanel.ePanelCategory;
                    if (category == checkCategory)
                    {
                        // Two ScrollList panels never swap, and this early return also skips the
                        // Reset call at the end.
                        if (category == PlayerPanelBase.Category.ScrollList)
                        {//どっちもScrollList
                            //何もしない。
                            return;
                        }
                        else
                        {
                            // For the same non-ScrollList category, calls RentalSwap with the drag
                            // panel's m_Index and the target's m_ReserveIndex, then exchanges the
                            // displayed players and refreshes both panels.
                            PlayerPanel targetPanel = m_targetPanel as PlayerPanel;
                            if (targetPanel != null)
                            {
                                eRentalPlayer.RentalSwap(dragPanel.m_Index, targetPanel.m_ReserveIndex, false);
                            }
                            dragPanel.ExchangeViewPlayer((PlayerPanel)m_targetPanel);
                            TargetPanelScaleReset();
                            dragPanel.UpdateParam();
                            if (targetPanel != null)
                            {
                                targetPanel.UpdateParam();
                            }
                        }
                    }
                    else
                    {
                        // For different categories, a Reserve panel dropped on a ScrollList entry
                        // is redirected to the rental panel found by checkChangeTarget. Any other
                        // pairing exchanges the view with the target directly, with no RentalSwap.
                        PlayerPanel checkTargetPanel = checkChangeTarget() as PlayerPanel;
                        if (checkTargetPanel != null)
                        {
                            eRentalPlayer.RentalSwap(dragPanel.m_Index, checkTargetPanel.m_ReserveIndex, false);
                        }
                        else
                        {
                            checkTargetPanel = m_targetPanel as PlayerPanel;
                        }

                        dragPanel.ExchangeViewPlayer(checkTargetPanel);
                        TargetPanelScaleReset();
                        dragPanel.UpdateParam();
                        if (checkTargetPanel != null)
                        {
                            checkTargetPanel.UpdateParam();
                        }
                    }
                }
                else
                {
                    //放したらリリースエリアだった場合
                    //もしくはターゲットがNoneだった場合
                    if (eReleaseArea != null)
                    {
                        PlayerPanelBase dragBase = base.gameObject.GetComponent<PlayerPanelBase>();
                        RectTransform dragRect = base.gameObject.GetComponent<RectTransform>();
                        if (dragBase != null)
                        {
                            PlayerPanelBase.Category category = dragBase.ePanelCategory;
                            if (category == PlayerPanelBase.Category.Drag)
                            {
                                // getRect's position is treated as the centre, so the bounds are
                                // centre ± half size. For example, centre (0, -300) and size 200 ×
                                // 100 give x in (-100, 100) and y in (-350, -250), edges excluded.
                                Rect rect = getRect(eReleaseArea);
                                float xMin = rect.x - (rect.width / 2.0f);
                                float yMin = rect.y - (rect.height / 2.0f);
                                float xMax = xMin + rect.width;
                                float yMax = yMin + rect.height;
                                // The position tested against those bounds is this object's own
                                // local position.
                                if (dragRect.localPosition.x > xMin && dragRect.localPosition.x < xMax)
                                {
                                    if (dragRect.localPosition.y > yMin && dragRect.localPosition.y < yMax)
                                    {
                                        // Only a panel with a helper is passed to RentalOff, and
                                        // not while IsHelperWindow reports true.
                                        if (dragPanel.m_Helper != null)
                                        {
                                            if (eRentalPlayer != null)
                                            {
                                                if (!eRentalPlayer.IsHelperWindow())
                                                {
                                                    eRentalPlayer.RentalOff(dragPanel.m_Index, true);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                }
            }

            // Clears the drag and target state for the next drag.
            Reset();
        }

        /// <summary>
        /// Handles a Reserve panel dropped on a ScrollList entry. mRental is used one-based, so
        /// mRental 2 looks up GetRentalPlayerPanel(1). Returns null for other category pairs or
        /// when no panel comes back.
        /// </summary>
        private PlayerPanelBase checkChangeTarget()
        {
            if(m_targetPanel != null && mDragPanel != null)
            {
                PlayerPanelBase.Category category1 = mDragPanel.ePanelCategory;
                PlayerPanelBase.Category category2 = m_targetPanel.ePanelCategory;
                if (
                    category1 == PlayerPanelBase.Category.Reserve &&
                    category2 == PlayerPanelBase.Category.ScrollList)
                {
                    PlayerPanel rental = m_targetPanel as PlayerPanel;
                    PlayerPanel rentalPanel = eRentalPlayer.GetRentalPlayerPanel(rental.mRental - 1);
                    if (rentalPanel != null)
                    {
                        return rentalPanel;
                    }
                }
            }

            return null;
        }

        //アイコンに受け渡してアクションさせる
        private void IconAction()
        {
            IconPanel iconPnl = m_targetPanel as IconPanel;
            if (iconPnl != null)
            {
                iconPnl.IconAction(m_dragPanel, null);
            }
        }

        /// <summary>
        /// Refuses ScrollList-to-ScrollList and allows any other same-category pair. Across
        /// categories, matching helper user ids on the hovered panel and this object allow it;
        /// otherwise a helper whose user and footballer ids are already in the rental list refuses
        /// it. Without eRentalPlayer or a dragged PlayerPanel the answer is true.
        /// </summary>
        public bool CheckDispChangeWindow(PlayerPanelBase _panel)
        {
            if (eRentalPlayer != null && mDragPanel != null && _panel != null)
            {
                PlayerPanelBase.Category category1 = mDragPanel.ePanelCategory;
                PlayerPanelBase.Category category2 = _panel.ePanelCategory;
                if (category1 == PlayerPanelBase.Category.ScrollList && category2 == PlayerPanelBase.Category.ScrollList)
                {
                    return false;
                }

                if (category1 != category2)
                {
                    // Needs a PlayerPanel component on both the hovered panel and this object.
                    CupHelper helper = (_panel).GetComponent<PlayerPanel>().m_Helper;
                    CupHelper otherHelper = base.GetComponent<PlayerPanel>().m_Helper;
                    if (helper != null)
                    {
                        if (otherHelper != null)
                        {
                            if (helper.other_user.user_id == otherHelper.other_user.user_id)
                            {
                                return true;
                            }
                        }
                    }
                    // This object's helper is checked only when the drag comes from the
                    // ScrollList. When this object has no helper, the hovered panel's helper is
                    // checked instead.
                    if (otherHelper != null)
                    {
                        if (category1 == PlayerPanelBase.Category.ScrollList)
                        {
                            if (eRentalPlayer.IsRentalListFindID(otherHelper.other_user.user_id, otherHelper.user_footballer.footballer_id))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (helper != null)
                        {
                            if (eRentalPlayer.IsRentalListFindID(helper.other_user.user_id, helper.user_footballer.footballer_id))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Sums the local positions of obj and of each ancestor below the nearest Canvas, ignoring
        /// scale and rotation. For example, obj at (10, 20) under a parent at (100, 0) whose parent
        /// has the Canvas gives (110, 20). Size comes from sizeDelta, or zero without a
        /// RectTransform, and obj must sit under a Canvas.
        /// </summary>
        private Rect getRect(GameObject obj)
        {
            if (obj == null)
            {
                return new Rect(0, 0, 0, 0);
            }

            Transform ts = obj.transform;
            Vector3 locate = ts.localPosition;
            Canvas can = ts.gameObject.GetComponent<Canvas>();
            while (can == null)
            {
                ts = ts.parent;
                can = ts.gameObject.GetComponent<Canvas>();
                if (can == null)
                {
                    locate = locate + (ts.localPosition);
                }
            }

            float xMin = locate.x;
            float yMin = locate.y;
            RectTransform wrect = obj.GetComponent<RectTransform>();
            float width = 0;
            float height = 0;
            if (wrect != null)
            {
                width = wrect.sizeDelta.x;
                height = wrect.sizeDelta.y;
            }

            return new Rect(xMin, yMin, width, height);
        }

        public override void OnClick(PointerEventData ped, GameObject obj)
        {
            PlayerPanelBase panelBase = obj.GetComponent<PlayerPanelBase>();

            if (panelBase != null)
            {
                var category = panelBase.ePanelCategory;
                // Icon panels do not open a profile.
                if (category != PlayerPanelBase.Category.Icon)
                {
                    clickProfile(panelBase);
                }
            }
        }

        private void clickProfile(PlayerPanelBase _panel)
        {
            if (_panel == null)
            {
                return;
            }
            //同意見が他の箇所で取りかかってないか。
            if (eRentalPlayer.mExclusion)
            {
                return;
            }
            // Raised here and lowered in onCloseProfileWindow, so further clicks are ignored while
            // a profile window is open.
            eRentalPlayer.mExclusion = true;

            var profileWindow = ProfileWindow.InstantiateProfileWindow();
            Sound.PlayDecideSE();
            if (profileWindow != null)
            {
                profileWindow.gameObject.SetActive(true);
                // The close callback captures the window and the panel, so it can release the flag
                // and delete this exact window.
                profileWindow.Init(_panel.mPlayer, (_player) => { onCloseProfileWindow(profileWindow, _panel, _player); }, ProfileWindow.Type.RENTAL, null, false, null, null);
            }
        }

        protected void onCloseProfileWindow(ProfileWindow window, PlayerPanelBase panel, Player player)
        {
            eRentalPlayer.mExclusion = false;

            // A returned player triggers a reload of team parameters and helper data; the window
            // is deleted either way.
            if (player != null && panel != null)
            {
                TeamManager.mInstance.ReloadPlayerTeamParameter();
                eRentalPlayer.ReinitializeHelper();
            }

            ProfileWindow.DeleteProfileWindow(window);
        }

    }//class
}
