// ギルド内情報用パネルスクリプト

using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

namespace GuildClient
{
    /// <summary>
    /// Holds inspector-assigned Text references; this class only declares them and never writes
    /// their text itself.
    /// </summary>
    public class GuildTrophyInfo : MonoBehaviour
    {
        public Text eTrophyNumText;
        public Text eInfoText;
        public Text eAchievementDateText;

        private void OnApplicationQuit()
        {
            Destroy(this);
        }
    }
}
