/*
 * Shows a popup with the time until match points fully recover and the time until the next single
 * recovery, hiding it after a countdown or an outside tap. OpenView sets the labels, stores the
 * cost type, arms the countdown and calls UpdateString, which refreshes both RemainingTime
 * displays and also activates the object. While the popup is active, Update refreshes the times
 * every frame, ticks the countdown and closes on a new touch outside the eTouchArea collider.
 * Reopening while it is visible only restarts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallWindowCost : MonoBehaviour
{
    /* プリバイ用 通常日課練は回復無し */
    private enum CostType
    {
        /// <summary>
        /// Marked obsolete as an error, so code that names TRAINING will not compile, but the value
        /// 0 can still arrive through the int cast in OpenView.
        /// </summary>
        [System.Obsolete("Deprecated. Don't use this.", true)]
        TRAINING = 0,   // 日課練
        GAME = 1,       // ゲーム
    };

    public Text eAllRecover;
    public Text eOneRecover;

    public RemainingTime eAllRecoverRemainTime;
    public RemainingTime eOneRecoverRemainTime;

    private float m_timer;
    private CostType m_type = CostType.GAME;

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
            UpdateString();
            // This runs after UpdateString's activation, so an expired countdown still hides the
            // popup in the same frame.
            m_timer -= Time.deltaTime;
            if(m_timer < 0.0f)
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
                    // The comparison is by name, so any collider object that shares eTouchArea's
                    // name keeps the popup open.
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

    private void UpdateString()
    {
        int allTime = 0;
        int oneTime = 0;

        // Only GAME has a case, so any other type leaves both times at 0.
        switch (m_type)
        {
            case CostType.GAME:

                if (GameStateManager.mUserData.mValue != null)
                {
                    // プリバイのため、どちらも同じ値
                    allTime = GameStateManager.mUserData.mValue.seconds_to_recover_match_point; /* player_suply_request＞seconds_to_recover_match_point */
                    oneTime = GameStateManager.GetOneHealSec(); /* 1分ごとは一定でHBMLに直接記載している */
                }
                break;
        }

        // UpdateStringの度にアルファ解除が入ると面倒くさいので、初期化時にアルファ解除したほうがよさそうね
        // （念の為入れているだけっぽい）
        eAllRecoverRemainTime.SetTypeAndColor(Color.black, RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.NONE);
        eAllRecoverRemainTime.SetTimeSpan(allTime);
        eOneRecoverRemainTime.SetTypeAndColor(Color.black, RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.NONE);
        eOneRecoverRemainTime.SetTimeSpan(oneTime);

        // OpenView relies on this activation to make the popup visible; when the popup is already
        // active it changes nothing.
        gameObject.SetActive(true);
    }

    public void OpenView(int type)
    {
        if (!gameObject.activeInHierarchy)
        {

            eAllRecover.text = TextDataManager.Change("MSG_REGENE_T_001");
            eOneRecover.text = TextDataManager.Change("MSG_REGENE_T_002");

            // タイプセット
            m_type = (CostType)type;
            // タイマーセット
            m_timer = CLOSE_TIME_NUM;

            // Updateメソッドで書いてみる
            UpdateString();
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
