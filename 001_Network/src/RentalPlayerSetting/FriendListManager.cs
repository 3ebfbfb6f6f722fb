/*
 * Init forwards to eDragPanel.InitLink when a drag component is assigned, and does nothing
 * otherwise.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;


namespace RentalPlayerSetting
{
    public class FriendListManager : MonoBehaviour
    {
        public DragBase eDragPanel;

        public void Init()
        {
            if (eDragPanel != null)
            {
                eDragPanel.InitLink();
            }
        }
    }//class
}
