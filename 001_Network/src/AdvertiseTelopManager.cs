using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;



/// <summary>
/// Drives a scrolling ticker text through a per-frame state machine. The owner calls PreInit once,
/// Init to load the ticker lines for the user's division, CreateMessage to build the play order,
/// and StartAdvertiseTelop to begin. After that, UpdateAdvertiseTelop must be called every frame:
/// it plays the "In" animation, waits, scrolls the text left past its own width, then loads the
/// next line. When the list runs out, the order is rebuilt with the random lines reshuffled.
/// </summary>
[System.Serializable]
public class AdvertiseTelopManager
{
    public Text e_TelopText;
    public Animator e_advertiseTelopAnim;
    public AnimationControler e_advertiseTelopAnimCtrl;

    public TelopManagerConstParam m_telopManagerConstParam = new TelopManagerConstParam();

    /// <summary>
    /// Current phase, moving NONE, INIT, IN, WAIT, MOVE, NEXT_SETTING and back to INIT;
    /// EndAdvertiseTelop returns it to NONE.
    /// </summary>
    private TelopManagerConstParam.STATE                m_state = TelopManagerConstParam.STATE.NONE;

    private int                                     m_index = 0;
    /// <summary>
    /// The line count from the last CreateMessage; StartAdvertiseTelop refuses indexes at or above
    /// it.
    /// </summary>
    private int                                     m_indexMaxNum = 0;

    /// <summary> セリフを格納するリスト </summary>
    private List<string> m_messages = new List<string>();

    /// <summary> ランダムセリフリスト </summary>
    private List<string> m_str_random_list = new List<string>();
    /// <summary> 常設セリフリスト </summary>
    private List<string> m_str_order_list = new List<string>();


    private float                                   m_waitTime;
    private float                                   m_endPosX;

    /// <summary>
    /// The text's resting position from PreInit, restored before each line and on end.
    /// </summary>
    private Vector2                                 m_default_pos;



    /// <summary>
    /// 初回一度のみ
    /// </summary>
    public void PreInit()
    {
        m_default_pos = e_TelopText.rectTransform.anchoredPosition;
    }


    /// <summary>
    /// テロップスクロール用の初期化
    /// </summary>
    public void Init()
	{
        m_state = TelopManagerConstParam.STATE.NONE;

        m_index = 0;

        // ユーザデータからテロップ情報を取得する
        m_str_random_list.Clear();
        // Both lists stay empty when there is no user data, which leaves CreateMessage with no
        // lines.
        m_str_order_list.Clear();

        UserData userData = GameStateManager.mUserData.mValue;
        
        if (userData != null)
        {
            AdvertiseTextDataManager.GetMessageDataList(userData.division_id, ref m_str_random_list, ref m_str_order_list);
        }

        e_TelopText.rectTransform.anchoredPosition = m_default_pos;
	}

    /// <summary>
    /// 表示用のテロップを作成する
    /// </summary>
    public void CreateMessage()
    {
        m_messages.Clear();

        // 常設文言を先に登録しておく
        foreach (string str in m_str_order_list)
        {
            m_messages.Add(str);
        }

        // アバウトさんテキスト適用 ランダムセリフをシャッフルして適用する
        List<string> random_list = new List<string>(m_str_random_list);
        // Draws a random remaining index and removes it each time, so each random line appears
        // exactly once, in shuffled order, after all the fixed lines.
        while (random_list.Count > 0)
        {
            int index = Random.Range(0, random_list.Count);
            m_messages.Add(random_list[index]);
            random_list.RemoveAt(index);
        }

        m_indexMaxNum = m_messages.Count;
    }

    public void StartAdvertiseTelop(int index)
    {
        // Until CreateMessage has run, the count is 0, so this returns and the state stays as it
        // was.
        if(index >= m_indexMaxNum)
        {
            return;
        }

        m_state = TelopManagerConstParam.STATE.INIT;

        e_TelopText.text = StringTagAnalyzer.TagAnalyze(m_messages[index]);
        e_TelopText.rectTransform.anchoredPosition = m_default_pos;
        m_index = index;
    }

    public void UpdateAdvertiseTelop()
    {
        switch(m_state)
        {
            case TelopManagerConstParam.STATE.NONE:
                break;

            case TelopManagerConstParam.STATE.INIT:
                InitAdvertiseTelop();
                break;

            case TelopManagerConstParam.STATE.IN:
                if(e_advertiseTelopAnimCtrl.m_IsFinish)
                {
                    e_advertiseTelopAnim.Play("Wait");
                    m_waitTime = m_telopManagerConstParam.TELOP_WAIT_TIME;
                    m_state = TelopManagerConstParam.STATE.WAIT;
                }
                break;

            case TelopManagerConstParam.STATE.WAIT:
                // The timer starts at TELOP_WAIT_TIME and loses TELOP_WAIT_TIME per second, so the
                // wait lasts about one second whatever that value is.
                m_waitTime -= m_telopManagerConstParam.TELOP_WAIT_TIME * Time.deltaTime;
                if(m_waitTime < 0.0f)
                {
                    m_state = TelopManagerConstParam.STATE.MOVE;
                    // The animator is turned off before the text is moved by hand, and is turned
                    // on again in InitAdvertiseTelop and EndAdvertiseTelop.
                    e_advertiseTelopAnim.enabled = false;
                }
                break;

            case TelopManagerConstParam.STATE.MOVE:
                // The end check runs before the move, so the text takes one more step after it
                // passes m_endPosX.
                if(e_TelopText.rectTransform.anchoredPosition.x < m_endPosX)
                {
                    m_state = TelopManagerConstParam.STATE.NEXT_SETTING;
                }
                e_TelopText.rectTransform.anchoredPosition -= Vector2.right * m_telopManagerConstParam.TELOP_MOVE_WIDTH * Time.deltaTime;
                break;

            case TelopManagerConstParam.STATE.NEXT_SETTING:
                m_index++;
                // After the last line, the order is rebuilt and play restarts from 0. With no
                // lines at all, StartAdvertiseTelop returns, so the state stays NEXT_SETTING and
                // this branch runs again every frame.
                if (m_index >= m_indexMaxNum)
                {
                    CreateMessage();
                    m_index = 0;
                }

                StartAdvertiseTelop(m_index);
                break;
        }
    }

    public void InitAdvertiseTelop()
    {
        m_state = TelopManagerConstParam.STATE.IN;
        // The scroll ends once the text has moved left by its own width plus the margin; for
        // example, width 400 and margin 50 give -450.
        m_endPosX = -(e_TelopText.rectTransform.sizeDelta.x + m_telopManagerConstParam.TELOP_MARGIN_OFFSET_END);

        e_advertiseTelopAnim.enabled = true;
        e_advertiseTelopAnim.Play("In");
        e_advertiseTelopAnimCtrl.m_IsFinish = false;
    }

    public void EndAdvertiseTelop()
    {
        m_state = TelopManagerConstParam.STATE.NONE;
        e_advertiseTelopAnim.enabled = true;
        e_advertiseTelopAnim.Play("Normal");
        e_TelopText.rectTransform.anchoredPosition = m_default_pos;
    }
}
