/*
 * Shows the union cup info screen as three tabs: cup info, union reward and individual reward,
 * each backed by its own web view. Init loads the URL data if needed and builds one URL per tab
 * from a type constant, the user's division and region, and the schedule id. It loads all three
 * pages up front and shows the first. Toggle handlers set the current tab and subtitle and show or
 * hide that tab's view. Update hides the current view while overlays such as the footer menu,
 * shop, dialogs or chat are up, shows it again afterwards, and refits margins when the tab
 * changes. Exit runs once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnionCupInfo : MonoBehaviour
{
    /// <summary>
    /// Values double as indexes into eWebViewPanels, e_WebViewRect, eLabelToggles and
    /// m_isLoadWebView. NUM is the tab count of 3, and INVALID means no tab has been chosen yet.
    /// </summary>
    private enum ButtonType
    {
        INVALID = -1,
        CUP_INFO = 0,

        UNION_REWARD,
        INDIVISUAL_REWARD,
        NUM,
    }

    public Text eTitleText;
    public Text eCupInfoButtonText;
    public Text eUnionRewardText;
    public Text eIndivisualRewardText;
    public Text eSubTitleText;

    public WebViewObject[] eWebViewPanels = null;
    public RectTransform[] e_WebViewRect = null;
    private int m_sceduleID = 0;

    public LabelToggle[] eLabelToggles = null;
    public Toggle eToggle = null;
    public Canvas eCanvas = null;

    private UnionCupDataManager.CallBackSceneChange m_callback = null;
    private ButtonType m_currentButton = ButtonType.INVALID;
    /// <summary>
    /// Compared with m_currentButton so that Update refits margins only once per tab change.
    /// </summary>
    private ButtonType m_oldButton = ButtonType.INVALID;

    private bool m_isExit = false;
    /// <summary>
    /// Set while Update has hidden the view for an overlay, so the view is shown again exactly once
    /// when the overlay goes away.
    /// </summary>
    private bool m_isWebviewClosed = false;

    /// <summary>
    /// One flag per tab, so each web view is initialised and loaded at most once.
    /// </summary>
    private bool[] m_isLoadWebView;

    public void Awake()
    {
        eTitleText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GAMEINFO"));
        eCupInfoButtonText.text = string.Format(TextDataManager.Change("MSG_GUILD_B_GAMESCHEDULE"));
        eUnionRewardText.text = string.Format(TextDataManager.Change("MSG_GUILD_B_UNIONPRIZE"));
        eIndivisualRewardText.text = string.Format(TextDataManager.Change("MSG_GUILD_B_INDIVUDUALAWARD"));

        m_isLoadWebView = new bool[(int)ButtonType.NUM];
        for (int i = 0; i < m_isLoadWebView.Length; i++)
        {
            m_isLoadWebView[i] = false;
        }
    }

    private void Update()
    {
        if (!DialogManager.mInstance.IsExistDialogAll)
        {
            BackButtonManager.Instance.BackButtonProc(this.gameObject);
        }

        MenuCommon menu_common = MenuCommon.Instance;
        if (menu_common.IsFooterMenuOpen() || menu_common.IsToTopScene() || DialogManager.mInstance.IsExistShopListDialog || DialogManager.mInstance.IsExistYoungProtectDialog || ChatWindow.IsOpened)
        {
            // A tab must be selected before its view can be indexed and hidden.
            if (m_currentButton > ButtonType.INVALID)
            {
                eWebViewPanels[(int)m_currentButton].SetVisibility(false);
                m_isWebviewClosed = true;
            }
        }
        else
        {
            // Only a view that was hidden by the overlay check above is shown again.
            if (m_isWebviewClosed)
            {
                eWebViewPanels[(int)m_currentButton].SetVisibility(true);
                m_isWebviewClosed = false;
            }
        }

        if (m_currentButton != m_oldButton)
        {
            if (m_currentButton > ButtonType.INVALID)
            {
                updateWebViewMargins(eWebViewPanels[(int)m_currentButton], e_WebViewRect[(int)m_currentButton]);
            }
            m_oldButton = m_currentButton;
        }
    }

    //webviewのURLをセットアップ
    private string setupUrl(int webview_type)
    {
        // The URL row is chosen by division, region group and web view type. An empty string is
        // returned when no row exists, and openWebView skips it.
        WebViewUrlData data = WebViewUrlDataManager.GetUrlFromUrlType(GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, webview_type, true);
        string url_string = string.Empty;
        if (data != null)
        {
            url_string = data.GetURL(m_sceduleID);
        }
        return url_string;
    }

    public void Init(
        int scedule_id,
        UnionCupDataManager.CallBackSceneChange call_back)
    {
        m_isExit = false;
        m_sceduleID = scedule_id;
        m_callback = call_back;
        if (!WebViewUrlDataManager.IsSetup())
        {
            WebViewUrlDataManager.Instance.Load();
        }

        // 戻るボタン設置
        BackButtonManager.Instance.AddList(this.gameObject, false);

        MenuCommon.Instance.SetOnButtonClickReturnCallback(OnClickBackButton);

        // Forcing the toggle off and then on makes its value-changed handlers run even if it was
        // already on, so the first tab gets selected.
        if (eToggle.isOn)
        {
            eToggle.isOn = false;
        }
        eToggle.isOn = true;

        // Indexes 0, 1 and 2 match CUP_INFO, UNION_REWARD and INDIVISUAL_REWARD.
        openWebView(setupUrl(GameConstantDataManager.Get("URL_WEBVIEW_TYPE_GUILD_CUP_INFO").intValue), 0);
        openWebView(setupUrl(GameConstantDataManager.Get("URL_WEBVIEW_TYPE_GUILD_CUP_AWARD").intValue), 1);
        openWebView(setupUrl(GameConstantDataManager.Get("URL_WEBVIEW_TYPE_GUILD_CUP_INDIVIDUAL_AWARD").intValue), 2);

        eWebViewPanels[0].SetVisibility(true);
    }
    public void OnClickBackButton()
    {
        Exit();

        if (m_callback != null)
        {
            m_callback.Invoke();
        }
    }
    public void Exit()
    {
        // Repeated calls do nothing. The flag also makes the tab handlers ignore toggle changes
        // fired while the screen closes, and Init clears it again.
        if (m_isExit)
        {
            return;
        }
        m_isExit = true;

        for (int i = 0; i < eWebViewPanels.Length; i++)
        {
            eWebViewPanels[i].SetVisibility(false);
            eWebViewPanels[i].gameObject.SetActive(false);
        }

        if (WebViewUrlDataManager.IsExistInstance)
        {
            WebViewUrlDataManager.Instance.Reset();
        }

        BackButtonManager.Instance.DeleteList(this.gameObject);

        this.gameObject.SetActive(false);
    }

    //UIが変更されたらUIの設定+表示設定も変える
    private void updateWebViewPanels(bool value)
    {
        // Called from a tab handler with the toggle's new value: true shows that tab's view, false
        // hides it.
        eLabelToggles[(int)m_currentButton].UpdateView();

        eWebViewPanels[(int)m_currentButton].gameObject.SetActive(value);
        eWebViewPanels[(int)m_currentButton].SetVisibility(value);
    }

    public void OnValueChangeCupInfo(bool value)
    {
        if (m_isExit)
        {
            return;
        }
        m_currentButton = ButtonType.CUP_INFO;

        eSubTitleText.text = eCupInfoButtonText.text;

        updateWebViewPanels(value);
    }
    
    public void OnClick()
    {
        Sound.PlayDecideSE();
    }

    public void OnValueChangeUnionReward(bool value)
    {
        if (m_isExit)
        {
            return;
        }
        m_currentButton = ButtonType.UNION_REWARD;

        eSubTitleText.text = eUnionRewardText.text;

        updateWebViewPanels(value);
    }

    public void OnValueChangeIndivisualReward(bool value)
    {
        if (m_isExit)
        {
            return;
        }
        m_currentButton = ButtonType.INDIVISUAL_REWARD;

        eSubTitleText.text = eIndivisualRewardText.text;

        updateWebViewPanels(value);
    }

    private void updateWebView(string url, int button_type)
    {
        // Empty URLs and indexes outside the tab range are ignored.
        if (!string.IsNullOrEmpty(url) && button_type > -1 && button_type < (int)ButtonType.NUM)
        {
            eWebViewPanels[button_type].LoadURL(url);
        }
    }

    //UIを作りだしてからの解像度を保つ為の設定
    private void updateWebViewMargins(WebViewObject wv, RectTransform rect)
    {
        if (wv == null)
        {
            return;
        }

        if (rect == null)
        {
            return;
        }

        // Both ratios end up as the smaller of the width and height scale. For example, a screen
        // twice the design width but 1.5 times its height gives 1.5 for both.
        float pc_ratio = (float)Screen.width / CommonParam.GAME_SCREEN_WIDTH;
        float ratio = (float)Screen.height / CommonParam.GAME_SCREEN_HEIGHT;

        if (pc_ratio < ratio)
        {
            ratio = pc_ratio;
        }

        if (pc_ratio > ratio)
        {
            pc_ratio = ratio;
        }

        // The rect's pivot is converted to screen pixels through the canvas camera and treated as
        // the centre. With pos.x 500, a scaled width of 400 and a screen width of 1200, left is
        // 300 and right is 1200 - 700 = 500.
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(eCanvas.worldCamera, rect.position);

        float width = rect.sizeDelta.x * pc_ratio;
        float half_width = width / 2.0f;
        float height = rect.sizeDelta.y * ratio;
        float half_height = height / 2.0f;

        int left = (int)(pos.x - half_width);
        int bottom = (int)(pos.y - half_height);
        int right = (int)(Screen.width - (pos.x + half_width));
        int top = (int)(Screen.height - (pos.y + half_height));

        wv.SetMargins(left, top, right, bottom);
    }

    private void openWebView(string url, int button_type)
    {
        // The tab is marked loaded before Init, so a second call for the same tab does nothing.
        // Init's message callback ignores every message.
        if (!string.IsNullOrEmpty(url) && button_type > -1 && button_type < (int)ButtonType.NUM && !m_isLoadWebView[button_type])
        {
            m_isLoadWebView[button_type] = true;
            eWebViewPanels[button_type].Init((msg) =>
            {
            }, true);

            updateWebView(url, button_type);
        }
    }
}
