/*
 * Calls SwitchEnable on the assigned PlayerPanel each time this object becomes enabled; eTarget
 * must be set, as it is not null-checked.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

namespace RentalPlayerSetting
{
    public class InnerPanelEnable : MonoBehaviour
    {
        public PlayerPanel eTarget;

        private void OnEnable()
        {
            eTarget.SwitchEnable();
        }

        private void OnStart()
        {
            eTarget.SwitchEnable();
        }
    }//class
}
