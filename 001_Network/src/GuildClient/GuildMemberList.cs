/*
 * Runs a guild member list screen. Generate builds one panel per member in a grid, sizes the
 * scroll content, and picks which role-menu buttons the logged-in user sees, based on whether they
 * are master, sub-master or neither. Update drives a two-level state machine each frame. The outer
 * STATE picks the step: idle, role menu, role picking, confirm dialog, server send, or completion
 * dialog. The inner INTERNAL_STATE runs each step's INIT once, MAIN every frame, and TERM for one
 * frame before moving to m_next_state. Click handlers only set m_next_state and fill the fields
 * that the confirm, send and complete steps later read: a copied Guild, dialog text keys and
 * names, and a user id. Dialog answers come back through a static callback into a static field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GuildClient
{
  public class GuildMemberList : MonoBehaviour
  {
    private static int INFO_WINDOW_NUM;

    /// <summary>
    /// Argument to Generate: Member hides the menu button, and any other value shows it.
    /// </summary>
    public enum Type
    {
      Member = 0,
      Personnel,
      NUM
    }
    public GuildScene eGuildScene;
    public Image eTitleImage;
    public Button eBtnMenu;
    public GameObject eSubLeaderIcon;
    public Image eSubLeaderIconImage;
    public Text eSubLeaderIconText;
    public GameObject eMemberIcon;
    public Text eMemberIconText;
    public Scrollbar eScrollbar;
    public ScrollRect eScrollRect;
    public GridLayoutGroup eLayout;

    //--- 役職登録メニュー ---
    public Canvas ePersonnelWindow;
    public Button eBtnPersonnel00;
    public Button eBtnPersonnel00Disable;
    public Button eBtnPersonnel01;
    public Button eBtnPersonnel01Disable;
    public Button eBtnPersonnel02;
    public Button eBtnPersonnel02Disable;
    /// <summary>
    /// Slot 0 holds the hint for the first action (check or cross); slot 1 is filled and shown only
    /// by ClickPersonnel01, for the cross hint.
    /// </summary>
    public GameObject[] eInfoWindow = new GameObject[2];
    public RawImage[] eInfoWindowIcon = new RawImage[2];
    /// <summary>
    /// Indexed by MARK, so CHECK (0) and CROSS (1) pick the hint icon.
    /// </summary>
    public Texture[] ePersonnelTexture = new Texture[(int)MARK.NUM];
    public Text[] eInfoWindowText = new Text[2];
    public GameObject eMemberPanelObject = null;

    public Text eBtnMenuText;
    public Text ePersonnelInfoText;
    public Text eBtnPersonnel00Text;
    public Text eBtnPersonnel01Text;
    public Text eBtnPersonnel02Text;

    /// <summary>
    /// Set by ClickMember and used as an index into the messenger's mGuildMembers.
    /// </summary>
    private int m_select_index = -1;

    private enum STATE
    {
      IDLE = 0,
      PERSONNEL_MENU,
      PERSONNEL,
      PERSONNEL_CONFIRM,
      PERSONNEL_SEND,
      PERSONNEL_COMPLETE,
      NUM
    };
    /// <summary>
    /// m_next_state is what handlers request; Update switches m_now_state to it only after the
    /// current step's TERM has run.
    /// </summary>
    private STATE m_now_state;
    private STATE m_next_state;
    /// <summary>
    /// The step that was left at the last switch; OnButtonClickReturn, ClickPersonnelClose and a No
    /// answer go back to it.
    /// </summary>
    private STATE m_prev_state;

    private enum INTERNAL_STATE
    {
      INIT = 0,
      MAIN,
      TERM,
      NUM
    };
    /// <summary>
    /// Its default INIT means the first IDLE pass runs proc_idle's setup.
    /// </summary>
    private INTERNAL_STATE m_internal_state;

    //リスト
    private List<GuildMemberPanel> m_member_panels = null;

    /// <summary>
    /// Role of a user as derived in Generate from the guild's master and sub-master ids.
    /// </summary>
    public enum MEMBER
    {
      OTHER = 0,
      SUB_MASTER,
      MASTER,
      NUM
    }

    /// <summary>
    /// The role action picked from the menu; NONE while idle, and passed to every panel by
    /// personnel_update.
    /// </summary>
    public enum PERSONNEL
    {
      NONE = 0,
      MASTER,
      SUB_MASTER,
      OTHER,
      NUM
    }

    private enum MARK
    {
      CHECK = 0,
      CROSS,
      NUM
    }

    /// <summary>
    /// Role of the logged-in user; decides which buttons Generate shows and what the Click handlers
    /// change.
    /// </summary>
    private MEMBER m_mine;
    /// <summary>
    /// One entry per member in Generate's list order, read by the same index as m_member_panels in
    /// personnel_update.
    /// </summary>
    private List<MEMBER> m_members;

    private PERSONNEL m_personnel;
    /// <summary>
    /// Working copy that ClickCheck and ClickCross edit; proc_personnel_send sends its fields to
    /// SaveGuild.
    /// </summary>
    private Guild m_guild;

    /// <summary>
    /// Text keys and names for the two dialogs; the number of non-null names selects how many
    /// arguments string.Format gets.
    /// </summary>
    private string m_confirm_text;
    private string m_confirm_name0;
    private string m_complete_text;
    private string m_complete_name0;
    private string m_complete_name1;
    /// <summary>
    /// Set only by ClickCross for PERSONNEL.OTHER, and sent by proc_personnel_send in that case.
    /// </summary>
    private int m_withdraw_user_id;

    /// <summary>
    /// Static so the static dialog callback can write it; -1 stands for no answer yet.
    /// </summary>
    private static int m_dialog_result;

    // -------------------------------------------------- 
    // 終了通知
    // 
    // 終了したいタイミングで破棄
    // -------------------------------------------------- 
    void OnApplicationQuit()
    {
      // Destroys this component, not its GameObject.
      Destroy(this);
    }

    // -------------------------------------------------- 
    // 有効化
    // 
    // インスタンスベース
    // -------------------------------------------------- 
    void OnEnable()
    {
      // All three reset so a re-enabled list starts idle with return pointing at idle.
      m_now_state = STATE.IDLE;
      m_next_state = STATE.IDLE;
      m_prev_state = STATE.IDLE;

      localize();
    }

    // -------------------------------------------------- 
    // リフレッシュ
    // 
    // 毎フレーム
    // -------------------------------------------------- 
    void Update()
    {
      // Only in INIT or MAIN; during a TERM frame the callback is not set again.
      if (m_internal_state <= INTERNAL_STATE.MAIN)
      {
        //メニュー以外はメンバーリストの戻るボタン
        if (m_now_state != STATE.IDLE)
        {
          // Set again every frame while outside idle, so the shared return button leads to
          // OnButtonClickReturn; in idle it is left as set elsewhere.
          MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);
        }
      }

      // While a fade runs or IsConnect reports true, no step runs, so the send step's MAIN reads
      // mStatusCode only after IsConnect reports false.
      if (Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect())
      {
        return;
      }

      BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClickReturn);

      // A pending change found in MAIN becomes TERM before the dispatch, so the current step runs
      // its TERM branch this frame and the swap below follows in the same frame. For example,
      // confirm's MAIN sets PERSONNEL_SEND on frame N; on N+1 confirm runs TERM and the state
      // swaps; on N+2 the send's INIT runs.
      if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.MAIN)
      {
        m_internal_state = INTERNAL_STATE.TERM;
      }

      switch (m_now_state)
      {
      case STATE.IDLE:
        proc_idle();
        break;
      case STATE.PERSONNEL_MENU:
        proc_personnel_menu();
        break;
      case STATE.PERSONNEL:
        proc_personnel();
        break;
      case STATE.PERSONNEL_CONFIRM:
        proc_personnel_confrim();
        break;
      case STATE.PERSONNEL_SEND:
        proc_personnel_send();
        break;
      case STATE.PERSONNEL_COMPLETE:
        proc_personnel_complete();
        break;
      }

      // The step just left becomes m_prev_state, and the new step starts at INIT on the next
      // frame.
      if (m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM)
      {
        m_prev_state = m_now_state;
        m_now_state = m_next_state;
        m_internal_state = INTERNAL_STATE.INIT;
      }
    }

    public void OnButtonClickReturn()
    {
      m_next_state = m_prev_state;

      Sound.PlayCancelSE();
    }

    private void proc_idle()
    {
      switch (m_internal_state)
      {
      case INTERNAL_STATE.INIT:
        // Panels receive PERSONNEL.NONE through personnel_update.
        m_personnel = PERSONNEL.NONE;

        eSubLeaderIcon.SetActive(false);

        personnel_update();

        eBtnMenu.gameObject.SetActive(true);

        eInfoWindow[0].SetActive(false);
        eInfoWindow[1].SetActive(false);

        m_internal_state = INTERNAL_STATE.MAIN;
        break;
      case INTERNAL_STATE.MAIN:
        break;
      case INTERNAL_STATE.TERM:
        break;
      }
    }

    private void proc_personnel_menu()
    {
      switch (m_internal_state)
      {
      case INTERNAL_STATE.INIT:
        // Opened in INIT and closed in TERM, which is why a state change must pass through TERM.
        ePersonnelWindow.gameObject.SetActive(true);

        m_internal_state = INTERNAL_STATE.MAIN;
        break;
      case INTERNAL_STATE.MAIN:
        break;
      case INTERNAL_STATE.TERM:
        ePersonnelWindow.gameObject.SetActive(false);
        break;
      }
    }

    private void proc_personnel()
    {
      switch (m_internal_state)
      {
      case INTERNAL_STATE.INIT:
        eBtnMenu.gameObject.SetActive(false);

        // The sub-leader count icon is shown only while picking sub-masters.
        if (m_personnel == PERSONNEL.SUB_MASTER)
        {
          eSubLeaderIcon.SetActive(true);
        }

        personnel_update();

        // Overrides the PERSONNEL_MENU value set by the swap, so return from role picking goes to
        // idle instead of back to the menu.
        m_prev_state = STATE.IDLE;
        m_internal_state = INTERNAL_STATE.MAIN;
        break;
      case INTERNAL_STATE.MAIN:
        break;
      case INTERNAL_STATE.TERM:
        break;
      }
    }

    private void proc_personnel_confrim()
    {
      switch (m_internal_state)
      {
      case INTERNAL_STATE.INIT:
        // Cleared before the dialog opens so an answer left from an earlier dialog is not read in
        // MAIN.
        m_dialog_result = -1;

        // The self-dismissal branch of ClickCross leaves m_confirm_name0 null, which selects the
        // format call without arguments.
        if (m_confirm_name0 != null)
        {
          DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change(m_confirm_text), m_confirm_name0), BaseDialog.ButtonType.YesNo, new Dialog.Callback(CallBackDialogCommon));
        }
        else
        {
          DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change(m_confirm_text)), BaseDialog.ButtonType.YesNo, new Dialog.Callback(CallBackDialogCommon));
        }

        m_internal_state = INTERNAL_STATE.MAIN;
        break;
      case INTERNAL_STATE.MAIN:
        // YES sends the change. NO returns to m_prev_state, which is PERSONNEL after the swap, so
        // role picking restarts at its INIT. Any other value, including -1, keeps waiting.
        if (m_dialog_result == (int)Dialog.SELECT_BUTTON.YES)
        {
          m_next_state = STATE.PERSONNEL_SEND;
        }
        else if (m_dialog_result == (int)Dialog.SELECT_BUTTON.NO)
        {
          m_next_state = m_prev_state;
        }
        break;
      case INTERNAL_STATE.TERM:
        break;
      }
    }

    private void proc_personnel_send()
    {
      switch (m_internal_state)
      {
      case INTERNAL_STATE.INIT:
        // MASTER and SUB_MASTER save the whole copied guild with its three role ids; OTHER removes
        // one member by id instead.
        if (m_personnel != PERSONNEL.OTHER)
        {
          // 役職
          eGuildScene.mMessanger.SaveGuild(m_guild.field_guild_uniform_items, m_guild.keeper_guild_uniform_items, m_guild.nationality_id, m_guild.language_id, m_guild.guild_emblem_guild_item_id, m_guild.guild_stance_id, m_guild.guild_comment,
                                           m_guild.master_user_id, m_guild.sub_master1_user_id, m_guild.sub_master2_user_id);
        }
        else
        {
          // メンバー解散
          eGuildScene.mMessanger.ForcedWithdrawGuilds(m_withdraw_user_id);
        }
        m_internal_state = INTERNAL_STATE.MAIN;
        break;
      case INTERNAL_STATE.MAIN:
        // Any status other than SUCCESS returns to idle without showing a dialog.
        if (eGuildScene.mMessanger.mStatusCode == Network.StatusCode.SUCCESS)
        {
          m_next_state = STATE.PERSONNEL_COMPLETE;
        }
        else
        {
          m_next_state = STATE.IDLE;
          // 何らかの通信エラー
        }
        break;
      case INTERNAL_STATE.TERM:
        break;
      }
    }

    private void proc_personnel_complete()
    {
      switch (m_internal_state)
      {
      case INTERNAL_STATE.INIT:
        m_dialog_result = -1;

        // name0 null gives no arguments, name1 null gives one, and otherwise two are passed; only
        // the master appointment in ClickCheck sets name1.
        if (m_complete_name0 == null)
        {
          DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change(m_complete_text)), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
        }
        else if (m_complete_name1 == null)
        {
          DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change(m_complete_text), m_complete_name0), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
        }
        else
        {
          DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change(m_complete_text), m_complete_name0, m_complete_name1), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
        }
        m_internal_state = INTERNAL_STATE.MAIN;
        break;
      case INTERNAL_STATE.MAIN:
        // Waits for OK, then leaves through GoToCommon; any other value keeps this step waiting.
        if (m_dialog_result == (int)Dialog.SELECT_BUTTON.OK)
        {
          eGuildScene.GoToCommon();
        }
        break;
      case INTERNAL_STATE.TERM:
        break;
      }
    }

    public void ClickMember(int index)
    {
      m_select_index = index;

      // CreateInstance is followed by an IsInstance check, and the info window is filled only when
      // an instance exists.
      ClubInformation.CreateInstance();
      if (ClubInformation.IsInstance == true)
      {
        ClubInformation.Instance.SetActive(true);
        ClubInformation.Instance.SetOtherClubInfo(eGuildScene.mMessanger.mGuildMembers[m_select_index].other_user);
      }

      Sound.PlayDecideSE();
    }

    // -------------------------------------------------- 
    // チェックマーククリック
    // -------------------------------------------------- 
    public void ClickCheck(int index)
    {
      // The logged-in user's id decides whose sub-master slot is used.
      UserData server_data_user_data = GameStateManager.mUserData.mValue;

      // A copy of the messenger's guild: the role changes below reach the messenger's guild only
      // once the server has saved them, so answering No or a failed send leaves it as it was.
      m_guild = JsonConvert.DeserializeObject<Guild>(JsonConvert.SerializeObject(eGuildScene.mMessanger.mGuild));

      switch (m_personnel)
      {
      case PERSONNEL.NONE:
        break;
      case PERSONNEL.MASTER:
        // Hands master to the clicked member and moves the caller into a sub-master slot. If the
        // new master held slot 1, the caller takes slot 1, so the two swap. Otherwise the caller
        // is written to slot 2. For example, master A and sub1 B: a check on B gives master B and
        // sub1 A; a check on C gives master C and sub2 A.
        if (m_mine == MEMBER.MASTER)
        {
          //首領
          m_guild.master_user_id = eGuildScene.mMessanger.mGuildMembers[index].other_user.user_id;
          //空いている副首領
          if (m_guild.sub_master1_user_id == m_guild.master_user_id)
          {
            m_guild.sub_master1_user_id = server_data_user_data.user_id;
          }
          else
          {
            m_guild.sub_master2_user_id = server_data_user_data.user_id;
          }
          m_confirm_text = "MSG_GUILD_D_GUILDMEMBER1";
          m_complete_text = "MSG_GUILD_D_GUILDMEMBER2";
          m_confirm_name0 = eGuildScene.mMessanger.mGuildMembers[index].other_user.club_name;
          m_complete_name0 = eGuildScene.mMessanger.mGuildMembers[index].other_user.club_name;
          // Only the ids change in the copy, so master_club_name still holds the caller's name as
          // the previous master.
          m_complete_name1 = m_guild.master_club_name;
        }
        break;
      case PERSONNEL.SUB_MASTER:
        //空いている副首領
        if (m_guild.sub_master1_user_id == 0)
        {
          m_guild.sub_master1_user_id = eGuildScene.mMessanger.mGuildMembers[index].other_user.user_id;
        }
        else
        {
          m_guild.sub_master2_user_id = eGuildScene.mMessanger.mGuildMembers[index].other_user.user_id;
        }
        m_confirm_text = "MSG_GUILD_D_GUILDMEMBER6";
        m_complete_text = "MSG_GUILD_D_GUILDMEMBER7";
        m_confirm_name0 = eGuildScene.mMessanger.mGuildMembers[index].other_user.club_name;
        m_complete_name0 = eGuildScene.mMessanger.mGuildMembers[index].other_user.club_name;
        // Null makes the completion dialog use the one-name format.
        m_complete_name1 = null;
        break;
      }

      // Every branch ends in the confirm dialog; nothing is sent until it answers YES.
      m_next_state = STATE.PERSONNEL_CONFIRM;

      Sound.PlayDecideSE();
    }

    // -------------------------------------------------- 
    // バツマーククリック
    // -------------------------------------------------- 
    public void ClickCross(int index)
    {
      UserData server_data_user_data = GameStateManager.mUserData.mValue;

      // The same JSON round trip as in ClickCheck gives a separate Guild to edit.
      m_guild = JsonConvert.DeserializeObject<Guild>(JsonConvert.SerializeObject(eGuildScene.mMessanger.mGuild));

      switch (m_personnel)
      {
      case PERSONNEL.NONE:
        break;
      case PERSONNEL.MASTER:
        //首領解任
        if (m_mine == MEMBER.SUB_MASTER)
        {
          //空いている副首領
          if (m_guild.sub_master1_user_id == server_data_user_data.user_id)
          {
            m_guild.sub_master1_user_id = m_guild.master_user_id;
          }
          else
          {
            m_guild.sub_master2_user_id = m_guild.master_user_id;
          }

          //ログインした自分が首領に
          m_guild.master_user_id = server_data_user_data.user_id;
        }
        else
        {
          //ログインした自分が首領に
          m_guild.master_user_id = server_data_user_data.user_id;
        }
        m_confirm_text = "MSG_GUILD_D_GUILDMEMBER3";
        m_complete_text = "MSG_GUILD_D_GUILDMEMBER4";
        // The copy's master_club_name still names the old master, since only ids were changed.
        m_confirm_name0 = m_guild.master_club_name;
        m_complete_name0 = m_guild.master_club_name;
        m_complete_name1 = null;
        break;
      case PERSONNEL.SUB_MASTER:
        //副首領解任
        //  1つ目
        if (m_guild.sub_master1_user_id == eGuildScene.mMessanger.mGuildMembers[index].other_user.user_id)
        {
          m_guild.sub_master1_user_id = 0;

          m_confirm_name0 = m_guild.sub_master1_club_name;
          m_complete_name0 = m_guild.sub_master1_club_name;
        }
        //  2つ目
        else
        {
          m_guild.sub_master2_user_id = 0;

          m_confirm_name0 = m_guild.sub_master2_club_name;
          m_complete_name0 = m_guild.sub_master2_club_name;
        }
        //自分
        if (server_data_user_data.user_id == eGuildScene.mMessanger.mGuildMembers[index].other_user.user_id)
        {
          m_confirm_text = "MSG_GUILD_D_GUILDMEMBER8";
          m_complete_text = "MSG_GUILD_D_GUILDMEMBER9";
          m_confirm_name0 = null;
          m_complete_name0 = null;
          m_complete_name1 = null;
        }
        //メンバー
        else
        {
          m_confirm_text = "MSG_GUILD_D_GUILDMEMBER10";
          m_complete_text = "MSG_GUILD_D_GUILDMEMBER11";
          m_complete_name1 = null;
        }
        break;
      case PERSONNEL.OTHER:
        //メンバー解散
        m_withdraw_user_id = eGuildScene.mMessanger.mGuildMembers[index].other_user.user_id;
        m_confirm_text = "MSG_GUILD_D_GUILDMEMBER12";
        m_complete_text = "MSG_GUILD_D_GUILDMEMBER13";
        m_confirm_name0 = eGuildScene.mMessanger.mGuildMembers[index].other_user.club_name;
        m_complete_name0 = eGuildScene.mMessanger.mGuildMembers[index].other_user.club_name;
        m_complete_name1 = null;
        break;
      }

      m_next_state = STATE.PERSONNEL_CONFIRM;

      Sound.PlayDecideSE();
    }

    public void ClickPersonnel()
    {
      m_next_state = STATE.PERSONNEL_MENU;

      Sound.PlayDecideSE();
    }

    /// <summary>
    /// From the role menu this goes back to where the menu was opened from, usually idle.
    /// </summary>
    public void ClickPersonnelClose()
    {
      m_next_state = m_prev_state;

      Sound.PlayCancelSE();
    }

    public void ClickPersonnel00()
    {
      m_personnel = PERSONNEL.MASTER;
      MARK mark = MARK.NUM;

      // The master appoints a new master (check mark); anyone else dismisses the current master
      // (cross mark). Either way only info window 0 is shown.
      if (m_mine == MEMBER.MASTER)
      {
        mark = MARK.CHECK;
        //首領に任命（チェックマーク）
        eInfoWindowText[0].text = TextDataManager.Change("MSG_GUILD_T_APPOINTMENT2");
        eInfoWindowIcon[0].texture = ePersonnelTexture[(int)mark];
        eInfoWindow[0].SetActive(true);
        eInfoWindow[1].SetActive(false);
      }
      else if (m_mine == MEMBER.SUB_MASTER)
      {
        mark = MARK.CROSS;
        //首領解任（バツマーク）
        eInfoWindowText[0].text = TextDataManager.Change("MSG_GUILD_T_DISMISS3");
        eInfoWindowIcon[0].texture = ePersonnelTexture[(int)mark];
        eInfoWindow[0].SetActive(true);
        eInfoWindow[1].SetActive(false);
      }
      else
      {
        mark = MARK.CROSS;
        //首領解任（バツマーク）
        eInfoWindowText[0].text = TextDataManager.Change("MSG_GUILD_T_DISMISS3");
        eInfoWindowIcon[0].texture = ePersonnelTexture[(int)mark];
        eInfoWindow[0].SetActive(true);
        eInfoWindow[1].SetActive(false);
      }

      m_next_state = STATE.PERSONNEL;

      Sound.PlayDecideSE();
    }

    public void ClickPersonnel01()
    {
      m_personnel = PERSONNEL.SUB_MASTER;
      // Both windows are shown: check for appointing a sub-master, cross for dismissing one. For
      // MEMBER.OTHER the windows are left unchanged, and Generate hides this button for that role.
      if (m_mine == MEMBER.MASTER)
      {
        //副首領に登録（チェックマーク）
        eInfoWindowText[0].text = TextDataManager.Change("MSG_GUILD_T_SUBLEADERAPPOINTMENT2");
        //解任（バツマーク）
        eInfoWindowText[1].text = TextDataManager.Change("MSG_GUILD_T_LEADERDISMISS3");
        eInfoWindowIcon[0].texture = ePersonnelTexture[(int)MARK.CHECK];
        eInfoWindowIcon[1].texture = ePersonnelTexture[(int)MARK.CROSS];
        eInfoWindow[0].SetActive(true);
        eInfoWindow[1].SetActive(true);
      }
      else if (m_mine == MEMBER.SUB_MASTER)
      {
        //副首領に登録（チェックマーク）
        eInfoWindowText[0].text = TextDataManager.Change("MSG_GUILD_T_SUBLEADERAPPOINTMENT2");
        //解任（バツマーク）
        eInfoWindowText[1].text = TextDataManager.Change("MSG_GUILD_T_LEADERDISMISS3");
        eInfoWindowIcon[0].texture = ePersonnelTexture[(int)MARK.CHECK];
        eInfoWindowIcon[1].texture = ePersonnelTexture[(int)MARK.CROSS];
        eInfoWindow[0].SetActive(true);
        eInfoWindow[1].SetActive(true);
      }

      m_next_state = STATE.PERSONNEL;

      Sound.PlayDecideSE();
    }

    public void ClickPersonnel02()
    {
      m_personnel = PERSONNEL.OTHER;
      // Only the cross action exists here; Generate hides this button for MEMBER.OTHER.
      if (m_mine == MEMBER.MASTER)
      {
        //クビに（バツマーク）
        eInfoWindowText[0].text = TextDataManager.Change("MSG_GUILD_T_KICK3");
        eInfoWindowIcon[0].texture = ePersonnelTexture[(int)MARK.CROSS];
        eInfoWindow[0].SetActive(true);
        eInfoWindow[1].SetActive(false);
      }
      else if (m_mine == MEMBER.SUB_MASTER)
      {
        //クビに（バツマーク）
        eInfoWindowText[0].text = TextDataManager.Change("MSG_GUILD_T_KICK3");
        eInfoWindowIcon[0].texture = ePersonnelTexture[(int)MARK.CROSS];
        eInfoWindow[0].SetActive(true);
        eInfoWindow[1].SetActive(false);
      }

      m_next_state = STATE.PERSONNEL;

      Sound.PlayDecideSE();
    }

    /// <summary>
    /// Rebuilds the list from scratch on each call. The previous panels are destroyed, the role
    /// buttons are set from the caller's role, one panel is made per member, and the content height
    /// is fitted to the grid.
    /// </summary>
    public void Generate(Type type, Guild guild, List<GuildMember> members)
    {
      //生成済みのコンポーネントがあれば全部検索して消す
      if (m_member_panels != null)
      {
        for (int i = 0; i < m_member_panels.Count; i++)
        {
          if (m_member_panels[i] != null)
          {
            Destroy(m_member_panels[i].gameObject);
          }
        }

        m_member_panels = null;
      }

      //各種ウインドウを閉じておく
      eInfoWindow[0].SetActive(false);
      eInfoWindow[1].SetActive(false);

      // On early return m_member_panels stays null, so personnel_update does nothing until a later
      // Generate call succeeds.
      if (guild == null || members == null || members.Count < 0)
      {
        return;
      }

      //首領が一定日数以内にプレイしているかどうか
      bool is_sub_master_enable = false;
      // Checks whether the master has played within MASTER_CHANGE_LOGIN_DAY days. played_at is
      // converted to UTC and re-parsed in the GetYMDHMS string format. For example, with 7 days
      // and now on the 10th, the cutoff is the 3rd; a master who played on the 5th makes
      // is_sub_master_enable true.
      for (int i = 0; i < members.Count; i++)
      {
        if (guild.master_user_id == members[i].other_user.user_id)
        {
          int day = GameConstantDataManager.Get("MASTER_CHANGE_LOGIN_DAY").intValue;
          DateTime dt_n = GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.UTC).AddDays(day * -1);
          DateTime dt_p = DateTime.Parse(GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.UTC, DateTime.Parse(members[i].other_user.played_at)).ToString(GameCommonManager.GetYMDHMS()));
          if (dt_n.CompareTo(dt_p) <= 0)
          {
            is_sub_master_enable = true;
          }
        }
      }

      UserData server_data_user_data = GameStateManager.mUserData.mValue;
      // Master gets all three role buttons active. A sub-master gets the same set, with button
      // 00's disable overlay shown when the master is recently active. Everyone else gets only
      // button 00, under the same rule.
      if (server_data_user_data.user_id == guild.master_user_id)
      {
        m_mine = MEMBER.MASTER;

        eBtnPersonnel00Text.text = TextDataManager.Change("MSG_GUILD_B_LEADER");
        eBtnPersonnel01Text.text = TextDataManager.Change("MSG_GUILD_B_SUBLEADER");
        eBtnPersonnel02Text.text = TextDataManager.Change("MSG_GUILD_B_KICK2");
        eBtnPersonnel00.gameObject.SetActive(true);
        eBtnPersonnel01.gameObject.SetActive(true);
        eBtnPersonnel02.gameObject.SetActive(true);
        eBtnPersonnel00Disable.gameObject.SetActive(false);
        eBtnPersonnel01Disable.gameObject.SetActive(false);
        eBtnPersonnel02Disable.gameObject.SetActive(false);
      }
      else if (server_data_user_data.user_id == guild.sub_master1_user_id || server_data_user_data.user_id == guild.sub_master2_user_id)
      {
        m_mine = MEMBER.SUB_MASTER;

        eBtnPersonnel00Text.text = TextDataManager.Change("MSG_GUILD_B_DISMISS2");
        eBtnPersonnel01Text.text = TextDataManager.Change("MSG_GUILD_B_SUBLEADER");
        eBtnPersonnel02Text.text = TextDataManager.Change("MSG_GUILD_B_KICK2");
        eBtnPersonnel00.gameObject.SetActive(true);
        eBtnPersonnel01.gameObject.SetActive(true);
        eBtnPersonnel02.gameObject.SetActive(true);
        eBtnPersonnel00Disable.gameObject.SetActive(is_sub_master_enable);
        eBtnPersonnel01Disable.gameObject.SetActive(false);
        eBtnPersonnel02Disable.gameObject.SetActive(false);
      }
      else
      {
        m_mine = MEMBER.OTHER;

        eBtnPersonnel00Text.text = TextDataManager.Change("MSG_GUILD_B_DISMISS2");
        eBtnPersonnel00.gameObject.SetActive(true);
        eBtnPersonnel01.gameObject.SetActive(false);
        eBtnPersonnel02.gameObject.SetActive(false);
        eBtnPersonnel00Disable.gameObject.SetActive(is_sub_master_enable);
        eBtnPersonnel01Disable.gameObject.SetActive(false);
        eBtnPersonnel02Disable.gameObject.SetActive(false);
      }

      //新規生成するやつ用のリスト
      m_member_panels = new List<GuildMemberPanel>();
      m_members = new List<MEMBER>();

      //生成
      for (int i = 0; i < members.Count; i++)
      {
        // The panel is parented to the layout, so GridLayoutGroup places it; the scale is reset to
        // one after SetParent.
        GameObject new_member_panel = Instantiate(eMemberPanelObject) as GameObject;
        if (new_member_panel != null)
        {
          new_member_panel.transform.SetParent(eLayout.transform);
          new_member_panel.GetComponent<RectTransform>().localScale = Vector3.one;
          new_member_panel.gameObject.SetActive(true);

          //メンバーパネルの設定
          GuildMemberPanel script = new_member_panel.GetComponent<GuildMemberPanel>();
          if (script != null)
          {
            script.Init(i, this, guild, members[i]);
            m_member_panels.Add(script);
          }

        }

        //役職
        MEMBER member = MEMBER.OTHER;
        if (members[i].other_user.user_id == guild.master_user_id)
        {
          member = MEMBER.MASTER;
        }
        else if (members[i].other_user.user_id == guild.sub_master1_user_id || members[i].other_user.user_id == guild.sub_master2_user_id)
        {
          member = MEMBER.SUB_MASTER;
        }
        else
        {
          member = MEMBER.OTHER;
        }
        m_members.Add(member);
      }

      // レイアウト中身に合わせて調整
      float height = 0.0f;
      RectTransform content = eLayout.GetComponent<RectTransform>();
      RectTransform view = eScrollRect.GetComponent<RectTransform>();
      if (content != null && view != null)
      {
        // Rows are the integer ceiling of count over constraintCount, times the cell height
        // truncated to int. For example, 5 members, 2 per row and 120-pixel cells give (5+1)/2 = 3
        // rows and 360. Moving the content to -height/2 puts its top at the anchor.
        height = (int)eLayout.cellSize.y * ((members.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount);

        content.sizeDelta = new Vector2(content.sizeDelta.x, height);
        content.localPosition = new Vector3(content.localPosition.x, -height / 2, content.localPosition.z);

        eScrollRect.vertical = true;
        // Content shorter than the view is stretched to the view's height, scrolling is turned off
        // and the content is recentred at 0.
        if (height < view.sizeDelta.y)
        {
          height = view.sizeDelta.y;

          eScrollRect.vertical = false;
          content.sizeDelta = new Vector2(content.sizeDelta.x, height);
          content.localPosition = new Vector3(content.localPosition.x, 0, content.localPosition.z);
        }
      }

      // スクロールバー
      eScrollbar.gameObject.SetActive(eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height && true);

      eSubLeaderIcon.SetActive(false);
      int sub_master_num = 0;
      // A non-zero id counts as a filled sub-master slot, out of a maximum of two.
      if (guild.sub_master1_user_id != 0)
      {
        sub_master_num++;
      }
      if (guild.sub_master2_user_id != 0)
      {
        sub_master_num++;
      }
      eSubLeaderIconText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_SUBLEADERNUM"), sub_master_num.ToString(), "2");

      eMemberIcon.SetActive(true);
      // The count is the panels actually created, shown against the MAX_GUILD_USER constant.
      eMemberIconText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDMEMBERNUM2"), m_member_panels.Count.ToString(), GameConstantDataManager.Get("MAX_GUILD_USER").intValue.ToString());

      if (type == Type.Member)
      {
        eBtnMenu.gameObject.SetActive(false);
      }
      else
      {
        eBtnMenu.gameObject.SetActive(true);
      }
    }

    private void localize()
    {
      // Called from OnEnable, so texts follow the current language whenever the list is enabled.
      eBtnMenuText.text = TextDataManager.Change("MSG_GUILD_B_MENU");
      ePersonnelInfoText.text = TextDataManager.Change("MSG_GUILD_T_MENUGUID");
    }

    // -------------------------------------------------- 
    // 役職更新
    // -------------------------------------------------- 
    private void personnel_update()
    {
      if (m_member_panels != null)
      {
        // Counted from the messenger's guild, which holds a role change once it has been saved.
        int used_sub_master = 0;
        if (eGuildScene.mMessanger.mGuild != null)
        {
          if (eGuildScene.mMessanger.mGuild.sub_master1_user_id != 0)
          {
            used_sub_master++;
          }
          if (eGuildScene.mMessanger.mGuild.sub_master2_user_id != 0)
          {
            used_sub_master++;
          }
        }

        // Each panel gets its own role from m_members by the same index, plus the caller's role
        // and the number of filled sub-master slots.
        for (int i = 0; i < m_member_panels.Count; i++)
        {
          if (m_member_panels[i] != null)
          {
            m_member_panels[i].PersonnelSet(m_personnel, m_members[i], m_mine, used_sub_master);
          }
        }
      }
    }

    // -------------------------------------------------- 
    // 共通ダイアログCallback
    // -------------------------------------------------- 
    public static void CallBackDialogCommon(Dialog dialog, int result)
    {
      // Static to fit Dialog.Callback; the confirm and complete steps poll this value in their
      // MAIN branches.
      m_dialog_result = result;
    }
  }
}
