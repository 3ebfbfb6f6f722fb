/*
 * One row of a ranking detail tab: SetParam puts the text in its label, and GetHeight returns the
 * row's layout minHeight truncated to an int (42.7 gives 42), which the tab adds to its total
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Arena {
    /// <summary>
    /// ランキング情報表示ダイアログの制限値のタブの個別要素
    /// </summary>
    public class ArenaRankingDetailTabItem : MonoBehaviour {

        #region 外部参照データ
        public Text eLimitText; //制限値のテキスト
        public LayoutElement eLayout; //レイアウト本体
        #endregion

        #region データ設定メソッド

        //要素セット
        public void SetParam(string param)
        {
            eLimitText.text = param;
        }

        public int GetHeight()
        {
            return (int)eLayout.minHeight;
        }

        #endregion
    }
}
