/*
 * Fills in one stat panel that has two layouts, one for field players and one for goalkeepers.
 * Awake collects each layout's child objects named "Param00", "Param01" and so on into an array
 * indexed by slot, converts the two number formats, shows the field layout (m_keeper starts false)
 * and caches the arrow's scale. After that, SetView picks the layout, and SetNumber, SetText and
 * GetParamNumber index into whichever array matches it. StartEnd reports that Awake has finished,
 * so callers such as ParameterLabel can wait for it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// パラメータセット用
/// </summary>
public class ParamSet : MonoBehaviour
{
    public StatusSet eParent;            // 親クラス
    public GameObject eField;            // フィールドプレイヤー
    public GameObject eKeeper;           // ゴールキーパー
    public string eBaseNumFormat;        // 基本値表記
    public string eBonusNumFormat;       // 追加値表記
    public GameObject e_Arrow;           // 矢印
    private GameObject[] eFieldPlayer;   // フィールドプレイヤー全体
    private GameObject[] eGoalKeeper;    // ゴールキーパー全体
    private string m_baseNumFormat;      // 基本値表記
    private string m_bonusNumFormat;     // 追加値表記
    /// <summary>
    /// Holds the arrow's scale, read in Awake; SetReverseArrow only flips the sign of x, so a zero
    /// x here never changes the arrow.
    /// </summary>
    private Vector3 m_ArrowScale = new Vector3(0.0f, 0.0f, 0.0f);

    private bool m_keeper;                     // GKか
    private bool m_startEnd;                   // Awakeで初期化済みか

    /// <summary>
    /// 初期化済みかプロパティ
    /// </summary>
    public bool StartEnd
    {
        get { return m_startEnd; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // パラメータ設定
        if (eParent != null)
        {
            int n = eParent.mFiledList.Length;
            int nn = eParent.mKeeperList.Length;
            eFieldPlayer = new GameObject[n];
            eGoalKeeper = new GameObject[nn];

            // パラメータを分析
            const string format = "Param{0:D2}";
            // Each slot is found by name, not by child order, so a missing name leaves a null
            // entry at that index.
            Transform a = eField.gameObject.transform;
            int m = a.childCount;
            eFieldPlayer = new GameObject[m];
            for (int i = 0; i < m; ++i )
            {
                // With i = 3, "Param{0:D2}" gives "Param03".
                string str = string.Format(format, i);
                Transform t = a.Find(str);
                if (t != null)
                {
                    eFieldPlayer[i] = t.gameObject;
                }
            }
            a = eKeeper.gameObject.transform;
            m = a.childCount;
            eGoalKeeper = new GameObject[m];
            for (int i = 0; i < a.childCount; ++i)
            {
                string str = string.Format(format, i);
                Transform t = a.Find(str);
                if (t != null)
                {
                    eGoalKeeper[i] = t.gameObject;
                }
            }

            // Both formats go through TextDataManager.Change once and are passed to every
            // ParamNumber.SetNumber call.
            if (eBaseNumFormat != null)
            {
                m_baseNumFormat = TextDataManager.Change(eBaseNumFormat);
            }
            if (eBonusNumFormat != null)
            {
                m_bonusNumFormat = TextDataManager.Change(eBonusNumFormat);
            }
        }
        // 表示
        SetView(m_keeper);

        // Set after SetView, so StartEnd turns true only once a layout has been chosen.
        m_startEnd = true;
        // 矢印の大きさ
        if (e_Arrow != null)
        {
            m_ArrowScale = e_Arrow.GetComponent<RectTransform>().localScale;
        }
    }

    /// <summary>
    /// 数値を設定する
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_basic"></param>
    /// <param name="_add"></param>
    /// <param name="_show"></param>
    public void SetNumber( int _id, string _basic, string _add, ParamNumber.Show _show = ParamNumber.Show.ALL )
    {
        GameObject[] p;
        // The array comes from the layout set by the last SetView, so a keeper caller must call
        // SetView(true) before writing slots.
        if (m_keeper) { p = eGoalKeeper; } else { p = eFieldPlayer; }
        if (_id < 0 || _id >= p.Length)
        {
            return;
        }
        // A slot without a ParamNumber component is left as it is.
        ParamNumber param = p[_id].GetComponent<ParamNumber>();
        if (param != null)
        {
            param.SetNumber(_basic, _add, m_baseNumFormat, m_bonusNumFormat, _show);
        }
    }

    public void SetText( int _id, string _label )
    {
        GameObject[] p;
        if (m_keeper) { p = eGoalKeeper; } else { p = eFieldPlayer; }
        if (_id < 0 || _id >= p.Length)
        {
            return;
        }
        Text param_text = p[_id].GetComponent<Text>();
        if (param_text != null)
        {
            param_text.text = _label;
        }
    }

    /// <summary>
    /// ゴールキーパーかどうかを設定して画面表示を更新する
    /// </summary>
    /// <param name="_keeper"></param>
    public void SetView(bool _keeper)
    {
        // This flag changes which array the slot id indexes, not just which panel is visible.
        m_keeper = _keeper;
        eKeeper.SetActive(_keeper);
        eField.SetActive(!_keeper);
    }

    /// <summary>
    /// パラメータナンバーの取得
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public ParamNumber GetParamNumber( int _id )
    {
        GameObject[] p;
        if (m_keeper) { p = eGoalKeeper; } else { p = eFieldPlayer; }
        // There is no range check here, unlike SetNumber and SetText, so _id must be a valid index
        // into the active array.
        return p[_id].GetComponent<ParamNumber>();
    }

    /// <summary>
    /// 矢印を反転するか
    /// </summary>
    public void SetReverseArrow( bool _flag )
    {
        if( e_Arrow != null )
        {
            // A true flag makes x negative and false makes it positive; with x = 1 and true, x
            // becomes -1 and is written back, while a second true call does nothing.
            if( _flag == true && m_ArrowScale.x > 0.0f
                || _flag == false && m_ArrowScale.x < 0.0f)
            {
                m_ArrowScale.x *= -1.0f;
                e_Arrow.GetComponent<RectTransform>().localScale = m_ArrowScale;
            }
        }
    }
}
