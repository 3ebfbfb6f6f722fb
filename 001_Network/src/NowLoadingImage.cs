/*
 * Shows a full-screen loading overlay that persists across scene loads and keeps a single
 * instance, created on first access from a Resources prefab. Callers show it with Enable and hide
 * it with Disable. Disable either closes at once or starts a fade-out; Update then waits for the
 * fade-out to end, starts a fade-in, fires a one-shot callback and closes. In tips mode, Enable
 * fetches a randomized tip list and each new touch shows the next tip. close turns tips mode off,
 * so it has to be set again before each showing.
 */
using UnityEngine;
using UnityEngine.UI;
using ApplicationExtensionMethods;
public class NowLoadingImage : MonoBehaviour
{
    /// <summary>
    /// Set by Awake of the first instance, and later instances destroy themselves, so the getter's
    /// Instantiate only takes effect through that Awake.
    /// </summary>
    private static NowLoadingImage m_instance;
    private static readonly string PREFAB_NAME = "Common/NowLoadingImage/NowLoadingImageTips";

	public GameObject		e_rootObject;
    private GameObject m_percentTextObj;
    private Text m_percentText;
    /// <summary>
    /// True from Disable until close runs; while it is set, Update waits for the fade-out instead
    /// of handling tips.
    /// </summary>
    private bool m_disable;

    public ImageLocalize    eBgImageLocalize;
    public RawImage eBgTexture;
    public Texture eDefaultTexture;
    public Texture eTipsTexture;

    public Text eNowLoadingText;

    public GameObject eSecretaryObj;
    public Text eTextTipsTitle;
    public Text eTextTips;

    public delegate void CallbackFadeInTiming();

    private bool m_tips;
    /// <summary>
    /// Index of the next tip to show in m_tips_list; Init resets it to 0 on each Enable.
    /// </summary>
    private int m_last_tips_no;
    /// <summary>
    /// Tip category passed to GetDataRandomList; Awake starts it at 3, and SetTipsType can replace
    /// it before Enable.
    /// </summary>
    private int m_tips_type;
    private TipsData[] m_tips_list;

    public GameObject eLogoObject;

    private CallbackFadeInTiming m_callbackFadeInTiming;

    public void SetFadeInTimingCallback(CallbackFadeInTiming callback)
    {
	    m_callbackFadeInTiming = callback;
    }

    public static NowLoadingImage Instance
    {
        get
        {
            // Instantiating the prefab runs its Awake, which assigns m_instance before the return
            // below.
            if (m_instance == null)
			{
				Object resource = Resources.Load (PREFAB_NAME);
				Instantiate (resource);
            }
            return m_instance;
        }
    }

    // Awake
    void Awake ()
    {
        // インスタンスが生成済みの場合は、自身を削除
        if (m_instance != null)
		{
			Destroy (gameObject);
			return;
        }
		DontDestroyOnLoad (gameObject);
        m_instance = this;
        m_percentTextObj = e_rootObject.transform.Find("CanvasOBJ/SafeArea/PercentText").gameObject;
        m_percentText = m_percentTextObj.GetComponent<Text>();
        m_disable = false;
        m_tips = false;
        m_tips_type = 3;
        Init();
        CommonObject.Instance.Attach(this.gameObject);

        // 停止
        this.e_rootObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (m_disable)
        {
            // Reached only after Disable(true): once its 0.25 s fade-out finishes, a fade-in
            // starts, the stored callback runs once and is cleared, and close hides the overlay.
            if (!Fader.Instance.IsFade())
            {
                Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);

                if (m_callbackFadeInTiming != null)
                {
                    m_callbackFadeInTiming();
                    m_callbackFadeInTiming = null;
                }
                
                close();
            }
        }
        else if (m_tips)
        {
            // Only the Began phase of the first touch counts, so a held finger advances the tips
            // once, not every frame.
            if (IsTouchBegan())
            {
                TipsProc();
            }
        }
    }
    /// <summary>
    /// アプリケーション終了時
    /// </summary>
    void OnApplicationQuit()
    {
        m_instance = null;
        Destroy(this);
    }
    private void Init()
    {
        // 初期化
        m_last_tips_no = 0;

        if (eTextTipsTitle != null)
        {
            eTextTipsTitle.text = TextDataManager.Change("MSG_LOADING_T_TITLE");
        }

        if (eNowLoadingText != null)
        {
            eNowLoadingText.text = TextDataManager.Change("MSG_LOADING_T_LOAD");
        }
    }
    /// <summary>
    /// 状態の取得
    /// </summary>
    public bool IsEnable()
    {
        return this.e_rootObject.activeSelf;
    }
    /// <summary>
    /// 起動
    /// </summary>
    public void Enable()
    {
        // Does nothing if already shown, so repeated calls neither register again with
        // BackButtonManager nor reshuffle the tips.
        if (!this.e_rootObject.activeSelf)
        {
            this.e_rootObject.SetActive(true);
            m_disable = false;
            BackButtonManager.Instance.AddList(this.gameObject);
            Init();

            // m_tips must already be set through SetTipsActive(true); otherwise the logo is shown
            // and the secretary object hidden.
            if (m_tips)
            {
                if (eLogoObject != null)
                {
                    eLogoObject.SetActive(false);
                }

                if(TipsDataManager.Count == 0)
                {
                    TipsDataManager.Instance.Load(-1);
                }

                if (eSecretaryObj != null)
                {
                    eSecretaryObj.SetActive(true);
                }

                // A fresh random list is fetched on each showing, and TipsProc shows its first
                // entry because Init has just reset the index.
                m_tips_list = TipsDataManager.GetDataRandomList(m_tips_type);

                TipsProc();
            }
            else
            {
                if (eLogoObject != null)
                {
                    eLogoObject.SetActive(true);
                }
                
                if (eSecretaryObj != null)
                {
                    eSecretaryObj.SetActive(false);
                }
            }

            GameStateManager.GetInstance().SetLoadingCircle(false);
            DialogManager.mInstance.SetLoadingCircleActive(false);

            // The background's parent is expected to carry a CanvasScaler, which is set up again
            // on every showing.
            GameObject go = eBgTexture.transform.parent.gameObject;
            CanvasScaler scaler = go.GetComponent<CanvasScaler>();
            scaler.SetUpCanvasScale();
        }
    }
    /// <summary>
    /// 停止
    /// </summary>
    public void Disable(bool fade = true)
    {
        if (this.e_rootObject.activeSelf)
        {
            // Set before close so that close's own m_disable check lets it proceed in the no-fade
            // path.
            m_disable = true;
            if (fade)
            {
                // The overlay stays up during this fade-out; Update closes it once Fader reports
                // the fade has ended.
                Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
            }
            else
            {
                close();
            }

            if (TipsDataManager.IsExistInstance)
            {
                TipsDataManager.Instance.Reset();
            }
            BackButtonManager.Instance.DeleteList(this.gameObject);
        }
    }
    /// <summary>
    /// クローズ
    /// </summary>
    private void close()
    {
        // The guard makes close run once per Disable, and clearing m_disable stops Update from
        // waiting.
        if (m_disable)
        {
            m_disable = false;

            this.e_rootObject.SetActive(false);

            // Ends tips mode and picks the background again, so the next showing starts from the
            // campaign or default texture.
            SetTipsActive(false);

            DialogManager.mInstance.CloseSecretary();

            GameStateManager.GetInstance().UpdateLoadingCircleState();
            // Shows the dialog loading circle again only while a network access is in progress.
            DialogManager.mInstance.SetLoadingCircleActive(DialogManager.mInstance.IsNetworkAccess);
        }
    }
    /// <summary>
    /// 進行度の変化
    /// </summary>
    public void SetProgress(int percent)
    {
        // percent is substituted into the localized template through FormatWith without any range
        // check.
        m_percentText.text = (TextDataManager.Change("MSG_LOADING_T_PERCENT")).FormatWith(percent);
    }
    public void SetProgressActive(bool flg)
    {
        m_percentTextObj.SetActive(flg);
    }
    public void SetBGActive(bool flg)
    {
        eBgTexture.gameObject.SetActive(flg);
    }
    public void SettingBgTexure()
    {
        bool is_download_texture = false;

        // ログイン直後の場合
        int division_id = SaveDataManager.Data.division_id;
        // Loads campaign data if none is held, then looks up the opening-loading campaign for the
        // saved division.
        if (CampaignSchedulesDataManager.Count == 0)
        {
            CampaignSchedulesDataManager.Instance.Load(-1);
        }
        CampaignSchedulesData campaign_data = CampaignSchedulesDataManager.GetDataOpeningLoading(division_id);
        if (campaign_data != null)
        {
            if (eBgImageLocalize != null)
            {
                // A campaign image takes priority; when LoadTexture reports success, neither the
                // tips texture nor the default texture is applied.
                if (eBgImageLocalize.LoadTexture(campaign_data.image, campaign_data.assetbundle_no))
                {
                    is_download_texture = true;
                }
            }
        }

        if (is_download_texture)
        {
            return;
        }

        // Fallback: tips mode uses eTipsTexture, otherwise eDefaultTexture; if that texture is
        // missing, the current one stays.
        if (m_tips)
        {
            if (eBgTexture != null && eTipsTexture != null)
            {
                eBgTexture.texture = eTipsTexture;
            }
        }
        else
        {
            if (eBgTexture != null && eDefaultTexture != null)
            {
                eBgTexture.texture = eDefaultTexture;
            }
        }
    }
    public void SetTipsType(int type)
    {
        m_tips_type = type;
    }
    public void SetTipsActive(bool flg)
    {
        m_tips = flg;
        // The background depends on m_tips, so it is chosen again every time the mode changes.
        SettingBgTexure();
    }
    private void TipsProc()
    {
        if (m_tips)
        {
            string tips_text = string.Empty;
            // With an empty list, the empty string is what gets displayed.
            if (m_tips_list.Length > 0)
            {
                // The index wraps both before and after the read, so it stays in range even if the
                // list shrank. For example, with 3 tips and index 2, tip 2 is shown and the index
                // wraps to 0.
                if (m_last_tips_no >= m_tips_list.Length)
                {
                    m_last_tips_no = 0;
                }
                tips_text = m_tips_list[m_last_tips_no].text_key;
                m_last_tips_no++;

                if (m_last_tips_no >= m_tips_list.Length)
                {
                    m_last_tips_no = 0;
                }

                // The list holds text keys, which go through GetAssistantMessage before display.
                tips_text = GameStateManager.GetAssistantMessage(tips_text);
            }

            if (eTextTips != null)
            {
                eTextTips.text = TextDataManager.HyphenationString(tips_text, eTextTips.gameObject, false, false);
            }
        }
    }
    /// <summary>
    /// タッチ状態の判定
    /// </summary>
    public static bool IsTouchBegan()
    {
        bool is_tap = false;

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                is_tap = true;
            }
        }
        return is_tap;
    }
}
