/*
 * Builds one tab of the ranking detail dialog: either a single message with the row panel hidden,
 * or one row per string, instantiated from a prefab under the content panel. The list Init
 * destroys rows left from an earlier call and adds the new rows through AddParam, which sums their
 * heights. When eAutoResize is set, it then sizes the content panel, the background and the layout
 * element from that total. The dialog reads eTabLayout.minHeight to size its scroll content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Arena {
    /// <summary>
    /// ランキング情報表示ダイアログのタブの内容を作成するコンポーネント
    /// </summary>
    public class ArenaRankingDetailDialogTab : MonoBehaviour {

        #region 設定データ
        //リストの（全体の）上・下部にくっつくべき高さ
        public int eTopHeight = 2;
        public int eBottomHeight = 10;

        /// <summary>
        /// Added only to the layout element's minHeight, not to the background size.
        /// </summary>
        public int eBottomPadding = 10; //グループの最下部になんかかませる

        public ArenaRankingDetailTabItem eItemPrefab; //行の要素プレハブ
        public RectTransform eBgTrans; //タブ背景自体
        public RectTransform eContentsPanelTrans;  //内容が含まれるパネル
        public VerticalLayoutGroup eContentGroup; //バーチカルグループ本体
        public LayoutElement eTabLayout; //レイアウトの要素コンポーネント

        public bool eAutoResize = false;    //伸長リサイズを自働で行うかどうか

        public Text eNothingText;   //何もないときのテキスト
        #endregion

        #region 生成物管理
        private float m_totalHeight = 0;
        /// <summary>
        /// Rows created through AddObject; they are destroyed and cleared at the next list Init.
        /// </summary>
        private List<GameObject> m_objectList = new List<GameObject>();
        #endregion

        /// <summary>
        /// 項目がない時の初期化
        /// </summary>
        public void Init(string nothingMsg) {
            //内容物パネルを非アクティブにし、「何もない」を出す
            eNothingText.gameObject.SetActive(true);
            eContentsPanelTrans.gameObject.SetActive(false);
            // The layout height isn't changed here, so the tab keeps whatever minHeight it had
            // before.
            eNothingText.text = nothingMsg;
        }

        /// <summary>
        /// リスト初期化
        /// </summary>
        /// <param name="limitList"></param>
        public void Init(List<string> limitList)
        {
            //「何もない」を隠し、内容物パネルをアクティブにする
            eNothingText.gameObject.SetActive(false);
            eContentsPanelTrans.gameObject.SetActive(true);

                       //なくなるレイアウトからデータを登録し直すので、一階該当するデータを削除しデータを初期化しておく。
            //データ削除
            m_totalHeight = 0;
            
            //何かあったら空にする
            if (m_objectList.Count > 0) {
                for (int i = 0; i < m_objectList.Count; i++) {
                    Destroy(m_objectList[i]);
                }
                // Heights then restart from zero. For example, three rows of 40 with spacing 5
                // total 3*40 + 2*5 = 130, so with the default settings the background is 142 and
                // minHeight is 152. The dialog passes only non-empty lists.
                m_objectList.Clear();
            }

            //項目リストからタブ生成してゆく
            for (int i = 0; i < limitList.Count; i++) {
                //項目作製
                AddParam(limitList[i]);
            }

            //間のスペースのぶんを足してあげる
            m_totalHeight += (limitList.Count - 1) * eContentGroup.spacing;

            //自動リサイズが行われたら
            if (eAutoResize) {
                //内容の高さを変更
                eContentsPanelTrans.sizeDelta = new Vector2(0, m_totalHeight);
                //全体の高さを変更
                eBgTrans.sizeDelta = new Vector2(0, m_totalHeight + eTopHeight + eBottomHeight);
                //要素の個別高さ要素を変更
                eTabLayout.minHeight = m_totalHeight + eTopHeight + eBottomHeight + eBottomPadding;
            }
        }

        /// <summary>
        /// 項目追加
        /// </summary>
        public void AddParam(string param)
        {
            //項目追加
            ArenaRankingDetailTabItem item = AddObjectPrefab(eItemPrefab);
            //項目のパラメータを入れる
            item.SetParam(param);
            //トータル高さ要素を追加
            m_totalHeight += item.GetHeight();
        }

        public ArenaRankingDetailTabItem AddObjectPrefab(ArenaRankingDetailTabItem prefab)
        {
            // The copy is activated and then reparented, so it shows under the content panel
            // whatever the prefab's own active state is.
            ArenaRankingDetailTabItem item = Instantiate<ArenaRankingDetailTabItem>(prefab);
            item.gameObject.SetActive(true);
            AddObject(item.gameObject);
            return item;
        }

        /// <summary>
        /// Restores the object's localScale after SetParent, which by default adjusts it to keep
        /// world scale, and records the object so the next list Init can destroy it.
        /// </summary>
        public void AddObject(GameObject obj)
        {
            //スケールを反映する前の値をとっておく
            var scale = obj.transform.localScale;
            //親の乗り換え
            obj.transform.SetParent(eContentsPanelTrans);
            //元のオブジェクトの情報を言って移すlocalScale補正を、スケール要素を無理やり再挿入して直す
            obj.transform.localScale = scale;
            m_objectList.Add(obj);
        }
    }
}
