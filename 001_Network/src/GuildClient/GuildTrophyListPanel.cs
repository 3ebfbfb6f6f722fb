// ギルド内情報用パネルスクリプト

using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

namespace GuildClient
{
    /// <summary>
    /// Exposes a name label, two count labels, ten image slots and a center message for other code
    /// to fill; this class sets none of them.
    /// </summary>
    public class GuildTrophyListPanel : MonoBehaviour
    {
        public Text eNameText;      // 火 〜
        public Text eNowNumText;    // 10
        public Text eAllNumText;    // 15
        /// <summary>
        /// The ten slots are separate fields, not an array, so adding another slot means declaring
        /// a new field and wiring it in the inspector.
        /// </summary>
        public RawImage eTrophy00;  //   トロフィー00
        public RawImage eTrophy01;  //   トロフィー01
        public RawImage eTrophy02;  //   トロフィー02
        public RawImage eTrophy03;  //   トロフィー03
        public RawImage eTrophy04;  //   トロフィー04
        public RawImage eTrophy05;  //   トロフィー05
        public RawImage eTrophy06;  //   トロフィー06
        public RawImage eTrophy07;  //   トロフィー07
        public RawImage eTrophy08;  //   トロフィー08
        public RawImage eTrophy09;  //   トロフィー09
        public Text eCenterText;    // 1人も達成していません

        private void OnApplicationQuit()
        {
            Destroy(this);
        }
    }
}
