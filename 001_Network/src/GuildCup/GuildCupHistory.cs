/*
 * Sets up the guild cup history screen: each time it is enabled it turns the main camera on and
 * the front camera off, and Init hands two optional callbacks to the left and right rotate panel
 * buttons, both tagged with the HISTORY menu and their own side. The component destroys itself on
 * application quit.
 */
using UnityEngine;

namespace GuildCup
{
    /// <summary>
    /// ギルドカップ履歴.
    /// </summary>
    public class GuildCupHistory : MonoBehaviour
    {
        public GuildEventScene eGuildEvent;     // ギルド親シーン.
        public Camera eMainCamera;              // 通常カメラ.
        public Camera eFrontCamera;             // 最前面カメラ.

        // 回転ボタン.
        public GuidlCupPanelButton eLeftPanel;  // 左.
        public GuidlCupPanelButton eRightPanel; // 右.

        /// <summary>
        /// アプリケーション終了.
        /// </summary>
        void OnApplicationQuit()
        {
            Destroy(this);
        }

        void OnEnable()
        {
            eMainCamera.gameObject.SetActive(true);
            eFrontCamera.gameObject.SetActive(false);
        }

        public void Init(GuidlCupPanelButton.Callback left = null, GuidlCupPanelButton.Callback right = null)
        {
            eLeftPanel.Init(GuidlCupPanelButton.MENU.HISTORY, GuidlCupPanelButton.SIDE.LEFT, left);
            eRightPanel.Init(GuidlCupPanelButton.MENU.HISTORY, GuidlCupPanelButton.SIDE.RIGHT, right);
        }
    }
}
