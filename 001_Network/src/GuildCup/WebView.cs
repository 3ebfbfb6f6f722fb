/*
 * Unity component that shows the main camera and hides the front camera when enabled, and destroys
 * itself when the application quits.
 */
using UnityEngine;
namespace GuildCup
{
    public class WebView : MonoBehaviour

    {
        public GuildEventScene eGuildEvent;
        public Camera eMainCamera;
        public Camera eFrontCamera;

        public void OnApplicationQuit()
        {
            Destroy(this);
        }

        public void OnEnable()
        {
            eMainCamera.gameObject.SetActive(true);
            eFrontCamera.gameObject.SetActive(false);
        }
    }
}
