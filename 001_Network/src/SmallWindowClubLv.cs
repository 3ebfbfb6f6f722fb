/*
 * Shows a club-level progress popup that hides itself after a countdown or after an outside tap.
 * OpenView fills the texts and gauge from the current user's level and supporter count, arms the
 * countdown and activates the object. Update then ticks the countdown and closes the popup on any
 * new touch outside the eTouchArea collider. Reopening while it is visible only restarts the
 * countdown and leaves the texts as they were.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SmallWindowClubLv : MonoBehaviour
{
    public Text eTextPercent;
    public Text eTextLvUp;
    public Text eTextLvUpPoint;

    public Image eLvGageFront;

    private float m_timer;
    private float CLOSE_TIME_NUM = 5.0f;
    public GameObject eTouchArea;
    public Camera e_Camera;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            m_timer -= Time.deltaTime;
            if (m_timer < 0.0f)
            {
                gameObject.SetActive(false);
            }

            bool bTouch = false;
            Vector3 vTouchPos = Vector3.zero;

            //スマホ用
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    bTouch = true;
                    Touch Info = Input.GetTouch(0);
                    // Only the Began phase of the first touch counts, and it is converted to world
                    // space through e_Camera so it can be tested against 2D colliders.
                    vTouchPos = e_Camera.ScreenToWorldPoint(Info.position);
                }
            }
            if (bTouch)
            {
                // マウスクリックした場所のコライダーを取る
                Collider2D col = Physics2D.OverlapPoint(new Vector2(vTouchPos.x, vTouchPos.y));
                if (col != null)
                {
                    GameObject target = col.transform.gameObject;
                    // The match is by object name rather than reference, so a tap on any collider
                    // whose object shares eTouchArea's name keeps the popup open.
                    if (target.name == eTouchArea.name)
                    {
                        return;
                    }
                    else
                    {
                        // 閉じる
                        CloseView();
                    }
                }
                else
                {
                    // 閉じる
                    CloseView();
                }
            }
        }
    }

    public void OpenView()
    {
        if (!gameObject.activeInHierarchy)
        {
            int maxSupporterCnt = 0;
            Int64 nextSupporterCnt = 0;
            int LvPercent = 0;
            int lv = 0;
            // Without user data every value stays 0, so the popup shows 0 percent and an empty
            // gauge.
            if(GameStateManager.mUserData.mValue != null)
            {
                lv = GameStateManager.mUserData.mValue.level;
                maxSupporterCnt = ClubLevelDataManager.Get(lv).supporter_cnt;
                nextSupporterCnt = maxSupporterCnt - GameStateManager.mUserData.mValue.level_supporter_cnt;
                // Integer percentage of progress within the level: 30 of 120 supporters gives
                // 30*100/120 = 25, with 90 shown as still needed.
                LvPercent = GameStateManager.mUserData.mValue.level_supporter_cnt * 100 / maxSupporterCnt;
            }

            // テキストセット
            eTextPercent.text = string.Format(TextDataManager.Change("MSG_LEVELUP_T_001"), LvPercent);
            eTextLvUp.text = TextDataManager.Change("MSG_LEVELUP_T_002");
            eTextLvUpPoint.text = string.Format(TextDataManager.Change("MSG_LEVELUP_T_002_NUM"), nextSupporterCnt);

            // ゲージのなんかをやる
            float fillAmount = LvPercent / 100.0f;
            eLvGageFront.fillAmount = fillAmount;

            // タイマーセット
            m_timer = CLOSE_TIME_NUM;
            gameObject.SetActive(true);
        }
        else
        {
            // タイマーのリセットはかける
            m_timer = CLOSE_TIME_NUM;
        }

    }

    public void CloseView()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
}
