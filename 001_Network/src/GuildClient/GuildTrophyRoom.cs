// ギルド内情報用パネルスクリプト

using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

namespace GuildClient
{
    public class GuildTrophyRoom : MonoBehaviour
    {
        public GuildScene     eGuildScene;      // ギルドシーン
        public GuildSearch    eGuildSearch;     // ギルド検索
        public CampaignTelopScroll    eCampaign;  // キャンペーンテロップ
        public Text           eNowNumText;      // 習得しているトロフィーの種類数
        public Text           eAllNumText;      // トロフィーの全種類数
        public Button         eBtnActiveLog;    // アクティブ率ボタン
        public GameObject     eTrophyPanelObject; // トロフィー一覧パネル

        // 他言語対応
        // タイトルテキスト
        public Text eTitleText;
        // 履歴保有トロフィー
        public Text eTrophyText;
        // 他言語対応
        // アクティブ率表示ボタン
        public Text eBtnActiveLogText;        

        private void OnApplicationQuit()
        {
            Destroy(this);
        }

        /// <summary>
        /// Localizes labels on every enable, so the text is refreshed each time this room becomes
        /// active, not just once.
        /// </summary>
        private void OnEnable()
        {
            localize();
        }

        /*
         * 他言語対応
         * 各言語用に変換
         */
        private void localize()
        {
            // Each key is passed to TextDataManager.Change and the returned string replaces the
            // label's text.
            eTrophyText.text = TextDataManager.Change("MSG_GUILD_T_TROPHYROOMNUM");
            eBtnActiveLogText.text = TextDataManager.Change("MSG_GUILD_B_ACTLOG");
        }
        

        // アクティブ率表示ボタン
        public void ClickActiveLog()
        {
            // Routes the click to the search panel when that panel's own active flag is set,
            // otherwise to the guild scene, so one button serves both contexts; activeSelf ignores
            // whether parent objects are active.
            if (eGuildSearch.gameObject.activeSelf == true)
            {
                eGuildSearch.ClickActiveLog();
            }
            else
            {
                eGuildScene.ClickActiveLog();
            }
        }
    }
}
