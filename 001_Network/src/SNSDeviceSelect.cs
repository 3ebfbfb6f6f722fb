/*
 * Builds and runs a pop-up list of radio-style choices for switching or linking an account.
 * SNSSelectButtonClick shows the panel, fills its three title texts, and creates one toggle row
 * per choice under the scroll content, all in a single ToggleGroup. It also registers this object
 * with BackButtonManager, so Update sends the device back key to SNSSelectCloseBtn. SNSSelectOk
 * and SNSPreparationSelectOk find the checked row, destroy all rows, hide the panel and pass
 * control by row index to another scene object. SNSSelectCloseBtn tears the rows down without
 * acting on any choice. All three index m_snsSelect, so SNSSelectButtonClick must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SNSDeviceSelect : MonoBehaviour
{
    public GameObject e_SnsSelectObject;    //!< SNS連携の中身Object追加（デバイス機能と排他制御）
    public TitleScene e_TitleSceneObject;   //!< 共通Objectのパスワードデバイス設定の為に追加
    public GameObject e_GroupObject; // ToggleGroupを設定します
    public SNSDeviceChange e_SnsDChange;    //!< Snsデバイス変更
    public TopScene e_TopSceneObject;       //!< 共通Objectのパスワードデバイス切り替え・設定の為に追加

    public SNSConnector e_SnsConnect;   //!< 互換Objectへの対応
    public Sprite e_IconFacebook;   //!< FacebookアイコンSprite

    [SerializeField]
    public RectTransform e_Snsprefab = null;
    // ScrollViewのContentを設定します
    public RectTransform e_Seleect_Contents = null;

    /// <summary>
    /// Holds the row instances built by SNSSelectButtonClick, at the same indexes as
    /// SnsSelectState; entries are set to null after Destroy so a later teardown skips them.
    /// </summary>
    private RectTransform[] m_snsSelect;
    private ToggleGroup m_toggleGroup;
    private GameObject m_iconObject;
    /// <summary>
    /// Number of rows built and the bound of every loop here. With 2, only rows 0 (password) and 1
    /// (Facebook) exist, so a selection only ever yields those two SnsSelectState values.
    /// </summary>
    private static int SNSSelectMax = 2;
    // 選択肢選択上限

    /** 選択肢情報テーブル名概要 */
    private enum SnsSelectState
    {
        /// <summary>
        /// These values double as row indexes: both confirm methods cast the index of the checked
        /// toggle straight to this enum.
        /// </summary>
        [Label("FB_SELECT_PASSWORD")]
        FB_SELECT_PASSWORD = 0,          // PASSWORD
        [Label("FB_SELECT_FACEBOOK")]
        FB_SELECT_FACEBOOK = 1,          // FACEBOOK
        [Label("FB_SELECT_TWITTER")]
        FB_SELECT_TWITTER = 2,          // TWITTER
        [Label("FB_SELECT_LINE")]
        FB_SELECT_LINE = 3,          // LINE
        [Label("FB_SELECT_GOOGLE")]
        FB_SELECT_GOOGLE = 4,          // GOOGLE
    };

    /// <summary>
    /// Text keys read by row index when rows are built; row 0 gets the ID-switch label and every
    /// other row the SNS-switch label.
    /// </summary>
    private static readonly string[] SNSSelectNameTbl =
    {
        "MSG_SNS_DCHANGE_S_01",          // ID切り替え
        "MSG_SNS_DCHANGE_S_02",          // SNS切り替え
        "MSG_SNS_DCHANGE_S_02",          // SNS切り替え
        "MSG_SNS_DCHANGE_S_02",          // SNS切り替え
        "MSG_SNS_DCHANGE_S_02",          // SNS切り替え
    };

    /** 選択肢情報テーブル */

    private static readonly int[] SNSSelectImageTbl =
    {
        0,          // Noneダミー
        1,          // Facebook
        2,
        3,
        4,
    };
    // ImageTbl
    /*---------------------------------------------------------------------------*/
    /*!
     * @brief  SNS関連ボタンが押されたら
     * @param  なし
     * @retval なし
     */
    /*---------------------------------------------------------------------------*/
    public void SNSSelectButtonClick()
    {
        // SNSの選択肢を表示
        if (e_SnsSelectObject != null)
        {
            e_SnsSelectObject.SetActive(true);
        }

        // UI文言初期化
        GameObject obj = GameObject.Find("SnsTitleText");
        // Each title text is found by a scene-wide name with GameObject.Find, which only sees
        // active objects, so these texts must exist and be active once e_SnsSelectObject is shown.
        string text = TextDataManager.Change("MSG_SNS_DCHANGE_02");
        Text uiText = obj.GetComponent<Text>();
        uiText.text = text;
        obj = GameObject.Find("SnsHelpText");
        text = TextDataManager.Change("MSG_SNS_DCHANGE_03");
        uiText = obj.GetComponent<Text>();
        uiText.text = text;
        obj = GameObject.Find("SnsScrollText");
        text = TextDataManager.Change("MSG_SNS_DCHANGE_04");
        uiText = obj.GetComponent<Text>();
        uiText.text = text;

        // Allocated again on every open, so the rows are rebuilt each time the panel is shown.
        m_snsSelect = new RectTransform[SNSSelectMax];

        // ToggleGroupコンポーネント取得
        m_toggleGroup = e_GroupObject.GetComponent<ToggleGroup>();

        for (int i = 0; i < SNSSelectMax; ++i)
        {
            // worldPositionStays is false, so each copy takes its layout from the scroll content
            // instead of keeping its world position.
            RectTransform prefab = Instantiate<RectTransform>(e_Snsprefab);
            prefab.SetParent(e_Seleect_Contents, false);
            string number = string.Empty + i;
            // The index suffix gives each row its own name; for a prefab named Row this yields
            // Row0 and Row1. The icon lookup below builds its path from this name to reach this
            // row's icon rather than another row's.
            prefab.name = e_Snsprefab.name + number;
            text = TextDataManager.Change(SNSSelectNameTbl[i]);
            Text display_name = prefab.GetComponentInChildren<Text>();
            display_name.text = string.Empty + text;
            Image itemImage;

            // アイコン設定
            string headObjectName = prefab.name + "/ToggleSelect/SelectIcon";

            m_iconObject = GameObject.Find(headObjectName);
            if (m_iconObject != null)
            {
                // Icon code 0 sets the image alpha to 0 so it is not visible, and code 1 puts the
                // Facebook sprite on it; any other code leaves the prefab's image as it is.
                switch (SNSSelectImageTbl[i])
                {
                    case 0:
                        itemImage = m_iconObject.GetComponent<Image>();
                        if (itemImage != null)
                        {
                            itemImage.color = new Color(255, 255, 255, 0);
                        }
                        break;
                    case 1:
                        itemImage = m_iconObject.GetComponent<Image>();
                        if (itemImage != null)
                        {
                            itemImage.sprite = e_IconFacebook;
                        }
                        break;
                }

            }

            // Toggleコンポーネント取得
            Toggle display_select = prefab.GetComponentInChildren<Toggle>();

            // Toggleグループに所属させます
            display_select.group = m_toggleGroup;

            // Toggleは初期状態はActiveにしない
            display_select.isOn = false;
            // Stored at its own index so the confirm methods can map a checked toggle back to
            // SnsSelectState.
            int num = i;
            m_snsSelect[num] = prefab;
        }
        // Registers this object so Update's BackButtonProc can route the back key here; the close
        // and confirm paths remove it again with DeleteList.
        BackButtonManager.Instance.AddList(gameObject, false);
    }

    void Update()
    {
        // Polled every frame with SNSSelectCloseBtn as the callback, so the back key acts like the
        // close button.
        BackButtonManager.Instance.BackButtonProc(gameObject, SNSSelectCloseBtn);
    }

    /*---------------------------------------------------------------------------*/
    /*!
     * @brief  SNS接続デバイスチェンジが押された
     * @param  なし
     * @retval なし
     */
    /*---------------------------------------------------------------------------*/
    public void SNSSelectOk()
    {
        // Stays -1 when no toggle is on. Every toggle starts off, so confirming before a choice
        // does nothing and leaves the panel open.
        int OnIndex = -1;
        // ラジオボタンがチェックされている番号を取得
        for (int i = 0; i < SNSSelectMax; ++i)
        {
            Toggle display_select = m_snsSelect[i].GetComponentInChildren<Toggle>();
            if (display_select.isOn)
            {
                OnIndex = i;
                break;
            }
        }

        if (OnIndex >= 0)
        {
            for (int i = 0; i < SNSSelectMax; ++i)
            {
                if (m_snsSelect[i] != null)
                {
                    Destroy(m_snsSelect[i].gameObject);
                    m_snsSelect[i] = null;
                }
            }
            if (e_SnsSelectObject != null)
            {
                e_SnsSelectObject.SetActive(false);
            }
            // Rows are destroyed and the panel hidden before this hand-off. Index 0 asks the title
            // scene for a password change, and index 1 starts the device change through
            // e_SnsDChange.
            switch ((SnsSelectState)OnIndex)
            {
                case SnsSelectState.FB_SELECT_PASSWORD:
                    e_TitleSceneObject.devicePasswordChange();
                    break;
                case SnsSelectState.FB_SELECT_FACEBOOK:
                    e_SnsDChange.SnsDeviceChangeStart();            // 機種変更（OSアカウント変更ではない場合）
                    break;
                case SnsSelectState.FB_SELECT_TWITTER:              // 対象なし
                    break;
                case SnsSelectState.FB_SELECT_LINE:                 // 対象なし
                    break;
                case SnsSelectState.FB_SELECT_GOOGLE:               // 対象なし
                    break;
                default:
                    break;
            }
            // The decide sound plays only once Sound reports that its data is loaded.
            if (Sound.mIsSoundLoad)
            {
                Sound.PlayDecideSE();
            }
            BackButtonManager.Instance.DeleteList(gameObject);
        }
    }

    /*---------------------------------------------------------------------------*/
    /*!
     * @brief  ×ボタンが押された
     * @param  なし
     * @retval なし
     */
    /*---------------------------------------------------------------------------*/
    public void SNSSelectCloseBtn()
    {
        // SNSの選択肢を非表示
        for (int i = 0; i < SNSSelectMax; ++i)
        {
            // Null entries are skipped, so closing after a confirm has already cleared the rows
            // only hides the panel and plays the cancel sound.
            if (m_snsSelect[i] != null)
            {
                Destroy(m_snsSelect[i].gameObject);
                m_snsSelect[i] = null;
            }
        }

        if (e_SnsSelectObject != null)
        {
            e_SnsSelectObject.SetActive(false);
        }
        if (Sound.mIsSoundLoad)
        {
            Sound.PlayCancelSE();
        }
        BackButtonManager.Instance.DeleteList(gameObject);
    }
    /// <summary>
    /// 選択肢決定（パスワード設定・Facebook連携）
    /// </summary>
    public void SNSPreparationSelectOk()
    {
        // Same scan as SNSSelectOk; this method differs only in where each choice is sent.
        int OnIndex = -1;
        // ラジオボタンがチェックされている番号を取得
        for (int i = 0; i < SNSSelectMax; ++i)
        {
            Toggle display_select = m_snsSelect[i].GetComponentInChildren<Toggle>();
            if (display_select.isOn)
            {
                OnIndex = i;
                break;
            }
        }

        if (OnIndex >= 0)
        {
            for (int i = 0; i < SNSSelectMax; ++i)
            {
                if (m_snsSelect[i] != null)
                {
                    Destroy(m_snsSelect[i].gameObject);
                    m_snsSelect[i] = null;
                }
            }

            if (e_SnsSelectObject)
            {
                e_SnsSelectObject.SetActive(false);
            }
            // The password choice opens the PassSetting object, but only when e_TopSceneObject is
            // assigned. The Facebook choice starts a login through e_SnsConnect.
            switch ((SnsSelectState)OnIndex)
            {
                case SnsSelectState.FB_SELECT_PASSWORD:
                    if (e_TopSceneObject != null)
                    {
                        PassSetting.CreateInstance();
                        // IsInstance is checked before the newly created instance is activated.
                        if (PassSetting.IsInstance)
                        {
                            PassSetting.Instance.gameObject.SetActive(true);
                        }
                    }
                    break;
                case SnsSelectState.FB_SELECT_FACEBOOK:
                    e_SnsConnect.SnsFacebookLoginButton();
                    break;
                case SnsSelectState.FB_SELECT_TWITTER:
                    break;
                case SnsSelectState.FB_SELECT_LINE:
                    break;
                case SnsSelectState.FB_SELECT_GOOGLE:
                    break;
                default:
                    break;
            }
            if (Sound.mIsSoundLoad)
            {
                Sound.PlayDecideSE();
            }
            BackButtonManager.Instance.DeleteList(gameObject);
        }
    }
}
