/*
 * Forwards pointer drag, hover and click events from a player panel to the shared static DragBase
 * in mPanel. When mPanel reports that a drag belongs to an ancestor, the events go instead to the
 * nearest parent handler through FindInterface. The routing choice is made once in OnBeginDrag and
 * kept in m_routeToParent, which OnDrag, OnEndDrag and OnPointerClick then follow. The static
 * mDraggable and mClickable flags gate dragging and clicking for every instance at once. Drag
 * events act only when the attached PlayerPanel has a helper assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

namespace RentalPlayerSetting
{
    [RequireComponent(typeof(PlayerPanelBase))]
    public class DragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>
        /// Shared by all instances. While it is null, drag, hover and click events reach no
        /// DragBase and no parent routing happens.
        /// </summary>
        public static DragBase mPanel;
        private RectTransform m_DraggingPlane;  // ドラッグする際の平面

        private bool m_routeToParent;           // 親へ入力を受け流す

        private PlayerPanel m_player_panel;     // プレイヤーパネル

        private bool m_isDrag = false;          // ドラッグ中判定

        #region ドロップ機能のOn/Off
        private static bool m_draggable = true;
        /// <summary>
        /// Holds the value mDraggable had before its last assignment, one level deep. From true,
        /// setting false and then false again leaves this false, so StateBackDraggable restores
        /// false rather than the earlier true.
        /// </summary>
        private static bool m_preDraggable = true;
        /// <summary>
        /// ドラッグ出来る状態か
        /// </summary>
        public static bool mDraggable
        {
            get { return m_draggable; }
            set
            {
                m_preDraggable = m_draggable;
                m_draggable = value;
            }
        }

        // クリック出来るか
        private static bool m_clickable = true;
        public static bool mClickable
        {
            get { return m_clickable; }
            set { m_clickable = value; }
        }
        #endregion


        #region EventSystemHandler
        public void OnBeginDrag(PointerEventData ped)
        {
            // ドラッグ以外は何もしない
            if (!mDraggable)
            {
                // Only drag start checks mDraggable; OnDrag and OnEndDrag rely on the helper check
                // and on m_routeToParent alone.
                return;
            }

            PlayerPanel player_panel = GetComponent<PlayerPanel>();
            // Panels without a PlayerPanel, or with no helper in m_Helper, never start a drag, and
            // the same check stops OnDrag and OnEndDrag.
            if (player_panel == null || (player_panel != null && player_panel.m_Helper == null))
            {
                return;
            }

            if (mPanel != null)
            {
                // Decided once per drag; a routed drag returns before m_isDrag is set.
                m_routeToParent = mPanel.IsRouteToParent(ped, this.gameObject);

                if (m_routeToParent)
                {
                    FindInterface.DoParentEventSystemHandler<IBeginDragHandler>(this.transform, (parent) =>
                    {
                        parent.OnBeginDrag(ped);
                    });
                    return;
                }
                else
                {
                    mPanel.OnBeginDrag(ped, this.gameObject);

                    // SetDraggedPosition records the RectTransform under the pointer as the plane.
                    // The next line then resets the plane to this panel's own RectTransform, which
                    // later calls use whenever pointerEnter has no RectTransform.
                    Vector3 pos = SetDraggedPosition(ped);

                    m_DraggingPlane = transform as RectTransform;

                    mPanel.SetPos(pos);
                }
            }

            // Set even when mPanel is null, so OnApplicationPause can still end the drag.
            m_isDrag = true;
        }

        public void OnDrag(PointerEventData ped)
        {
            PlayerPanel player_panel = GetComponent<PlayerPanel>();
            if (player_panel == null || (player_panel != null && player_panel.m_Helper == null))
            {
                return;
            }
    
            if (m_routeToParent)
            {
                FindInterface.DoParentEventSystemHandler<IDragHandler>(this.transform, (parent) =>
                {
                    parent.OnDrag(ped);
                });
                return;
            }

            if (mPanel != null)
            {
                // SetPos runs before OnDrag, so mPanel already holds the new position when OnDrag
                // is called.
                mPanel.SetPos(SetDraggedPosition(ped));

                mPanel.OnDrag(ped, this.gameObject);
            }
        }

        public void OnEndDrag(PointerEventData ped)
        {
            PlayerPanel player_panel = GetComponent<PlayerPanel>();
            if (player_panel == null || (player_panel != null && player_panel.m_Helper == null))
            {
                return;
            }
    
            if (m_routeToParent)
            {
                FindInterface.DoParentEventSystemHandler<IEndDragHandler>(this.transform, (parent) =>
                {
                    parent.OnEndDrag(ped);
                });
                return;
            }

            if (mPanel != null)
            {
                mPanel.OnEndDrag(ped, this.gameObject);
            }

            m_isDrag = false;
        }
        
        /// <summary>
        /// Hover is forwarded regardless of the drag and click flags or the helper check.
        /// </summary>
        public void OnPointerEnter(PointerEventData ped)
        {
            if (mPanel != null)
            {
                mPanel.OnPointerEnter(ped, this.gameObject);
            }
        }

        public void OnPointerExit(PointerEventData ped)
        {
            if (mPanel != null)
            {
                mPanel.OnPointerExit(ped, this.gameObject);
            }
        }

        public void OnPointerClick(PointerEventData ped)
        {
            if(!m_clickable)
            {
                return;
            }

            // The PlayerPanel is looked up on the first click and then cached.
            if (m_player_panel == null)
            {
                m_player_panel = GetComponent<PlayerPanel>();
            }

            // 親に受け流さない
            if (mPanel != null && !m_routeToParent && m_player_panel != null && m_player_panel.m_Helper != null)
            {
                // Reached only when mPanel exists, the last drag start did not route to the
                // parent, and the panel has a helper.
                mPanel.OnClick(ped, this.gameObject);
            }
        }
        #endregion

        /// <summary>
        /// Restores the single saved value without changing it, so a second call in a row gives the
        /// same result.
        /// </summary>
        public static void StateBackDraggable()
        {
            m_draggable = m_preDraggable;
        }

        /// <summary>
        /// Returns the world-space point under the pointer on the current plane. It returns
        /// Vector3.zero when RectTransformUtility cannot project the screen position onto that
        /// plane.
        /// </summary>
        private Vector3 SetDraggedPosition(PointerEventData data)
        {
            // pointerを通知するだけで座標は帰ってこない為、upperparentを探して情報を保持しておく
            if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            {
                m_DraggingPlane = data.pointerEnter.transform as RectTransform;
            }

            Vector3 globalMousePos;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
            {
                return globalMousePos;
            }

            return Vector3.zero;
        }

        // アプリが一度でもPauseになった場合、強制的にドラッグを終了させる
        private void OnApplicationPause(bool pauseStatus)
        {

            // Acts only on resume (pauseStatus false) while a non-routed drag is active. It passes
            // null event data to OnEndDrag, which hands that null on to mPanel.OnEndDrag.
            if (pauseStatus == false && m_isDrag == true)
            {
                OnEndDrag(null);
            }

        }
    }
}
