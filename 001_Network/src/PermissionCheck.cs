/*
 * Runs Android runtime-permission requests as a per-frame state machine on a singleton GameObject
 * that creates itself. RequirePermissions stores the list and callback; Update then asks for all
 * not-yet-granted permissions at once. A coroutine re-checks each permission, showing rationale
 * dialogs and asking again according to its ASK_AGAIN rule, and can end on a dialog that opens the
 * app settings and quits. On FINISHED it removes any data managers it created for its dialogs,
 * reports the two flags to the callback and destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Miladex.Bfb.Android.Utility;
using System.Collections;
using System.Linq;

public class PermissionCheck : MonoBehaviour {
    /// <summary>
    /// One required permission, together with the text ID of its rationale dialog and its rule for
    /// asking again.
    /// </summary>
    public struct PermissionRequirement
    {
        /// <summary>
        /// NEXT_TIME gives up after one rationale dialog. UNTIL_GRANTED keeps showing the rationale
        /// and asking while the system still allows prompting. Once the system stops prompting, the
        /// first two give up, but the third sends the user to the settings screen.
        /// </summary>
        public enum ASK_AGAIN
        {
            NEXT_TIME,
            UNTIL_GRANTED,
            UNTIL_GRANTED_AND_RESORT_TO_SETTINGS_SCREEN
        }
        public readonly string Permission;
        public readonly string RationaleMessageID;
        public readonly ASK_AGAIN AskAgain;
        public PermissionRequirement(string Permission, string RationaleMessageID, ASK_AGAIN AskAgain)
        {
            this.Permission = Permission;
            this.RationaleMessageID = RationaleMessageID;
            this.AskAgain = AskAgain;
        }
    }
    /// <summary>
    /// This list is empty, so on newer devices the launch check finishes at once with all_granted
    /// true.
    /// </summary>
    private static readonly PermissionRequirement[] permissionsRequiredOnLaunch = new PermissionRequirement[] {
    };
    private static readonly PermissionRequirement[] permissionsRequiredOnAndroid43OrPriorLaunch = new PermissionRequirement[] {
        new PermissionRequirement(
            PermissionChecker.WRITE_EXTERNAL_STORAGE,
            "MSG_PERMISSION_01",
            PermissionRequirement.ASK_AGAIN.UNTIL_GRANTED)
    };
    public static PermissionRequirement[] PermissionsRequiredOnLaunch
    {
        get
        {
            var value = permissionsRequiredOnLaunch;
            // At API level 18 or below, the list requiring external storage write access is used
            // instead.
            if (PermissionChecker.GetApiLevel() <= 18)
            {
                value = permissionsRequiredOnAndroid43OrPriorLaunch;
            }
            return value;
        }
    }

    private STATE m_state = STATE.IDLE;
    private enum STATE
    {
        IDLE,
        REQUEST_PERMISSIONS,
        REQUEST_PERMISSIONS_WAITING,
        CONFIRM_PERMISSIONS,
        CONFIRM_PERMISSIONS_WAITING,
        DETAIL_SETTING,
        DETAIL_SETTING_WAITING,
        FINISHED,
    };
    private static string GAME_OBJECT_NAME = "PermissionCheck";
    private OnFinished m_onFinished;
    private PermissionRequirement[] m_requiredPermissions;
    private bool m_allGranted;
    private bool m_dontAskAgain;

    public delegate void OnFinished(bool all_granted, bool dont_ask_again);
    private delegate void RequestPermissionsHandler(string[] permissions, bool all_granted, bool dont_ask_again);

    private bool m_hasTemporaryDataManagers;

    static PermissionCheck s_instance;
    /// <summary>
    /// Created lazily under GAME_OBJECT_NAME. detailSetting sends its message to that same object
    /// name, so the two must match.
    /// </summary>
    public static PermissionCheck Instance
    {
        get
        {
            if (s_instance == null)
            {
                var gameObject = new GameObject(GAME_OBJECT_NAME);
                s_instance = gameObject.AddComponent<PermissionCheck>();
            }
            return s_instance;
        }
    }
    private void Awake()
    {
        // A second instance created other than through Instance is reported through
        // Debug.BreakOrThrow.
        if (s_instance != null && s_instance != this)
        {
            Debug.BreakOrThrow("Invalid instantiation");
        }
        m_hasTemporaryDataManagers = false;
    }
    private void OnDestroy()
    {
        // Destroying the component also removes its GameObject and clears the static, so the next
        // Instance access builds a fresh one.
        Destroy(s_instance.gameObject);
        s_instance = null;
    }
    void OnApplicationQuit()
    {
        Destroy(this);
    }
    /// <summary>
    /// Dialogs can appear before normal start-up has loaded text data, so save, language and text
    /// data are set up on demand here. They are flagged as temporary so destroyDataManagers removes
    /// them at the end. A saved language ID equal to DataBase.Language.Kind is replaced by the OS
    /// language, and if text data still fails to set up, English is used.
    /// </summary>
    private void setupTextDataManager()
    {
        if (TextDataManager.IsSetup()) return;
        m_hasTemporaryDataManagers = true;
        // If no save data loads, a freshly initialised SaveData is used.
        if (!SaveDataManager.Load())
        {
            SaveDataManager.Data = new SaveData().InitialSetup();
        }
        SaveDataManager.Data.CheckMemberInstance();
        if (!LanguageDataManager.IsSetup())
        {
            LanguageDataManager.Instance.LocalSetup();
        }
        if (SaveDataManager.Data.m_LanguageID == DataBase.Language.Kind)
        {
            GameCommonManager.SystemLanguageParam n_param = GameCommonManager.GetOsLanguageParam();
            SaveDataManager.Data.m_LanguageID = n_param.m_saveLanguage;
        }
        TextDataManager.Instance.LocalSetup();
        if (!TextDataManager.IsSetup())
        {
            // 取得できない場合は、英語表示へ
            SaveDataManager.Data.m_LanguageID = DataBase.Language.EN;
            TextDataManager.Instance.LocalSetup();
        }
    }
    private void destroyDataManagers()
    {
        if (m_hasTemporaryDataManagers)
        {
            if (SaveDataManager.IsExistInstance) Destroy(SaveDataManager.GetInstance().gameObject);
            if (TextDataManager.IsExistInstance) Destroy(TextDataManager.GetInstance().gameObject);
            if (LanguageDataManager.IsExistInstance) Destroy(LanguageDataManager.GetInstance().gameObject);
        }
    }
    private void showAlertDialog(string message_id_text, string message_id_button, NativeUtility.OnClickListener.Handler handler)
    {
        setupTextDataManager();
        string text_message = TextDataManager.Change(message_id_text);
        string text_button = TextDataManager.Change(message_id_button);
        // The dialog is not cancelable, so the button, whose handler moves the flow on, is the
        // only way out.
        bool cancelable = false;
        NativeUtility.ShowAlertDialog(
            builder =>
            {
                builder.Call<AndroidJavaObject>("setMessage", text_message)
                .Call<AndroidJavaObject>("setPositiveButton", text_button, new NativeUtility.OnClickListener(handler));
            },
            cancelable
        );
    }

    /// <summary>
    /// The handler is declared before it is assigned so the lambda can remove itself from the event
    /// on the first result. Each request therefore gets exactly one callback.
    /// </summary>
    private static void requestPermissions(string[] permissions, RequestPermissionsHandler user_handler)
    {
        NativeUtility.OnActivityCallbackListener.OnRequestPermissionsResultHandler handler = null;
        handler = (request_code, _permissions, grant_results) =>
        {
            NativeUtility.OnActivityCallbackListener.Instance.OnRequestPermissionsResult -= handler;
            // All granted requires one result per permission and every result granted. For
            // example, two permissions with results granted and denied give false.
            var all_granted = grant_results.Length == _permissions.Length
                && grant_results.All(x => x == PermissionChecker.PERMISSION_GRANTED);
            var dont_ask_again = false;
            // A denied permission that no longer needs a rationale is taken to mean the system
            // will not prompt again; any one such permission sets dont_ask_again.
            for (int i = 0; i < permissions.Length && i < grant_results.Length; ++i)
            {
                if (grant_results[i] == PermissionChecker.PERMISSION_DENIED
                    && !PermissionChecker.ShouldShowRequestPermissionRationale(permissions[i]))
                {
                    dont_ask_again = true;
                }
            }
            user_handler(_permissions, all_granted, dont_ask_again);
        };
        // Subscribing before the request is sent ensures the result cannot arrive unhandled.
        NativeUtility.OnActivityCallbackListener.Instance.OnRequestPermissionsResult += handler;
        PermissionChecker.RequestPermissions(permissions);
    }

	void Update () {
        // Each action state first switches to its WAITING state, so the action runs once. The
        // WAITING states then idle until a callback or the coroutine sets the next state.
        switch (m_state)
        {
            case STATE.REQUEST_PERMISSIONS:
                requestPermissionsWithoutRationale();
                break;
            case STATE.REQUEST_PERMISSIONS_WAITING:
                break;
            case STATE.CONFIRM_PERMISSIONS:
                StartCoroutine(confirmPermissions());
                break;
            case STATE.CONFIRM_PERMISSIONS_WAITING:
                break;
            case STATE.DETAIL_SETTING:
                detailSetting();
                break;
            case STATE.DETAIL_SETTING_WAITING:
                break;
            case STATE.FINISHED:
                destroyDataManagers();
                m_onFinished(m_allGranted, m_dontAskAgain);
                m_state = STATE.IDLE;
                // Destroy(this) triggers OnDestroy, which also removes the GameObject and clears
                // the singleton.
                Destroy(this);
                break;
        }
	}
    
    public void RequirePermissions(PermissionRequirement[] required_permissions, OnFinished handler)
    {
        // Only one request may run at a time; a call while busy is reported.
        if (m_state != STATE.IDLE)
        {
            Debug.BreakOrThrow("PermissionCheck: Invalid state: " + m_state);
        }
        m_onFinished = handler;
        m_requiredPermissions = required_permissions;
        m_state = STATE.REQUEST_PERMISSIONS;
    }

    private void requestPermissionsWithoutRationale()
    {
        // Both flags are reset for each run; only confirmPermissions clears them afterwards.
        m_allGranted = true;
        m_dontAskAgain = false;
        m_state = STATE.REQUEST_PERMISSIONS_WAITING;

        var should_request_permissions = m_requiredPermissions
            .Where(p => !PermissionChecker.CheckSelfPermission(p.Permission))
            .Select(p => p.Permission)
            .ToArray();
        if (should_request_permissions.Length > 0)
        {
            // The results of this batch request are ignored, because confirmPermissions re-checks
            // every permission individually.
            requestPermissions(should_request_permissions, (_permissions, all_granted, dont_ask_again) =>
            {
                m_state = STATE.CONFIRM_PERMISSIONS;
            });
        }
        else
        {
            m_state = STATE.FINISHED;
        }
    }

    private IEnumerator confirmPermissions()
    {
        m_state = STATE.CONFIRM_PERMISSIONS_WAITING;

        // Requirements are handled in order. Each one that is not granted loops until it is
        // granted or its rule gives up.
        foreach (var requirement in m_requiredPermissions)
        {
            var passed = PermissionChecker.CheckSelfPermission(requirement.Permission);
            while (!passed)
            {
                var dont_ask_again = !PermissionChecker.ShouldShowRequestPermissionRationale(requirement.Permission);
                if (dont_ask_again)
                {
                    m_allGranted = false;
                    m_dontAskAgain = true;
                    if (requirement.AskAgain == PermissionRequirement.ASK_AGAIN.UNTIL_GRANTED_AND_RESORT_TO_SETTINGS_SCREEN)
                    {
                        m_state = STATE.DETAIL_SETTING;
                        yield break;
                    }
                    // Setting passed and breaking leaves only the inner loop. The next requirement
                    // is still checked, and the flags keep the failure.
                    passed = true;
                    break;
                }
                var shown = false;
                showAlertDialog(requirement.RationaleMessageID, "MSG_COMMON_B_OK", (dialog, which) =>
                {
                    shown = true;
                });
                // Waits across frames until the user taps OK.
                while (!shown) { yield return null; }

                // Under NEXT_TIME, a single rationale dialog is all that is shown; the permission
                // is left denied and the run is marked not all granted.
                var ask_again = requirement.AskAgain == PermissionRequirement.ASK_AGAIN.NEXT_TIME;
                if (ask_again)
                {
                    passed = true;
                    m_allGranted = false;
                    break;
                }
                var user_responded = false;
                var permissions = new string[] { requirement.Permission };
                requestPermissions(permissions, (_permissions, all_granted, _dont_ask_again) =>
                {
                    passed = all_granted;
                    user_responded = true;
                });
                // If the renewed request is refused, the loop repeats: either the rationale is
                // shown again or, if the system now refuses to prompt, the dont-ask branch is
                // taken.
                while (!user_responded) { yield return null; }
            }
        }

        m_state = STATE.FINISHED;
    }

    private void detailSetting()
    {
        m_state = STATE.DETAIL_SETTING_WAITING;
        // The click handler sends a message, by object and method name, so that
        // OpenApplicationSettings runs on the main thread.
        showAlertDialog("MSG_PERMISSION_02", "MSG_COMMON_B_OK", (dialog, which) =>
        {
            NativeUtility.SendMessageToMainThread(GAME_OBJECT_NAME, "OpenApplicationSettings", string.Empty);
        });
    }

    /// <summary>
    /// Opening the settings and quitting means this path never reaches FINISHED, so the OnFinished
    /// callback is not called.
    /// </summary>
    public void OpenApplicationSettings()
    {
        PermissionChecker.ActionApplicationDetailSettings();
        Application.Quit();
    }
}
